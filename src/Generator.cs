/*
 * Spawns copies of one prefab on a random timer at one of the given points. The point is drawn
 * ahead of time, in Start and after each spawn, so the next spawn uses the point drawn last.
 */
using UnityEngine;

public class Generator : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabObject;
    [SerializeField]
    private float
        minWaitTime = 5f,
        maxWaitTime = 10f;
    [SerializeField]
    private Transform[] points;


    private float timeStart;
    private float waitTime;
    private int selectPoint;

    private void Start()
    {
        this.timeStart = Time.time;
        this.waitTime = Random.Range(minWaitTime, maxWaitTime);
        // The int overload of Random.Range excludes its upper bound, so the index stays within 0
        // to points.Length - 1.
        this.selectPoint = Random.Range(0, points.Length);

    }

    private void FixedUpdate()
    {
        if (Time.time - timeStart > waitTime)
        {
            GameObject obj = Instantiate(prefabObject);
            obj.transform.position = points[selectPoint].position;
            waitTime = Random.Range(minWaitTime, maxWaitTime);

            selectPoint = Random.Range(0, points.Length);
            timeStart = Time.time;
        }
    }

}
