// Stands in for DOTween (DG.Tweening): the tween object with its chained setters, the eases,
// loop types and rotate modes that callers use. Tweens are run by DG.Tweening.Core.DOTweenComponent.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        OutQuad,
        OutCubic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public class Tweener
    {
        private UnityEngine.Object m_target;
        private Func<Action<float>> m_begin;
        private Action<float> m_apply;
        private float m_duration;
        private float m_delay;
        private float m_elapsed;
        private int m_loops = 1;
        private LoopType m_loopType = LoopType.Restart;
        private Ease m_ease = Ease.OutQuad;
        private TweenCallback m_onComplete;

        /// <summary>
        /// begin reads the target's value when the tween starts and gives the setter of the
        /// eased progress (0 at the start value, 1 at the end value).
        /// </summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            m_target = target;
            m_duration = duration;
            m_begin = begin;
            IsRunning = true;
            DOTweenComponent.Add(this);
        }

        internal bool IsRunning { get; private set; }

        public Tweener SetDelay(float delay)
        {
            m_delay = delay;
            return this;
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            // A count of 0 here completes on the first update after the delay, jumping straight to
            // the end value, unlike DOTween, whose SetLoops plays 0 as a single loop. Negative
            // counts loop forever, as in DOTween.
            m_loops = loops;
            m_loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            m_ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            m_onComplete = action;
            return this;
        }

        public Tweener Pause()
        {
            IsRunning = false;
            return this;
        }

        internal void Update(float deltaTime)
        {
            if (!IsRunning)
            {
                return;
            }
            if (m_target == null)
            {
                IsRunning = false;
                return;
            }
            m_elapsed += deltaTime;
            if (m_elapsed < m_delay)
            {
                return;
            }
            if (m_apply == null)
            {
                m_apply = m_begin();
            }

            float time = m_elapsed - m_delay;
            if (m_loops >= 0 && time >= m_duration * m_loops)
            {
                bool backAtStart = m_loopType == LoopType.Yoyo && m_loops % 2 == 0 && m_loops > 0;
                m_apply(backAtStart ? 0f : 1f);
                IsRunning = false;
                if (m_onComplete != null)
                {
                    m_onComplete();
                }
                return;
            }
            if (m_duration <= 0f)
            {
                m_apply(1f);
                return;
            }

            int loop = (int)(time / m_duration);
            float progress = (time - loop * m_duration) / m_duration;
            if (m_loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                progress = 1f - progress;
            }
            m_apply(Evaluate(m_ease, progress));
        }

        private static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(p * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(p * Math.PI / 2);
                case Ease.OutCubic:
                    return 1f - (1f - p) * (1f - p) * (1f - p);
                default:
                    return 1f - (1f - p) * (1f - p);
            }
        }
    }
}
