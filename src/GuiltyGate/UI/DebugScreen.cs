/*
 * A debug menu with one button per name in m_buttonNames. Clicking a button reads the text asset
 * under DebugData named after that button, logs it and writes it to the "ted" PlayerPrefs key. It
 * then reloads the client data and the data manager.
 */
namespace GuiltyGate.UI
{
	using SybeVo.UI;
	using SybeVo.Resource;
	using SybeVo.Utils;
	using UnityEngine;
    using GuiltyGate.Data;
    using SybeVo;

	public class DebugScreen : ScreenBase
	{
		/// <summary>
		/// Each name must match both a child object in UI/DebugScreen and a text asset under
		/// DebugData/.
		/// </summary>
		private string[] m_buttonNames = new string[]
		{
			"Level_000",
			"Level_001",
			"Level_002",
			"Level_003",
			"Level_004",
            "Level_005",
            "Level_06N",
            "Level_06W"
		};

        public DebugScreen()
        {
            LoadScreen("UI/DebugScreen");
            Root.FitScreen();

            for (int i = 0; i < m_buttonNames.Length; ++i)
            {
                EventListener.Get(Root.FindChild(m_buttonNames[i])).onClick = OnDebugButtonClicked;
            }
        }

        private void OnDebugButtonClicked(GameObject button)
        {
            Debugger.Log("Load data = " + Services.Get<ResourceManager>().CheckOut<TextAsset>("DebugData/" + button.name).text);
            Services.Get<ResourceManager>().CheckIn("DebugData/" + button.name);
            // The asset is checked out a second time for the stored text, and each CheckOut is
            // paired with a CheckIn on the same path. The PlayerPrefs write happens before the two
            // Load calls.
            PlayerPrefs.SetString("ted", Services.Get<ResourceManager>().CheckOut<TextAsset>("DebugData/" + button.name).text);
            Services.Get<ResourceManager>().CheckIn("DebugData/" + button.name);

            Services.Get<ClientData>().Load();
            Services.Get<DataManager>().Load();
        }
	}
}
