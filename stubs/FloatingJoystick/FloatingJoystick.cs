// Stand-in for the Joystick Pack's FloatingJoystick: the start program holds it at a direction; letting go centres it.
using UnityEngine;

public class FloatingJoystick : MonoBehaviour
{
    public float Horizontal { get; private set; }
    public float Vertical { get; private set; }

    // The handle cannot leave the joystick's circle, so the input is at most 1 long.
    public void Hold(float x, float y)
    {
        float m = Mathf.Sqrt(x * x + y * y);
        if (m > 1) { x /= m; y /= m; }
        Horizontal = x;
        Vertical = y;
    }

    public void SetPointerUp() { Horizontal = 0; Vertical = 0; }
}
