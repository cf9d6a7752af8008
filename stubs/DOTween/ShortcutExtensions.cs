// Stands in for DOTween's shortcut extensions (DG.Tweening): the DO... methods on graphics and
// transforms that callers use. Each reads its start value when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return p =>
                {
                    var c = target.color;
                    target.color = new Color(c.r, c.g, c.b, Lerp(start, endValue, p));
                };
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.color;
                return p => target.color = new Color(Lerp(s.r, endValue.r, p), Lerp(s.g, endValue.g, p),
                    Lerp(s.b, endValue.b, p), Lerp(s.a, endValue.a, p));
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.localScale;
                return p => target.localScale = Lerp(s, new Vector3(endValue, endValue, endValue), p);
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return TweenAxis(target, duration, () => target.localScale, v => target.localScale = v, 1, endValue);
        }

        /// <summary>
        /// Fast turns the shortest way to endValue; LocalAxisAdd turns by endValue from the start.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.localEulerAngles;
                if (mode == RotateMode.LocalAxisAdd)
                {
                    var end = new Vector3(s.x + endValue.x, s.y + endValue.y, s.z + endValue.z);
                    return p => target.localEulerAngles = Lerp(s, end, p);
                }
                var delta = new Vector3(DeltaAngle(s.x, endValue.x), DeltaAngle(s.y, endValue.y),
                    DeltaAngle(s.z, endValue.z));
                return p => target.localEulerAngles = new Vector3(endValue.x - delta.x * (1f - p),
                    endValue.y - delta.y * (1f - p), endValue.z - delta.z * (1f - p));
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.localPosition;
                return p => target.localPosition = Lerp(s, endValue, p);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return TweenAxis(target, duration, () => target.localPosition, v => target.localPosition = v, 0, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenAxis(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue);
        }

        /// <summary>
        /// Shakes about the start position, dying out, and ends back at it.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1,
            int vibrato = 10)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.localPosition;
                return p =>
                {
                    // The shake follows a fixed sine path, with x at vibrato cycles and y at twice
                    // that, its size falling linearly to zero, and z is never moved. DOTween's own
                    // DOShakePosition picks random directions instead and takes a randomness
                    // argument, which this stub lacks.
                    double phase = p * vibrato * 2 * Math.PI;
                    float amount = strength * (1f - p);
                    target.localPosition = new Vector3(s.x + amount * (float)Math.Sin(phase),
                        s.y + amount * (float)Math.Sin(2 * phase), s.z);
                };
            }).SetEase(Ease.Linear);
        }

        /// <summary>Moves one axis (0 is x, 1 is y) of a vector from its start to endValue.</summary>
        private static Tweener TweenAxis(Transform target, float duration, Func<Vector3> get, Action<Vector3> set,
            int axis, float endValue)
        {
            return new Tweener(target, duration, () =>
            {
                float start = axis == 0 ? get().x : get().y;
                return p =>
                {
                    var v = get();
                    float value = Lerp(start, endValue, p);
                    set(axis == 0 ? new Vector3(value, v.y, v.z) : new Vector3(v.x, value, v.z));
                };
            });
        }

        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}
