// Stand-in for the ad service: no ad network. Each ad asked for is printed and counted.
using UnityEngine;

public class AdsCallingManager : MonoBehaviour
{
    public int chartBoostShown;
    public int addsShown;

    public void showChartBoost()
    {
        chartBoostShown++;
        Debug.Log("Ad: ChartBoost");
    }

    public void showAdds()
    {
        addsShown++;
        Debug.Log("Ad: interstitial");
    }
}
