// Stands in for DOTween's runner (DG.Tweening.Core): one behaviour, on an object made once, that
// moves every running tween by Time.deltaTime each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent s_instance;

        private readonly List<Tweener> m_tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            s_instance.m_tweens.Add(tween);
        }

        private void Update()
        {
            // Tweens added by a callback during this frame start moving on the next one.
            var tweens = m_tweens.ToArray();
            float deltaTime = Time.deltaTime;
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Update(deltaTime);
            }
            m_tweens.RemoveAll(t => !t.IsRunning);
        }
    }
}
