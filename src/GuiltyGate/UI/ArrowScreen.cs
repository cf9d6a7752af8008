/*
 * Shows a row of arrow images in which one lit arrow steps along the row, giving a chasing-light
 * effect. The constructor reads the normal and lit textures from two template children, clones the
 * normal template once per requested arrow and lights the first. Each Update call adds the elapsed
 * time, and once 0.1 seconds have built up it moves the light one place, wrapping back to the
 * first arrow. SetAngle turns the whole row.
 */
using UnityEngine;
using UnityEngine.UI;
using SybeVo;
using SybeVo.UI;
using SybeVo.Utils;

namespace GuiltyGate.UI
{
    public class ArrowScreen : ScreenBase, IUpdatable
    {
        private Texture m_normalArrow;
        private Texture m_lightArrow;
        private RawImage[] m_arrows;

        private float m_timer;
        private int m_currentArrow;

        public ArrowScreen(int size)
        {
            LoadScreen("UI/ArrowScreen");

            m_normalArrow = Root.GetChildComponent<RawImage>("ArrowNormal").mainTexture;
            m_lightArrow = Root.GetChildComponent<RawImage>("ArrowLight").mainTexture;
            SetArrow(size);
        }

        private void SetArrow(int size)
        {
            m_arrows = new RawImage[size];
            GameObject templateArrow = Root.FindChild("ArrowNormal");
            GameObject arrow = null;

            for(int i = 0; i < m_arrows.Length; i++)
            {
                // Copies are placed 20 local units apart starting from x = 0, so a size of 3 gives
                // arrows at 0, 20 and 40.
                arrow = UnityEngine.Object.Instantiate(templateArrow);
                arrow.transform.SetParent(Root.transform);
                arrow.transform.localScale = Vector3.one;
                arrow.transform.localPosition = new Vector3(i * 20, 0, 0);
                m_arrows[i] = arrow.GetComponent<RawImage>();
            }

            // The template is hidden only after all copies exist, so the copies stay visible and
            // the template does not show as an extra arrow.
            templateArrow.SetActive(false);
            SetHighLightArrow();
        }

        public void SetAngle(float angle)
        {
            Root.transform.localEulerAngles = new Vector3(0, 0, angle);
        }

        private void SetHighLightArrow()
        {
            for (int i = 0; i < m_arrows.Length; i++)
            {
                if (i == m_currentArrow)
                {
                    m_arrows[i].texture = m_lightArrow;
                }
                else
                {
                    m_arrows[i].texture = m_normalArrow;
                }
            }
        }

        public void Update(float deltaTime)
        {
            m_timer += deltaTime;

            if (m_timer >= 0.1f)
            {
                // Resetting to zero drops any time beyond 0.1 s instead of carrying it over, so a
                // long frame still advances the light by only one arrow.
                m_timer = 0;
                m_currentArrow++;

                if (m_currentArrow >= m_arrows.Length)
                {
                    m_currentArrow = 0;
                }

                SetHighLightArrow();
            }
        }
    }
}
