// Stand-in for the NGUI 2.x UI package (not NGUI): UISlider.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public int numberOfSteps;
    private float mValue = 1f;

    // As NGUI's slider, it tells its value once when it starts.
    void Start()
    {
        gameObject.SendMessage("OnSliderChange", mValue, SendMessageOptions.DontRequireReceiver);
    }

    public float sliderValue
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (numberOfSteps > 1)
            {
                val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            if (val != mValue)
            {
                mValue = val;
                gameObject.SendMessage("OnSliderChange", mValue, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
