/*
 * Shows an update prompt whose one button opens a store page in the platform's browser through
 * Application.OpenURL.
 */
using SybeVo.UI;
using SybeVo.Utils;
using UnityEngine;

namespace GuiltyGate.UI
{
	public class VersionUpdateScreen : ScreenBase
	{
		public VersionUpdateScreen()
		{
			LoadScreen("UI/VersionUpdateScreen");
			
			SetupButton();
		}

		private void SetupButton()
		{
			GameObject updateButton = GameObjectUtils.FindChild(Root, "UpdateButton");
			EventListener listener = EventListener.Get(updateButton);
			listener.onClick = OnUpdateClicked;
		}

		private void OnUpdateClicked(GameObject button)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.meltera.guiltygate");
		}
	}
}
