/*
 * Shows a puzzle item view whose background fades in over half a second, then lets the player open
 * books and a piece. m_items and m_contents are filled once in SetupItems, and both click handlers
 * and SelectItem find entries by their index in these arrays. Clicking the blue or gray book hides
 * all books and fades in that book's content. Any other wired click records the orange note and
 * builds a four-page SlideScreen from the Content_Orange_1..4 objects. SwapLeft and SwapRight only
 * do something after that slide screen exists.
 */
using SybeVo;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.UI;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GuiltyGate.Data;

namespace GuiltyGate.UI
{
	public class LevelItemScreen_6N : ScreenBase 
	{
		Image				m_background;

		/// <summary>
		/// Order matters: index 1 is the orange book in SelectItem and OnBookClicked, and indices 2
		/// and 3 map onto m_contents entries 0 and 1.
		/// </summary>
		string[]			m_itemNames = {"Menu", "Orange Book", "Blue Book", "Gray Book"};
		GameObject[]		m_items;

		string[]			m_contentNames = {"Content_Blue", "Content_Gray"};
		GameObject[]		m_contents;

		SlideScreen			m_slideScreen;

		public LevelItemScreen_6N() : base()
		{
			LoadScreen("UI/Puzzle/LevelItemScreen_6N");

			m_background = Root.GetChildComponent<Image>("Background");
			m_background.color = new Color(1, 1, 1, 0);
			m_background.DOFade(1, 0.5f);

			SetupExitButton();
			SetupItems();
		}

		/// <summary>
		/// Matches by GameObject name rather than by reference, so any object with the same name as
		/// an item selects it.
		/// </summary>
		public void SelectItem(GameObject item)
		{
			for(int i = 0; i < m_items.Length; ++i)
			{
				if(m_items[i].name == item.name)
				{
					m_items[i].SetActive(true);
					var image = m_items[i].GetComponent<Image>();
					image.color = new Color(1, 1, 1, 0);
					image.DOFade(1, 0.5f);
					// Only the Orange Book (index 1) records progress in the level data when it is
					// shown.
					if(i == 1)
					{
						var levelData = Services.Get<ClientData>().Level_06N;
						levelData.GetOrangeBook();
					}
				}
			}
		}

		void SetupExitButton()
		{
			EventListener.Get(Root.FindChild("ExitButton")).onClick = OnExitClicked;
		}

		void SetupItems()
		{
			m_items = new GameObject[m_itemNames.Length];
			m_contents = new GameObject[m_contentNames.Length];

			GameObject item = null;
			for(int i = 0; i < m_items.Length; ++i)
			{
				item = Root.FindChild(m_itemNames[i]);
				m_items[i] = item;

				// Only indices 2 and 3, the blue and gray books, get click handlers; Menu and
				// Orange Book stay inert here.
				if(i > 1)
				{
					EventListener.Get(item).onClick = OnBookClicked;
				}
			}

			// "Piece" shares the handler but is not in m_items, so its clicks leave index at -1
			// and take the orange-note branch.
			item = Root.FindChild("Piece");
			EventListener.Get(item).onClick = OnBookClicked;

			for(int i = 0; i < m_contents.Length; ++i)
			{
				item = Root.FindChild(m_contentNames[i]);
				m_contents[i] = item;
			}
		}

		void OnExitClicked(GameObject button)
		{
			Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
		}

		void OnBookClicked(GameObject button)
		{
			var index = -1;
			// Starts at 1 so Menu stays visible while every book is hidden.
			for(int i = 1; i < m_items.Length; ++i)
			{
				if(button == m_items[i])
				{
					index = i;
				}

				m_items[i].SetActive(false);
			}

			// Example: Gray Book at index 3 shows m_contents[1], Content_Gray, fading it in from
			// transparent.
			if(index > 1)
			{
				m_contents[index - 2].SetActive(true);
				var image = m_contents[index - 2].GetComponent<Image>();
				image.color = new Color(1, 1, 1, 0);
				image.DOFade(1, 0.5f);
			}
			else
			{
				var levelData = Services.Get<ClientData>().Level_06N;
				levelData.GetOrangeNote();

				m_slideScreen = new SlideScreen(4);
				m_slideScreen.Root.transform.SetParent(Root.transform);
				// Sibling index 1 puts the slide screen second among this screen's children, drawn
				// over the first child and under later ones.
				m_slideScreen.Root.transform.SetSiblingIndex(1);


				GameObject content = null;
				for(int i = 1; i <= 4; ++i)
				{
					content = Root.FindChild("Content_Orange_" + i);
					content.transform.SetParent(m_slideScreen.GetPageParent(i - 1));
					// Content_Orange_1..4 go into pages 0..3 with a -100 x offset inside each
					// page.
					content.transform.localPosition = new Vector3(-100, 0, 0);
					content.SetActive(true);
				}
			}
		}

		public void SwapLeft()
		{
			// Nothing happens until the orange branch of OnBookClicked has built the slide screen.
			if(m_slideScreen == null)
			{
				return;
			}
			m_slideScreen.SwapLeft();
		}

		public void SwapRight()
		{
			if(m_slideScreen == null)
			{
				return;
			}
			m_slideScreen.SwapRight();
		}
	}
}
