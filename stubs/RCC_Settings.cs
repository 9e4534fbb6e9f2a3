// Stand-in for the car-controller package's settings: the steering choices the menu sets, in one object.
public class RCC_Settings
{
    public static RCC_Settings instance = new RCC_Settings();
    public static RCC_Settings Instance { get { return instance; } }

    public bool useSteeringWheelForSteering;
    public bool useAccelerometerForSteering;
}
