/*
 * Loads the piano puzzle layout and wires only its exit button, which sends EVENT_DIALOG_FINISHED
 * to close the screen.
 */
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
	public class PianoScreen : ScreenBase 
	{
		public PianoScreen() : base()
		{
			LoadScreen("UI/Puzzle/PianoScreen");

			SetupExitButton();
		}

		void SetupExitButton()
		{
			EventListener.Get(Root.FindChild("ExitButton")).onClick = OnExitClicked;
		}

		void OnExitClicked(GameObject button)
		{
			Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
		}
	}
}
