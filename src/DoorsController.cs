/*
 * Alternates two groups of doors on a random timer. At start, group one gets the open shift. Each
 * time the wait expires, the group that was open gets the close shift, the other group gets the
 * open shift, and a new wait between the min and max times is drawn. isOpenGroupOne records which
 * group was last opened.
 */
using UnityEngine;

public class DoorsController : MonoBehaviour
{
    [SerializeField]
    private MoveObject[] doorsGroupOne;
    [SerializeField]
    private MoveObject[] doorsGroupToo;
    [SerializeField]
    private Vector3
        shiftOpen = new Vector2(0, -2.75f),
        shiftClose = new Vector2(0, 2.75f);
    [SerializeField]
    private float
        minWaitTime = 5f,
        maxWaitTime = 10f;

    private bool isOpenGroupOne;
    private float timeStart;
    private float waitTime;

    private void Awake()
    {
        // Subscribed here and removed in OnDestroy, so the subscription lasts exactly as long as
        // this component.
        Messenger<GameObject>.AddListener("MOVE_OBJECT_END", MovedEnd);
    }
    private void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener("MOVE_OBJECT_END", MovedEnd);
    }

    private void Start()
    {
        this.timeStart = Time.time;
        this.waitTime = Random.Range(minWaitTime, maxWaitTime);
        StartMove(doorsGroupOne, shiftOpen);
        this.isOpenGroupOne = true;
    }
    private void MovedEnd(GameObject movedObject)
    {
    }

    private void FixedUpdate()
    {
        if (Time.time - timeStart > waitTime)
        {
           if(isOpenGroupOne)
            {
                StartMove(doorsGroupOne, shiftClose);
                StartMove(doorsGroupToo, shiftOpen);
            }
           else
            {
                StartMove(doorsGroupOne, shiftOpen);
                StartMove(doorsGroupToo, shiftClose);
            }
            // Toggling after both moves keeps the flag matching the group that was just opened.
            isOpenGroupOne = !isOpenGroupOne;
            waitTime = Random.Range(minWaitTime, maxWaitTime);      
            timeStart = Time.time;
        }
    }

    private void StartMove(MoveObject[] movingObject, Vector3 shift)
    {
        for(int i = 0; i < movingObject.Length; i++)
        {
            movingObject[i].StartMove(shift, true);
        }
    }


}
