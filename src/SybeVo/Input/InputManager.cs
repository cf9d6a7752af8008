/*
 * Polls the engine once per Update and reports a single pointer: the first touch if any finger is
 * down, otherwise the left mouse button, each mapped to Pressed, Held or Released. SendInput
 * remembers where the current press began and sends it with the current position in one InputData.
 * On release it measures the move between the two.
 */
using SybeVo.Event;
using UnityEngine;

namespace SybeVo.Input
{
    /// <summary>
    /// Reads the engine's input each frame and sends it as TOUCH_INPUT (a touch) or MOUSE_INPUT.
    /// On release, a mostly horizontal move of at least SWAP_DISTANCE pixels also sends SWAP_LEFT
    /// (the finger moved right) or SWAP_RIGHT (the finger moved left).
    /// </summary>
    public class InputManager
    {
        private const float SWAP_DISTANCE = 100f;

        private Vector2 m_pressedPosition;

        public void Update(float deltaTime)
        {
            // While any finger is down, the mouse is not read at all.
            if (UnityEngine.Input.touchCount > 0)
            {
                Touch touch = UnityEngine.Input.GetTouch(0);
                // Moved and Stationary touches fall through as Held.
                InputStatus status = InputStatus.Held;
                if (touch.phase == TouchPhase.Began)
                {
                    status = InputStatus.Pressed;
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    status = InputStatus.Released;
                }
                SendInput("TOUCH_INPUT", status, touch.position);
            }
            else if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                // mousePosition is a Vector3; the implicit conversion to Vector2 drops its z.
                SendInput("MOUSE_INPUT", InputStatus.Pressed, UnityEngine.Input.mousePosition);
            }
            else if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                SendInput("MOUSE_INPUT", InputStatus.Released, UnityEngine.Input.mousePosition);
            }
            else if (UnityEngine.Input.GetMouseButton(0))
            {
                SendInput("MOUSE_INPUT", InputStatus.Held, UnityEngine.Input.mousePosition);
            }
        }

        private void SendInput(string eventName, InputStatus status, Vector2 position)
        {
            if (status == InputStatus.Pressed)
            {
                // Kept so the Held and Released events of the same gesture carry where it began. A
                // Released with no Pressed before it carries the last stored start, or (0, 0)
                // before any press.
                m_pressedPosition = position;
            }

            EventManager eventManager = Services.Get<EventManager>();
            eventManager.SendEvent(eventName, new InputData { Status = status, PressedPosition = m_pressedPosition, ReleasedPosition = position });

            if (status != InputStatus.Released)
            {
                return;
            }

            Vector2 move = position - m_pressedPosition;
            // Example: pressed at (300, 500) and released at (150, 540) gives a move of (-150,
            // 40); 150 is at least 100 and more than 40, so SWAP_RIGHT is sent after the release
            // event.
            if (Mathf.Abs(move.x) >= SWAP_DISTANCE && Mathf.Abs(move.x) > Mathf.Abs(move.y))
            {
                eventManager.SendEvent(move.x > 0 ? "SWAP_LEFT" : "SWAP_RIGHT", null);
            }
        }
    }
}
