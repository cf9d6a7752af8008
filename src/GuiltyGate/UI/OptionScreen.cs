/*
 * Presents a set of dialog choices over an optional background image. SetOptions destroys earlier
 * buttons, then clones the hidden OptionBase template once per option key, labels it and stacks it
 * vertically. A click reports the choice to analytics and then routes by the option's
 * TriggerDialog and TriggerChapter fields to a dialog, chapter or finish event.
 */
using System.Collections.Generic;
using GuiltyGate.Analytics;
using GuiltyGate.Data;
using SybeVo;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.UI;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GuiltyGate.UI
{
	public class OptionScreen : ScreenBase
	{
		/// <summary>
		/// Pairs each cloned button with its option data so a click can be traced back to the data.
		/// </summary>
		public class OptionButton
		{
			public GameObject 	Button;
			public OptionData	Data;

			public OptionButton(GameObject button, OptionData data)
			{
				Button = button;
				Data = data;
			}
		}

		RawImage				m_image;
		List<OptionButton>		m_optionButtons = null;
		GameObject				m_optionBase;

		public OptionScreen() : base()
		{
			LoadScreen("UI/OptionScreen");

			m_image = Root.GetChildComponent<RawImage>("RawImage");
			m_optionButtons = new List<OptionButton>();
			m_optionBase = Root.FindChild("OptionBase");
			m_optionBase.SetActive(false);
		}

		public void SetBackground(string backgroundPath)
		{
			// A null or empty path clears the image and makes it fully transparent rather than
			// loading anything.
			if(string.IsNullOrEmpty(backgroundPath))
			{
				m_image.texture = null;
				m_image.color = new Color(1, 1, 1, 0);
				return;
			}
			// The texture is checked out and checked back in right away, then shown at full
			// opacity.
			var background = Services.Get<ResourceManager>().CheckOut<Texture>(backgroundPath, true);
			Services.Get<ResourceManager>().CheckIn(backgroundPath);
			m_image.texture = background;
			m_image.color = Color.white;
		}

		public void SetOptions(List<string> options)
		{
			ResetOptions();

			m_optionButtons = new List<OptionButton>();

			var optionDB 	= Services.Get<DataManager>().GetDataType<OptionDataType>(); 
			OptionData data = null;

			GameObject optionButton = null;
			for(int i = 0; i < options.Count; ++i)
			{
				data 			= optionDB.GetData(options[i]);
				optionButton 	= GameObject.Instantiate(m_optionBase);
				optionButton.transform.SetParent(m_optionBase.transform.parent);
				optionButton.transform.localScale = Vector3.one;
				optionButton.SetActive(true);

				var buttonText 	= optionButton.GetChildComponent<Text>("Text");
				// Each option key must exist in OptionDataType; data is used without a null check.
				buttonText.text = data.Description;

				// Buttons stack 75 units apart from y=200: the first at 200, the second at 125,
				// the third at 50.
				optionButton.transform.localPosition = new Vector3(0, 200 - i * 75, 0);
				EventListener.Get(optionButton).onClick = OnOptionClicked;

				m_optionButtons.Add(new OptionButton(optionButton, data));
			}
		}

		void ResetOptions()
		{
			// Destroys the button objects only; SetOptions then replaces the list with a new one.
			if(m_optionButtons.Count == 0)
			{
				return;
			}

			for(int i = 0; i < m_optionButtons.Count; ++i)
			{
				GameObject.Destroy(m_optionButtons[i].Button);
			}
		}	

		void OnOptionClicked(GameObject button)
		{
			Services.Get<AudioManager>().PlaySfx("Audio/option_click");
			for(int i = 0; i < m_optionButtons.Count; ++i)
			{
				if(button == m_optionButtons[i].Button)
				{
					var gameData = Services.Get<ClientData>().Game;
					// Analytics is sent before any routing, for every matched click.
					Services.Get<GuiltyGateAnalytics>()
						.SendOptionTriggerEvent(
							gameData.Data.LastChapter,
							m_optionButtons[i].Data.Key
						);

					if(!string.IsNullOrEmpty(m_optionButtons[i].Data.TriggerDialog))
					{
						// A dialog already in ShowDialogs is not triggered again; the chapter
						// rules apply instead, and if there is no chapter nothing is sent.
						if(gameData.Data.ShowDialogs.Contains(m_optionButtons[i].Data.TriggerDialog))
						{
							if(!string.IsNullOrEmpty(m_optionButtons[i].Data.TriggerChapter))
							{
								Debugger.Log(m_optionButtons[i].Data.TriggerChapter);
								// A chapter value of "5" goes out as EVENT_CHAPTER_BACK; any other
								// value as EVENT_SET_CHAPTER.
								if(m_optionButtons[i].Data.TriggerChapter != "5")
								{
									Services.Get<EventManager>().SendEvent("EVENT_SET_CHAPTER", m_optionButtons[i].Data.TriggerChapter);
								}
								else
								{
									Services.Get<EventManager>().SendEvent("EVENT_CHAPTER_BACK", m_optionButtons[i].Data.TriggerChapter);
								}
							}
						}
						else
						{
							Services.Get<EventManager>().SendEvent("EVENT_TRIGGER_DIALOG", m_optionButtons[i].Data.TriggerDialog);
						}
					}
					else
					{
						if(!string.IsNullOrEmpty(m_optionButtons[i].Data.TriggerChapter))
						{
							Debugger.Log(m_optionButtons[i].Data.TriggerChapter);
							if(m_optionButtons[i].Data.TriggerChapter != "5")
							{
								Services.Get<EventManager>().SendEvent("EVENT_SET_CHAPTER", m_optionButtons[i].Data.TriggerChapter);
							}
							else
							{
								Services.Get<EventManager>().SendEvent("EVENT_CHAPTER_BACK", m_optionButtons[i].Data.TriggerChapter);
							}
						}
						else
						{
							// With neither a dialog nor a chapter, the choice simply ends the
							// dialog.
							Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
						}	
					}
				}
			}
		}
	}
}
