using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Скрипт манипуляции показа изображения через изменения прозрачности у изображения
/// </summary>
public class ShiftAlphaColorImage : MonoBehaviour
{
    [Range(0.000000000000000000000000000000000000000000001f, 1f)]
    public float speed = 0.1f;  // Скорость показа объекта
    /// <summary>
    /// The alpha read at Start is the upper bound for showing the object.
    /// </summary>
    private float maxAlpha;     // Прозрачность при полном показе объекта    
    private bool isShiftAlpha;
    /// <summary>
    /// The whole cached color is written back on each step, so colour changes made elsewhere after
    /// Start are overwritten.
    /// </summary>
    private Color currentColor;     // Текущий цвет объекта 
    /// <summary>
    /// Set by InitObject; subclasses pick the component that gets faded.
    /// </summary>
    protected Object colorObject;   // Объект у которого проводиться мах
    /// <summary>
    /// Взять цвет объекта
    /// </summary>
    public virtual Color GetColor()
    {
        return (colorObject as Image).color;
    }
    /// <summary>
    /// Установить цвет объекта
    /// </summary>
    public virtual void SetColor(Color color)
    {
        (colorObject as Image).color = color;
    }
    /// <summary>
    /// Выбор объекта у которого будет распрозрачность
    /// </summary>
    protected virtual void InitObject()
    {
        colorObject = GetComponent<Image>();
    }

    void Start()
    {
        // colorObject must be assigned before GetColor reads it.
        InitObject();
        currentColor = GetColor();
        maxAlpha = currentColor.a;
    }

    /// <summary>
    /// Индикатор запуска изменения прозрачности
    /// </summary>
    public bool IsShiftAlpha()
    {
        return isShiftAlpha;
    }

    void FixedUpdate()
    {
        if (isShiftAlpha)
        {
            isShiftAlpha = SetAlpha();
            if (!isShiftAlpha)
            {
                Messenger<GameObject>.Broadcast("ALPHA_SHIFT", gameObject);
            }
        }
    }

    /// <summary>
    /// Запуск изменения прозрачности
    /// </summary>
    /// <param name="direction">Направление</param>
    public void StartShiftAlpha(bool direction = true)
    {
        if (direction && currentColor.a >= maxAlpha || !direction && currentColor.a <= 0f)
        {
            Messenger<GameObject>.Broadcast("ALPHA_SHIFT", gameObject);
            return;
        }
        // The sign of speed is the direction (positive shows, negative hides); its magnitude is
        // kept.
        if (direction)
        {
            if (speed < 0)
            {
                speed = -speed;
            }
        }
        else
        {
            if (speed > 0)
            {
                speed = -speed;
            }
        }
        isShiftAlpha = true;
    }
    /// <summary>
    /// Выполнить изменения прозрачности
    /// </summary>
    private bool SetAlpha()
    {
        var isEnd = false;
        // Example: speed -0.03 from alpha 1 reaches 0 after 34 steps, and the last step is
        // clamped.
        var alpha = currentColor.a + speed;
        if (alpha <= 0f)
        {
            alpha = 0f;
            isEnd = true;
        }
        else if (alpha >= maxAlpha)
        {
            alpha = maxAlpha;
            isEnd = true;
        }
        currentColor.a = alpha;
        SetColor(currentColor);
        return !isEnd;
    }
}

/// <summary>
/// Same fade, applied to a Text color instead of an Image color.
/// </summary>
public class ShiftAlphaColorText : ShiftAlphaColorImage
{
    protected override void InitObject()
    {
        colorObject = GetComponent<Text>();
    }

    /// <summary>
    /// Взять цвет текста
    /// </summary>
    public override Color GetColor()
    {
        return (colorObject as Text).color;
    }
    /// <summary>
    /// Установить цвет текста
    /// </summary>
    public override void SetColor(Color color)
    {
        (colorObject as Text).color = color;
    }
}
