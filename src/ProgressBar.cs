/*
 * Looping fill bar with a click event and a counter badge. After Run, each physics step advances
 * the fill by the elapsed time divided by _timeLoop. When the fill reaches 1 it resets to 0 and
 * broadcasts PROGRESS_BAR_FINISHED, then keeps looping until Stop. The counter shows its value
 * only while it is above zero.
 */
using UI.Buttons;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ProgressBar : MonoBehaviour
{
    public const string PROGRESS_BAR_CLICK = "PROGRESS_BAR_CLICK";
    public const string PROGRESS_BAR_FINISHED = "PROGRESS_BAR_FINISHED";
    
    private Image _progress;
    private Text _count;
    private int _countValue;

    [Range(0, 1)] 
    [SerializeField] private float _value;
    
    private bool _run;
    [SerializeField] private float _timeLoop = 1;


    private void Awake()
    {
        // GetComponentInChildren checks this object first, so with the required Image this is the
        // bar's own Image, the one whose fill is animated.
        _progress = GetComponentInChildren<Image>();
        _progress.fillAmount = _value;
        GetComponentInChildren<Button>().onClick.AddListener(ProgressBarOnClick);
        _count = GetComponentInChildren<Text>();
    }

    private void ProgressBarOnClick()
    {
        Messenger<ProgressBar>.Broadcast(PROGRESS_BAR_CLICK, this);
    }

    public void Init(float timeLoop, Sprite sprite, Color color)
    {
        // The second Image in hierarchy order, the first child image, gets the icon.
        transform.GetComponentsInChildren<Image>()[1].sprite = sprite;
        var colorBar = color;
        // The fill keeps the given color at 70% opacity.
        colorBar.a = 0.7f;
        _progress.color = colorBar;
        _timeLoop = timeLoop;
        SetCount();
    }

    public void CountIncrement()
    {
        _countValue++;
        SetCount();
    }

    public void CountDecrement()
    {
        _countValue--;
        SetCount();
    }
    
    private void SetCount()
    {
        // A count of zero or less hides the label.
        if (_countValue > 0)
        {
            _count.text = _countValue.ToString();
            _count.enabled = true;
        }
        else
        {
            _count.enabled = false;
        }
    }

    private void FixedUpdate()
    {
        if (!_run)
        {
            return;
        }
        
        // The step that wraps sets the fill to 0 without advancing it. Example: _timeLoop 2 with
        // the default 0.02 s fixed step adds 0.01 per step, so one cycle takes about 100 steps,
        // roughly two seconds.
        if (_value >= 1)
        {
            _value = 0;
            
            Messenger<ProgressBar>.Broadcast(PROGRESS_BAR_FINISHED, this);
        }
        else
        {
            _value += Time.deltaTime / _timeLoop;
        }
        
        _progress.fillAmount = _value;
    }

    public bool IsRun()
    {
        return _run;
    }

    public void Run()
    {
        _run = true;
    }

    public void Stop()
    {
        _run = false;
    }
}
