using UnityEngine;

namespace SybeVo.Input
{
    public enum InputStatus
    {
        Pressed,
        Held,
        Released
    }

    /// <summary>
    /// One frame of a press: where it went down and where it is now.
    /// </summary>
    public class InputData
    {
        public InputStatus Status;
        public Vector2 PressedPosition;
        public Vector2 ReleasedPosition;
    }
}
