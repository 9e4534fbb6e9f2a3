/*
 * Recycles the child vehicle traffic around currentVehicle. Each pass moves every child farther
 * than distanceBWFootPathTrafficAndVehicle to a random diagonal offset of 10 to distance-1 units,
 * pausing 0.15 s per move. It then waits DelayForFootPathTraffic seconds before the next pass.
 * Moved vehicles that end above y 0 are sent toward their first child and turned to face it, and
 * LateUpdate drifts all children each frame.
 */
using UnityEngine;
using System.Collections;

public class MyVehicleTrafficController : MonoBehaviour
{

    public Transform currentVehicle;
    public float DelayForFootPathTraffic = 5f;
    public float distanceBWFootPathTrafficAndVehicle = 20f;

    private WaitForSeconds trafficDelay;

    private WaitForSeconds moveDelay = new WaitForSeconds(.15f);

    void Start()
    {
        // Built once from the inspector value, so later changes to DelayForFootPathTraffic do not
        // change the wait.
        trafficDelay = new WaitForSeconds(DelayForFootPathTraffic);
        StartCoroutine(ManageVehicleTraffic());
    }

    private void Update()
    {
        
    }

    IEnumerator ManageVehicleTraffic()
    {

        foreach (Transform traffic in transform)
        {
            if (Vector3.Distance(traffic.position, currentVehicle.position) > distanceBWFootPathTrafficAndVehicle)
            {
                traffic.gameObject.SetActive(false);
                traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

                // Quadrant 0 is +x+z, 1 -x-z, 2 -x+z, 3 +x-z. The value is always 0 to 3, so
                // default never runs.
                switch (Random.Range(0, 100000) % 4)
                {
                    case 0:
                        traffic.position = new Vector3(currentVehicle.position.x + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), -100, currentVehicle.position.z + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                    case 1:
                        traffic.position = new Vector3(currentVehicle.position.x - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), -100, currentVehicle.position.z - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                    case 2:
                        traffic.position = new Vector3(currentVehicle.position.x - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), -100, currentVehicle.position.z + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                    case 3:
                        traffic.position = new Vector3(currentVehicle.position.x + Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1), -100, currentVehicle.position.z - Random.Range(10, distanceBWFootPathTrafficAndVehicle - 1));
                        break;
                    default:
                        break;
                }

                traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                traffic.gameObject.SetActive(true);


                // With y forced to -100, this passes only when re-enabling lifted the object.
                // Facing the first child lines it up with its destination.
                if (traffic.position.y > 0)
                {
                    traffic.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(traffic.GetChild(0).position);
                    traffic.LookAt(traffic.GetChild(0));
                }

                yield return moveDelay;
            }
           
        }

        yield return trafficDelay;
        // The next pass runs as a fresh coroutine, and this one ends after the call.
        StartCoroutine(ManageVehicleTraffic());
    }

    private void LateUpdate()
    {
        foreach (Transform traffic in transform)
        {
            // Moves each child 0.5 units per second along every local axis.
            traffic.Translate(Vector3.one * 0.5f * Time.deltaTime);
        }
    }
}
