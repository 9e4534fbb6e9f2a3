/*
 * Recycles the child objects, its foot-path traffic, around currentVehicle. Each coroutine pass
 * moves every child farther than distanceBWFootPathTrafficAndVehicle to a random point 10 to
 * distance-1 units off on x and z, with its agent off during the move. It waits 0.15 s after each
 * move, then DelayForFootPathTraffic seconds after the pass, before starting the next pass.
 * LateUpdate drifts all children each frame.
 */
using UnityEngine;
using System.Collections;

public class MyTrafficController : MonoBehaviour {

    public Transform currentVehicle;
    public float DelayForFootPathTraffic = 5f;
    public float distanceBWFootPathTrafficAndVehicle = 20f;

    private WaitForSeconds footPathDelay;

    private Vector3 pathHeading; 

    private WaitForSeconds moveDelay = new WaitForSeconds(.15f);

    void Start()
    {
        // Set before the first pass, which runs until its first yield inside StartCoroutine.
        footPathDelay = new WaitForSeconds(DelayForFootPathTraffic);
        StartCoroutine(ManageFootPathTraffic());
    }

    IEnumerator ManageFootPathTraffic()
    {
        // One heading for every object placed this pass: the vehicle's yaw plus 75, so yaw 30
        // gives 105.
        pathHeading = new Vector3(0, (currentVehicle.localEulerAngles.y + 75), 0);
        foreach (Transform traffic in transform)
        {
            if (Vector3.Distance(traffic.position, currentVehicle.position) > distanceBWFootPathTrafficAndVehicle)
            {
                traffic.gameObject.SetActive(false);
                traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

                // Picks a diagonal quadrant: 0 is +x+z, 1 -x-z, 2 -x+z, 3 +x-z. With the vehicle
                // at x 100, z 50 and draws of 12 and 15, case 1 gives (88, -100, 35).
                switch (Random.Range(0, 100000) % 4)
                {
                    case 0:
                        traffic.position = new Vector3(currentVehicle.position.x + Random.Range(10, distanceBWFootPathTrafficAndVehicle-1), -100, currentVehicle.position.z + Random.Range(10, distanceBWFootPathTrafficAndVehicle-1));
                        break;
                    case 1:
                        traffic.position = new Vector3(currentVehicle.position.x - Random.Range(10, distanceBWFootPathTrafficAndVehicle-1), -100, currentVehicle.position.z - Random.Range(10, distanceBWFootPathTrafficAndVehicle-1));
                        break;
                    case 2:
                        traffic.position = new Vector3(currentVehicle.position.x - Random.Range(10, distanceBWFootPathTrafficAndVehicle-1), -100, currentVehicle.position.z + Random.Range(10, distanceBWFootPathTrafficAndVehicle-1));
                        break;
                    case 3:
                        traffic.position = new Vector3(currentVehicle.position.x + Random.Range(10, distanceBWFootPathTrafficAndVehicle-1), -100, currentVehicle.position.z - Random.Range(10, distanceBWFootPathTrafficAndVehicle-1));
                        break;
                    default:
                        break;
                }

                traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                traffic.gameObject.SetActive(true);


                // y was set to -100, so only objects that re-enabling lifted above 0 get the
                // heading and a path to their first child. The rest wait for a later pass.
                if (traffic.position.y > 0)
                {
                        traffic.localEulerAngles = pathHeading;
                        traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(traffic.GetChild(0).position);
                }
                
                // Only moved objects cost a wait, so five far objects add 0.75 s to a pass.
                yield return moveDelay;
            }
        
        }
        yield return footPathDelay;
        StartCoroutine(ManageFootPathTraffic());
    }

    private void LateUpdate()
    {
        foreach (Transform traffic in transform)
        {
            // Local-space drift of 0.5 units per second on each axis.
            traffic.Translate(Vector3.one * 0.5f * Time.deltaTime);
        }
    }
}
