/*
 * Averages the frame rate over half-second windows and shows it as text, coloured red below 10,
 * yellow below 30 and green otherwise. After each update it moves the screen to the last sibling
 * so it draws above its siblings.
 */
namespace GuiltyGate.UI
{
	using SybeVo.UI;
	using SybeVo.Utils;
	using SybeVo;
	using UnityEngine.UI;
	using UnityEngine;

	public class FpsScreen : ScreenBase, IUpdatable
	{
		private const float updateInterval = 0.5f; 

		private float m_accum   = 0; 
		private int   m_frames  = 0; 
		private float m_timeleft;
		private string m_fps;
		private Color m_color;
		private Text m_text;

		public FpsScreen()
		{
			LoadScreen("UI/FpsScreen");
			Root.FitScreen();	
			m_timeleft = updateInterval;
			m_text = Root.GetChildComponent<Text>("Text");
		}

		public void Update(float deltaTime)
		{
			// Uses Time.deltaTime rather than the deltaTime parameter.
			m_timeleft -= Time.deltaTime;
			// Each frame adds timeScale/deltaTime; at 0.02 seconds per frame and a time scale of
			// 1, each frame adds 50, and the window averages to 50 FPS.
			m_accum += Time.timeScale/Time.deltaTime;
			++m_frames;

			if( m_timeleft <= 0.0 )
			{
				float fps = m_accum/m_frames;
				m_fps = string.Format("{0:F2} FPS",fps);

				if (fps < 10)
				{
					m_color = Color.red;
				}
				else if (fps < 30)
				{
					m_color = Color.yellow;
				}
				else
				{
					m_color = Color.green;
				}

				// All counters are reset, so each half-second window is measured on its own.
				m_timeleft = updateInterval;
				m_accum = 0;
				m_frames = 0;

				m_text.text = m_fps;
				m_text.color = m_color;

				Root.transform.SetAsLastSibling();
			}
		}
	}
}
