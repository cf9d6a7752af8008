/*
 * A two-page puzzle where collected books are dragged into four storage slots. Clicking a book
 * shows its cursor copy on it, and pressing that cursor starts a drag that UpdateCursor follows.
 * Pointer enter and exit on a slot record the drop target, and OnMouseUp either files the book in
 * that slot or snaps the cursor back. m_bookStorageInt maps each slot to a book index or -1, and
 * UpdateBookState rebuilds the book and slot visuals from it plus the level's collected books. The
 * caller forwards mouse-up, pointer position and swipes.
 */
using System;
using SybeVo;
using SybeVo.UI;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using GuiltyGate.Data;
using DG.Tweening;

namespace GuiltyGate.UI
{
	public class TransparentBoxScreen : ScreenBase
	{
		private SlideScreen m_slideScreen;
		private GameObject[] m_books;
		private GameObject[] m_bookCursors;
		private GameObject[] m_bookStorages;
		private GameObject[] m_bookNumbers;
		/// <summary>
		/// Book index held by each slot, or -1 when the slot is empty.
		/// </summary>
		private int[] m_bookStorageInt;
		private int m_curBook;
		/// <summary>
		/// Slot under the pointer during a drag, or -1 when there is none.
		/// </summary>
		private int m_curStorage = -1;
		/// <summary>
		/// The cursor being dragged. While it is non-null, page swaps are blocked.
		/// </summary>
		private Transform m_curCursor;
		/// <summary>
		/// Set after a drop, so one swipe produced by that same gesture is ignored.
		/// </summary>
		private bool m_dontSwap;

		public TransparentBoxScreen()
		{
			m_slideScreen = new SlideScreen(2);
			LoadScreen("UI/Puzzle/TransparentBoxScreen");

			GameObjectUtils.FitScreen(Root);

			m_slideScreen.Root.transform.SetParent(Root.transform);
			// Sibling 1 puts the pager early in Root's children, so later siblings draw over it.
			m_slideScreen.Root.transform.SetSiblingIndex(1);

			SetTransparentBox();
			SetBooks();
			SetExitButton();
		}

		public void Init()
		{
			UpdateBooks();
		}

		private void SetTransparentBox()
		{
			for (int pageNum = 1; pageNum <= 2; pageNum++) {
				var image = GameObjectUtils.FindChild(Root, "TransparentBox_" + pageNum);
				// TransparentBox_1 goes to page 0 and TransparentBox_2 to page 1.
				image.transform.SetParent(m_slideScreen.GetPageParent((pageNum == 1 ? 0 : 1)));
				image.transform.localPosition = Vector3.zero;
			}
		}

		private void SetBooks()
		{
			m_books = new GameObject[6];
			m_bookCursors = new GameObject[6];
			m_bookStorages = new GameObject[4];
			m_bookStorageInt = new int[4];
			m_bookNumbers = new GameObject[4];
			
			for (int i = 0; i < m_books.Length; i++) {
				m_books[i] = GameObjectUtils.FindChild(Root, "Book_" + i + "_On");

				m_bookCursors[i] = GameObjectUtils.FindChild(Root, "Book_" + i + "_Cursor");
				m_bookCursors[i].SetActive(false);
				EventListener.Get(m_books[i]).onClick = OnBookClicked;
				EventListener.Get(m_bookCursors[i]).onDown = OnBookCursorDown;
			}

			for (int i = 0; i < m_bookStorages.Length; i++) {
				m_bookStorageInt[i] = -1;

				m_bookStorages[i] = GameObjectUtils.FindChild(Root, "BookStorage_" + i);
				m_bookStorages[i].GetComponent<RawImage>().color = new Color(1, 1, 1, 0);
				EventListener.Get(m_bookStorages[i]).onClick = OnBookStorageClick;
				EventListener.Get(m_bookStorages[i]).onEnter = OnBookStorageEnter;
				EventListener.Get(m_bookStorages[i]).onExit = OnBookStorageExit;

				m_bookNumbers[i] = GameObjectUtils.FindChild(Root, "BookNumber_" + i);
				m_bookNumbers[i].SetActive(false);
			}
		}

		public void UpdateBooks()
		{
			LevelData_03 level_03 = Services.Get<ClientData>().Level_03;

			for (int i = 0; i < m_books.Length; i++) {
				m_books[i].SetActive(level_03.ContainBook(i));
			}
		}

		private void SetExitButton()
		{
			var exitButton = GameObjectUtils.FindChild(Root, "ExitButton");
			EventListener listener = EventListener.Get(exitButton);
			listener.onClick = OnExitButtonClicked;
		}

		public void SwapLeft()
		{
			// A drag in progress or the flag left by a drop cancels the swipe, and the flag is
			// cleared either way.
			if (m_curCursor != null || m_dontSwap) {
				m_dontSwap = false;
				return;
			}

			m_slideScreen.SwapLeft();
		}

		public void SwapRight()
		{
			if (m_curCursor != null || m_dontSwap) {
				m_dontSwap = false;
				return;
			}

			m_slideScreen.SwapRight();
		}

		private void OnExitButtonClicked(GameObject button)
		{
			Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
		}

		private void OnBookClicked(GameObject button)
		{ 
			for (int i = 0; i < m_books.Length; i++) {
				if (m_books[i] == button) {
					m_curBook = i;
					// Only the clicked book's cursor is shown; every other cursor is hidden.
					ResetCursorPosition(m_bookCursors[i]);
				}
				else {
					m_bookCursors[i].SetActive(false);
				}
			}
		}

		private void OnBookCursorDown(GameObject button, Vector2 position)
		{
			m_curCursor = button.transform;
			m_curCursor.SetParent(Root.transform);
			// Removing the listener and turning off raycasts lets pointer enter and exit reach the
			// slots beneath the cursor. ResetCursorPosition restores both.
			UnityEngine.Object.Destroy(m_curCursor.GetComponent<EventListener>());
			m_curCursor.GetComponent<CanvasGroup>().blocksRaycasts = false;
			m_curCursor.GetComponent<CanvasGroup>().interactable = false;
		}

		private void OnBookStorageClick(GameObject button)
		{
			for (int i = 0; i < m_bookStorages.Length; i++) {
				if (m_bookStorages[i] == button) {
					// Clicking a filled slot returns its book: the book is shown again and the
					// slot is emptied before the redraw.
					if (m_bookStorageInt[i] == -1) {
						continue;
					}

					m_books[m_bookStorageInt[i]].SetActive(true);
					m_bookStorageInt[i] =  -1;
				}
			}

			UpdateBookState();
		}

		private void OnBookStorageEnter(GameObject button)
		{
			// Hover only counts while a cursor is being dragged.
			if (m_curCursor == null) {
				return;
			}

			for (int i = 0; i < m_bookStorages.Length; i++) {
				if (m_bookStorages[i] == button) {
					m_curStorage = i;
					return;
				}
			}
		}

		private void OnBookStorageExit(GameObject button)
		{
			// Leaving the slot under the drag clears the target, so a drop off every slot puts the
			// book back.
			if (m_curStorage != -1 && m_bookStorages[m_curStorage] == button) {
				m_curStorage = -1;
			}
		}

		private void ResetCursorPosition(GameObject curCursor)
		{
			if (curCursor.GetComponent<EventListener>() == null) {
				EventListener.Get(curCursor.gameObject).onDown = OnBookCursorDown;
			}
			curCursor.GetComponent<CanvasGroup>().blocksRaycasts = true;
			curCursor.GetComponent<CanvasGroup>().interactable = true;
			curCursor.SetActive(true);
			// Parenting to the book and zeroing the position places the cursor on the book. Moving
			// it under Root afterwards keeps that spot while letting it drag freely.
			curCursor.transform.SetParent(m_books[m_curBook].transform);
			curCursor.transform.localPosition = Vector3.zero;
			curCursor.transform.SetParent(Root.transform);
		}
		
		public void OnMouseUp()
		{
			if (m_curCursor == null) {
				return;
			}

			// The drop landed outside every slot, so the cursor goes back to its book and the drag
			// ends.
			if (m_curStorage == -1) {
				ResetCursorPosition(m_curCursor.gameObject);
				m_curCursor = null;
				m_dontSwap = true;
				return;
			}

			// Dropping book 2 on slot 1 gives m_bookStorageInt[1] = 2, and slot 1 takes the
			// cursor's texture.
			m_bookStorageInt[m_curStorage] = m_curBook;
			m_bookStorages[m_curStorage].GetComponent<RawImage>().texture = m_curCursor.GetComponent<RawImage>().texture;
			m_curCursor.transform.SetParent(m_books[m_curBook].transform);
			m_curCursor.transform.localPosition = Vector3.zero;
			m_curCursor.gameObject.SetActive(false);
			m_curCursor = null;

			m_curBook = -1;
			m_curStorage = -1;
			m_dontSwap = true;
			UpdateBookState();
		}

		private void UpdateBookState()
		{
			LevelData_03 level_03 = Services.Get<ClientData>().Level_03;

			for (int i = 0; i < m_books.Length; i++) {
				// Every collected book is shown first, then every book that sits in a slot is hidden
				// again.
				m_books[i].SetActive(level_03.ContainBook(i));
			}

			for (int i = 0; i < m_bookStorageInt.Length; i++) {
				m_bookNumbers[i].SetActive(false);

				// A slot holding book 2, for example, becomes opaque, hides that book and shows
				// the texture Textures/BookNumber_2.
				if (m_bookStorageInt[i] != -1) {
					m_books[m_bookStorageInt[i]].SetActive(false);
					m_bookNumbers[i].SetActive(true);
					m_bookStorages[i].GetComponent<RawImage>().color = Color.white;
					m_bookNumbers[i].GetComponent<RawImage>().texture = Services.Get<ResourceManager>().CheckOut<Texture>("Textures/BookNumber_" + m_bookStorageInt[i], true);
					Services.Get<ResourceManager>().CheckIn("Textures/BookNumber_" + m_bookStorageInt[i]);
				}
				else {
					m_bookStorages[i].GetComponent<RawImage>().color = new Color(1, 1, 1, 0);
				}
			}
		}

		public void UpdateCursor(Vector2 inputPosition)
		{
			if (m_curCursor == null) {
				return;
			}

			// The dragged cursor's local position is set from the converted input position.
			m_curCursor.localPosition = GameObjectUtils.InputToWorldPosition(inputPosition);
		}
	}
}
