/*
 * Spawns a randomly chosen prefab on a random timer at a serialized point. The point's z is
 * redrawn each time between minValueZ and maxValueZ, while its x and y are kept.
 */
using UnityEngine;

public class GeneratorRandomPoint : MonoBehaviour
{
    [SerializeField]
    private float
    minValueZ = -5f,
    maxValueZ = 5f,
    minWaitTime = 5f,
    maxWaitTime = 10f;

    [SerializeField]
    private GameObject[] prefabsObject;
    [SerializeField]
    private Vector3 point;

    private float timeStart;
    private float waitTime;

    private void Start()
    {
        this.timeStart = Time.time;
        this.waitTime = Random.Range(minWaitTime, maxWaitTime);
    }

    private void FixedUpdate()
    {
        if (Time.time - timeStart > waitTime)
        {
            GameObject obj = Instantiate(prefabsObject[Random.Range(0, prefabsObject.Length)]);
            // The z is written into the field itself, so the field holds the last drawn z between
            // spawns.
            point.z = Random.Range(minValueZ, maxValueZ);
            obj.transform.position = point;
            waitTime = Random.Range(minWaitTime, maxWaitTime);
            timeStart = Time.time;
        }
    }


}
