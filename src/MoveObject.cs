using UnityEngine;

/// <summary>
/// Скрипт перемещения объекта относительно позиции
/// </summary>
public class MoveObject : MonoBehaviour
{
    public const string MOVE_OBJECT_END = "MOVE_OBJECT_END";
    private Vector3 startMarker, endMarker;   // Начальная и конечная позиция
    public float speed = 1.0f;     // Скорость перемещения
    float journeyLength;    // Дистанция между начальной и конечной позицией
    bool isMove;    // Объект совершает перемещение
    float timeStart;    // Начальное время перемещения
    bool isLocalPosition;   // Указатель, что перемещение выполняется относительно локальной позиции

    /// <summary>
    /// Progress is based on Time.time, not on the number of steps, so the duration does not depend
    /// on the fixed timestep.
    /// </summary>
    void FixedUpdate()
    {
        if (isMove)
        {
            isMove = Move(startMarker, endMarker);
            if (!isMove)
            {
                Messenger<GameObject>.Broadcast(MOVE_OBJECT_END, gameObject);
            }
        }
    }

    /// <summary>
    /// Moves the object instantly but still broadcasts MOVE_OBJECT_END, so listeners handle it the
    /// same way as an animated move.
    /// </summary>
    public void StartJump(Vector3 shift, bool isLocalPosition = true)
    {
        if (isLocalPosition)
        {
            transform.localPosition += shift;
        }
        else
        {
            transform.position += shift;
        }
        Messenger<GameObject>.Broadcast(MOVE_OBJECT_END, gameObject);
    }

    /// <summary>
    /// Начать движение объекта
    /// </summary>
    /// <param name="shift">Смещение позиции объекта</param>
    /// <param name="isLocalPosition"> Указатель смещения от текущей позиции. Если false, то смещение выполняется от начальной позиции мира</param>
    public void StartMove(Vector3 shift, bool isLocalPosition = true)
    {
        // A zero shift returns without a broadcast. It also keeps journeyLength from being zero,
        // which would be a division by zero in Move.
        if (shift.Equals(Vector3.zero))
        {
            return;
        }
        this.isLocalPosition = isLocalPosition;
        startMarker = isLocalPosition ? transform.localPosition : transform.position;
        endMarker = (isLocalPosition ? transform.localPosition : transform.position) + shift;
        timeStart = Time.time;
        isMove = true;
        journeyLength = Vector3.Distance(startMarker, endMarker);
    }
    /// <summary>
    /// Выполнить перемещение позиции
    /// </summary>
    private bool Move(Vector3 start, Vector3 end)
    {
        // Speed is in units per second. Example: length 300 at speed 150 takes 2 s. The move stops
        // once the fraction reaches 1, where Lerp clamps it, whether or not the position reads back
        // exactly as end.
        float distCovered = (Time.time - timeStart) * speed;
        float fracJourney = distCovered / journeyLength;
        if (isLocalPosition)
        {
            transform.localPosition = Vector3.Lerp(start, end, fracJourney);
            return fracJourney < 1;
        }
        transform.position = Vector3.Lerp(start, end, fracJourney);
        return fracJourney < 1;
    }
}
