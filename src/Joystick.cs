using UnityEngine;

/// <summary>
/// On-screen stick of the touch controls: a finger that starts within Radius of Position (screen
/// pixels from the bottom left) drives Horizontal and Vertical in -1..1 until it lifts. Vertical
/// is the camera's pitch speed, so the stick held up gives a negative value (the gun turns up).
/// </summary>
public class Joystick : UnityBehaviour
{
    public Vector2 Position = new Vector2(160, 160);
    public float Radius = 100;
    public Transform Thumb;

    public float Horizontal { get; private set; }
    public float Vertical { get; private set; }
    public int FingerID { get; private set; }

    public bool Visible
    {
        set { Active(Transform, value); }
    }

    private void Awake()
    {
        Release();
    }

    private void OnDisable()
    {
        Release();
    }

    private void Release()
    {
        FingerID = -1;
        Horizontal = Vertical = 0;
        if (Thumb != null)
        {
            Thumb.localPosition = Vector3.zero;
        }
    }

    private void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            Vector2 offset = touch.position - Position;
            if (FingerID < 0 && touch.phase == TouchPhase.Began && offset.magnitude <= Radius)
            {
                FingerID = touch.fingerId;
            }
            if (touch.fingerId != FingerID)
            {
                continue;
            }
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                Release();
                return;
            }
            Vector2 axis = offset / Radius;
            if (axis.magnitude > 1)
            {
                axis = axis.normalized;
            }
            Horizontal = axis.x;
            Vertical = -axis.y;
            if (Thumb != null)
            {
                Thumb.localPosition = axis * Radius;
            }
            return;
        }
        // The finger is gone without an end phase.
        Release();
    }
}
