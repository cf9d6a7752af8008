/*
 * Shows the title layout and reveals the logo, character, button background and start button in a
 * staggered fade. The logo also slides down into place from 500 units above its layout position. A
 * click on the start button stops the music, plays the click sound preloaded in the constructor,
 * and broadcasts EVENT_TITLE_START_CLICKED through the EventManager.
 */
using SybeVo;
using SybeVo.UI;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GuiltyGate.UI
{
	public class TitleScreen : ScreenBase
	{
		private Image m_character;
		private Image m_logo;
		private Image m_buttonBackground;
		private Image m_button;

		public TitleScreen()
		{
			LoadScreen("UI/TitleScreen");
			Services.Get<AudioManager>().PreloadSfx("Audio/start_click");
			// Sibling index 1 sets where the title root falls in its parent's drawing order.
			Root.transform.SetSiblingIndex(1);

			m_character = GameObjectUtils.GetChildComponent<Image>(Root, "Character");
			m_logo = GameObjectUtils.GetChildComponent<Image>(Root, "Logo");
			m_buttonBackground = GameObjectUtils.GetChildComponent<Image>(Root, "StartButton Background");
			m_button = GameObjectUtils.GetChildComponent<Image>(Root, "StartButton");

			PlayAlphaAnimation(m_logo, 0.25f);
			PlayPositionAnimation(m_logo, new Vector3(0, 500, 0), 0.25f);
			PlayAlphaAnimation(m_character, 1.25f);
			PlayAlphaAnimation(m_buttonBackground, 2f);
			PlayAlphaAnimation(m_button, 2.5f);

			EventListener listener = EventListener.Get(m_button.gameObject);
			listener.onClick = OnStartButtonClicked;
		}
		
		private void PlayAlphaAnimation(Image image, float delay)
		{
			// Tweens alpha to 1 over one second after the delay. Delays from 0.25 to 2.5 set the
			// reveal order.
			image.DOFade(1, 1f).SetDelay(delay);
		}

		private void PlayPositionAnimation(Image image, Vector3 offset, float delay)
		{
			Vector3 localPos = image.transform.localPosition;
			// The image jumps away by offset at once, then tweens back to the layout position
			// stored just before.
			image.transform.localPosition += offset;
			image.transform.DOLocalMove(localPos, 1.5f).SetDelay(delay).SetEase(Ease.OutCubic);
		}

		private void OnStartButtonClicked(GameObject button)
		{
			AudioManager audioManager = Services.Get<AudioManager>();
			audioManager.StopBGM();
			audioManager.PlaySfxOnce("Audio/start_click");

			Services.Get<EventManager>().SendEvent("EVENT_TITLE_START_CLICKED", null);
		}
	}
}
