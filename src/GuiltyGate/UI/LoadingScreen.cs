/*
 * Animates a loading image by cycling the RawImage through the textures Loading/Loading_1 to
 * Loading_6. It moves on one frame each time Update has added up at least 0.1 seconds of
 * deltaTime.
 */
using UnityEngine;
using UnityEngine.UI;
using SybeVo.UI;
using SybeVo.Utils;
using SybeVo.Resource;
using SybeVo;
using GuiltyGate.Data;
namespace GuiltyGate.UI
{
    public class LoadingScreen : ScreenBase, IUpdatable
    {
        private const float UPDATE_INTERVAL = 0.1f;
        private const string PATH = "Loading/Loading_";
        private const int FRAME_NUMBER = 6;

        private RawImage m_image;
        private float m_timer = 0;
        private int m_count = 1;

        public LoadingScreen()
        {
            LoadScreen("UI/LoadingScreen");
            m_image = GameObjectUtils.GetChildComponent<RawImage>(Root, "LoadingImage");
        }

        public void Update(float deltaTime)
        {
            m_timer += deltaTime;
            if (m_timer >= UPDATE_INTERVAL)
            {
                // Reset to zero rather than reduced by the interval, so any overshoot is dropped:
                // with 0.016 s steps the seventh call (0.112 s) swaps the frame. m_count starts at
                // 1, so the first swap shows frame 2, and after frame 6 it wraps back to 1.
                m_timer = 0;
                m_count++;
                if (m_count > FRAME_NUMBER)
                {
                    m_count = 1;
                }

                m_image.texture = Services.Get<ResourceManager>().CheckOut<Texture>(PATH + m_count.ToString(), true);
                Services.Get<ResourceManager>().CheckIn(PATH + m_count.ToString());
            }
        }

    }
}
