/*
 * A two-page shop where each of six books can be bought with the level's coins. Books 1 to 3 are
 * moved onto page 0 and books 4 to 6 onto page 1. Each book has a sold overlay, shown when the
 * level data reports that book as contained. A click calls BuyBook for that book's zero-based
 * index, then redraws the overlays and the coin count from LevelData_03 instead of keeping its own
 * state.
 */
using SybeVo;
using SybeVo.UI;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using GuiltyGate.Data;

namespace GuiltyGate.UI
{
	public class VendingMachineScreen : ScreenBase
	{
		private SlideScreen m_slideScreen;
		private Text m_coinText;
		private GameObject[] m_books;
		private GameObject[] m_soldBooks;

		public VendingMachineScreen()
		{
			m_slideScreen = new SlideScreen(2);
			LoadScreen("UI/Puzzle/VendingMachineScreen");

			GameObjectUtils.FitScreen(Root);

			m_slideScreen.Root.transform.SetParent(Root.transform);
			m_slideScreen.Root.transform.SetSiblingIndex(1);

			m_coinText = GameObjectUtils.GetChildComponent<Text>(Root, "CoinText");

			SetBooks();
			SetExitButton();
		}

		public void Init()
		{
			UpdateBookState();
			UpdateCoin();
		}

		private void SetBooks()
		{
			m_books = new GameObject[6];
			m_soldBooks = new GameObject[6];
			for (int i = 1; i <= m_books.Length; i++) {
				m_books[i - 1] = GameObjectUtils.FindChild(Root, "Book_" + i);

				// The position is saved before reparenting and restored afterwards, so the book
				// keeps the same local coordinates on its page.
				var pos = m_books[i-1].transform.localPosition;
				m_books[i-1].transform.SetParent(m_slideScreen.GetPageParent((i <= 3 ? 0 : 1)));
				m_books[i-1].transform.localPosition = pos;

				m_soldBooks[i - 1] = GameObjectUtils.FindChild(Root, "Book_" + i + "_Sold");

				EventListener.Get(m_books[i - 1]).onClick = OnBookClicked;
			}

			UpdateBookState();
		}

		private void UpdateBookState()
		{
			LevelData_03 level_03 = Services.Get<ClientData>().Level_03;

			for (int i = 0; i < m_soldBooks.Length; i++) {
				m_soldBooks[i].SetActive(level_03.ContainBook(i));
			}
		}

		private void UpdateCoin()
		{
			// Shown as x followed by the remaining coins, for example x3.
			m_coinText.text = "x" + Services.Get<ClientData>().Level_03.Data.leftCoin;
		}

		private void SetExitButton()
		{
			var exitButton = GameObjectUtils.FindChild(Root, "ExitButton");
			EventListener listener = EventListener.Get(exitButton);
			listener.onClick = OnExitButtonClicked;
		}

		public void SwapLeft()
		{
			m_slideScreen.SwapLeft();
		}

		public void SwapRight()
		{
			m_slideScreen.SwapRight();
		}

		private void OnExitButtonClicked(GameObject button)
		{
			Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
		}

		private void OnBookClicked(GameObject button)
		{ 
			for (int i = 0; i < m_books.Length; i++) {
				if (button == m_books[i]) {
					LevelData_03 level_03 = Services.Get<ClientData>().Level_03;
					// BuyBook gets the zero-based index, so Book_1 buys book 0. The sound plays
					// after every click on a book.
					level_03.BuyBook(i);
					UpdateBookState();
					UpdateCoin();

					Services.Get<AudioManager>().PlaySfx("Audio/Book_Sell");
				}
			}
		}
	}
}
