/*
 * Moves the saw back and forth between two local positions while spinning it on every fixed step.
 * Awake fixes the leg length. Move places the saw by elapsed time times speed over that length. At
 * the end of each leg, the markers swap and the clock restarts.
 */
using UnityEngine;

public class Saw : DamageCollider
{
    public float speedMoved = 1f;
    [SerializeField]
    private Vector3
        startMarker,
        endMarker,
        shiftRotation;

    private float journeyLength;
    private float timeStart;
    private bool isMove;

    private void Awake()
    {
        journeyLength = Vector3.Distance(startMarker, endMarker);
    }

    private void FixedUpdate()
    {
        transform.Rotate(shiftRotation);
        this.isMove = this.Move(startMarker, endMarker);
        if(!isMove)
        {
            Vector3 tmp = startMarker;
            startMarker = endMarker;
            endMarker = tmp;
            timeStart = Time.time;
        }
        
    }

    private bool Move(Vector3 start, Vector3 end)
    {
        // With a length of 4 and speedMoved 1, each leg takes 4 seconds. The first leg is timed
        // from timeStart's initial value of 0.
        float distCovered = (Time.time - timeStart) * speedMoved;
        float fracJourney = distCovered / journeyLength;
        transform.localPosition = Vector3.Lerp(start, end, fracJourney);
        // The leg finishes once the fraction reaches 1, where Lerp clamps it at end.
        return fracJourney < 1;
    }
}
