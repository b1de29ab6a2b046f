using UnityEngine;

/// <summary>
/// Скрипт вращения объекта
/// </summary>
public class RotationObject : MonoBehaviour
{
    public const string ROTATION_OBJECT_END = "ROTATION_OBJECT_END";
    private Vector3 shift, endMarker, distance;    // Смещение, конечная точка, текущая точка
    public float speed = 35f;     // Скорость вращения  
    bool isRotation;    // Объект вращается

    public bool IsRotation()
    {
        return isRotation;
    }

    void FixedUpdate()
    {
        if (isRotation)
        {
            isRotation = Rotation();
            if (!isRotation)
            {
                Messenger<RotationObject>.Broadcast(ROTATION_OBJECT_END, this);
            }
        }
    }

    /// <summary>
    /// Начать вращение объекта
    /// </summary>
    /// <param name="endMarker">Конечная точка вращения объекта </param>
    public void StartMove(Vector3 endMarker)
    {
        // A zero target is ignored and sends no ROTATION_OBJECT_END.
        if (endMarker.Equals(Vector3.zero))
        {
            return;
        }
        // The rotation is split into speed equal steps, one per FixedUpdate. Example: (0,90,0)
        // with speed 35 gives about 2.57 degrees per step over 35 steps.
        shift = endMarker / speed;
        this.endMarker = endMarker;

        distance = Vector3.zero;
        isRotation = true;
    }

    /// <summary>
    /// Выполнить вращение объекта на конечное значения
    /// </summary>
    private bool Rotation()
    {
        transform.Rotate(shift);
        distance += shift;
        // Stops once the accumulated rotation is within 1 degree of the target.
        return Vector3.Distance(endMarker, distance) > 1f;
    }
}
