/*
 * Shows one narration text picked by key; if the key has no data it sends EVENT_OS_DONE at once
 * instead, and the skip button sends the same event.
 */
using GuiltyGate.Data;
using SybeVo;
using SybeVo.Event;
using SybeVo.UI;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GuiltyGate.UI
{
	public class OSScreen : ScreenBase
	{	
		Text 					m_description;

		public OSScreen() : base()
		{
			LoadScreen("UI/OSScreen");
			Root.FitScreen();

			m_description = Root.GetChildComponent<Text>("Description");
			EventListener.Get(Root.FindChild("SkipButton")).onClick = (go) => 
			{
				Services.Get<EventManager>().SendEvent("EVENT_OS_DONE", null);
			};
		}

		public void SetOSKey(string key)
		{
			var osData = Services.Get<DataManager>().GetDataType<OSDataType>().GetData(key);
			if(osData == null)
			{
				Services.Get<EventManager>().SendEvent("EVENT_OS_DONE", null);
			}
			else
			{
				m_description.text = osData.Description;
			}
		}
	}
}
