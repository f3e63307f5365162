/*
 * Shows frames per second on the UILabel on the same object, deactivating itself with an error
 * when there is none.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/LabelFps")]
public class LabelFps : UnityBehaviour
{
    UILabel label;


    void Start()
    {
        label = gameObject.GetComponent<UILabel>();
        if (label == null)
        {
            Active(gameObject, false);
            Debug.LogError("Game object \"" + name + "\" doesn't contains attached UIlabel");
        }
    }

    private int frames = 0;
    private float elapsedTime = 0.0f;
    void Update()
    {
        float deltaTime = TimeManager.DeltaTime(this);
        frames++;
        elapsedTime += deltaTime;
        // Once a second has built up, the frame count is shown and both counters reset, for
        // example 58 frames totalling 1.01 s show 58; time past one second is dropped, not carried
        // over.
        if (elapsedTime >= 1.0f)
        {
            elapsedTime = 0.0f;
            label.text = frames.ToString();
            frames = 0;
        }
    }
}
