/*
 * Drives the main HUD: the constructor finds the top bar, bottom bar, button group and three
 * corner buttons, and wires the item and character buttons to a click sound plus an open event.
 * PlayForward animates the HUD into place, with the bars coming in from 540 units off-screen and
 * the item, hint and setting buttons rising from 200 units below, staggered by 0.15 seconds each.
 * The hint and setting buttons are only animated here; they get no click handlers.
 */
using DG.Tweening;
using GuiltyGate.Data;
using SybeVo;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.UI;
using SybeVo.Utils;
using UnityEngine;

namespace GuiltyGate.UI
{
	public class MainUIScreen : ScreenBase
	{
		Transform		m_top;
		Transform		m_bottom;
		Transform		m_buttons;

		Transform		m_itemButton;
		Transform		m_hintButton;
		Transform		m_settingButton;

		public MainUIScreen():base()
		{
			LoadScreen("UI/MainUIScreen");
			Root.FitScreen();

			m_top		= Root.GetChildComponent<Transform>("Top");
			m_bottom	= Root.GetChildComponent<Transform>("Bottom");
			m_buttons	= Root.GetChildComponent<Transform>("Buttons");

			m_itemButton 		= Root.GetChildComponent<Transform>("ItemButton");
			EventListener.Get(m_itemButton.gameObject).onClick = OnItemClicked;

			var characterButton = Root.FindChild("CharacterButton");
			EventListener.Get(characterButton).onClick = OnInfoClicked;

			m_hintButton 		= 	Root.GetChildComponent<Transform>("HintButton");
			m_settingButton 	= 	Root.GetChildComponent<Transform>("SettingButton");

		}

		public void PlayForward()
		{
			PlayPositionAnimation(m_top, 540);
			PlayPositionAnimation(m_bottom, -540);
			PlayPositionAnimation(m_buttons, -540);

			PlayPositionAnimation(m_itemButton, -200, 0.15f);
			PlayPositionAnimation(m_hintButton, -200, 0.3f);
			PlayPositionAnimation(m_settingButton, -200, 0.45f);
		}
			
		/// <summary>
		/// Jumps the transform by offset first, then tweens it back to where it started. Example:
		/// the top bar at y=0 is moved to y=540 and eases back to 0 over 0.5 seconds with OutCubic.
		/// </summary>
		void PlayPositionAnimation(Transform trans, float offset, float delay = 0)
		{
			trans.localPosition += new Vector3(0, offset, 0);
			var originalPos = trans.localPosition - new Vector3(0, offset, 0);
			trans.DOLocalMove(originalPos, 0.5f)
				.SetDelay(delay)
				.SetEase(Ease.OutCubic);
		}

		void OnItemClicked(GameObject button)
		{
			Services.Get<AudioManager>().PlaySfx("Audio/ui_click");
			Services.Get<EventManager>().SendEvent("EVENT_OPEN_ITEM_UI", null);
		}

		void OnInfoClicked(GameObject button)
		{
			Services.Get<AudioManager>().PlaySfx("Audio/ui_click");
			Services.Get<EventManager>().SendEvent("EVENT_OPEN_INFO_UI", null);
		}
	}
}
