/*
 * Shows a music notation guarded by a numeric code. Three views swap: the closed notation with its
 * lock, the opened notation, and the code panel. Digit buttons append their names to
 * m_currentCode, up to four entries, and every entry rebuilds the text and checks it against "57";
 * a match saves the unlock in Level_06W data and returns to the closed notation with the lock
 * hidden. Init reads the saved unlock to set the lock, and the exit button behaves differently
 * depending on which view is active.
 */
using System.Collections.Generic;
using GuiltyGate.Data;
using SybeVo;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.UI;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using SybeVo.Audio;

namespace GuiltyGate.UI
{
	public class NotationScreen : ScreenBase 
	{
		GameObject					m_notation;
		GameObject					m_notationOpen;
		GameObject					m_lock;

		GameObject 					m_code;
		Text						m_codeText;
		List<string> 				m_currentCode= new List<string>();

		public NotationScreen() : base()
		{
			LoadScreen("UI/Puzzle/NotationScreen");
			
			SetupExitButton();
			SetupNotation();
			SetupNumber();
		}

		public void Init()
		{
			UpdateNotation();
		}

		void SetupExitButton()
		{
			EventListener.Get(Root.FindChild("ExitButton")).onClick = OnExitClicked;
		}

		void SetupNotation()
		{
			m_notation = Root.FindChild("Notation");
			EventListener.Get(m_notation).onClick = OnNotationClicked;
			m_notationOpen = Root.FindChild("NotationOpen");
			m_lock = Root.FindChild("Lock");

			EventListener.Get(Root.FindChild("CodeButton")).onClick = OnCodeButtonClicked;
			m_code = Root.FindChild("Code");
			m_code.SetActive(false);
		}

		void UpdateNotation()
		{
			var notationData = Services.Get<ClientData>().Level_06W.Data;
			m_lock.SetActive(!notationData.NotationUnlock);
		}

		void SetupNumber()
		{
			m_codeText = Root.GetChildComponent<Text>("CodeText");

			for(int i = 1; i < 10; ++i)
			{
				// Digit buttons are found by the names "1" to "9", and OnNumberClick uses that
				// name as the digit.
				EventListener.Get(Root.FindChild(i.ToString())).onClick = OnNumberClick;
			}		
		}

		void UpdateCodeMenu()
		{
			var code = string.Empty;
			for(int i = 0; i < m_currentCode.Count; ++i)
			{
				code += m_currentCode[i];
			}

			m_codeText.text = code;

			// Checked on each entry, so "5" then "7" unlocks at once; after four wrong digits
			// further input is ignored until exit clears the list.
			if(m_codeText.text == "57")
			{
				Services.Get<ClientData>().Level_06W.SetNotationUnlock();
				m_lock.SetActive(false);
				m_code.SetActive(false);
				m_notation.SetActive(true);
			}
		}

		void OnExitClicked(GameObject button)
		{
			// The entry is cleared on every exit, so reopening the code panel starts empty.
			m_currentCode.Clear();

			if(m_notation.activeSelf)
			{
				Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
			}

			// From the code panel, exit returns to the locked notation view instead of closing the
			// dialog; because m_notation was inactive at the first check, no finish event is sent
			// in that case.
			if(m_code.activeSelf)
			{
				m_notation.SetActive(true);
				m_lock.SetActive(true);
				m_code.SetActive(false);
			}

			if(m_notationOpen.activeSelf)
			{
				Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
			}
		}

		void OnNotationClicked(GameObject button)
		{
			m_notation.SetActive(false);
			m_notationOpen.SetActive(true);
		}

		void OnCodeButtonClicked(GameObject button)
		{
			// Refreshes the display from the current entry before the panel becomes visible.
			UpdateCodeMenu();
			m_notation.SetActive(false);
			m_lock.SetActive(false);
			m_code.SetActive(true);
		}

		void OnNumberClick(GameObject button)
		{
			if(m_currentCode.Count < 4)
			{
				m_currentCode.Add(button.name);
				UpdateCodeMenu();
			}
		}
	}
}
