/*
 * Runs a lock puzzle over a covered painting with seven keys, seven locks and seven progress dots,
 * saving progress in LevelData_05. The constructor finds and wires objects; Init must follow it to
 * apply saved progress and select key 4 as the starting key. Selecting a key resets the click
 * count, each lock click advances the count and lights one more dot, and lock i opens only when
 * key i is selected, it is the (i+1)th click, and the lock before it is already open. An unlock
 * blocks input until its animation finishes. Once no lock is active, clicking the chain removes
 * the keys, chain and cloth.
 */
using DG.Tweening;
using GuiltyGate.Data;
using SybeVo;
using SybeVo.Event;
using SybeVo.UI;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GuiltyGate.UI
{
	public class LockPaintingScreen : ScreenBase 
	{
		/// <summary>
		/// Index of the selected key; -1 means none has been selected yet.
		/// </summary>
		int m_curKey = -1;
		/// <summary>
		/// Number of lock clicks since the last key change or unlock, as an index: -1 means none, 0
		/// means one click.
		/// </summary>
		int m_curLockCount = -1;

		GameObject				m_paintingCloth;
		GameObject				m_chain;
		GameObject[]			m_keys;
		GameObject[]			m_keyLights;
		GameObject[]			m_locks;
		GameObject[]			m_dots;

		bool					m_isPlayingUnlockAnimation;


		LevelData_05			m_levelData;

		public LockPaintingScreen() : base()
		{
			LoadScreen("UI/Puzzle/LockPaintingScreen");
			Root.FitScreen();

			m_levelData = Services.Get<ClientData>().Level_05;

			SetupPainting();
			SetupExitButton();
			SetupKeys();
			SetupLocks();
			SetupDots();
		}

		public void Init()
		{
			UpdatePainting();
			InitKeys();
			UpdateLocks();
			UpdateDots();

			UpdateKeys(4);
		}

		void SetupPainting()
		{
			m_paintingCloth = Root.FindChild("PaintingCloth");
			m_chain = Root.FindChild("Chain");
			EventListener.Get(m_chain).onClick = OnChainClick;
		}

		void UpdatePainting()
		{
			// A saved value of 6 means the last lock was opened, so cloth and chain are hidden
			// straight away.
			if(m_levelData.Data.curUnlock == 6)
			{
				m_paintingCloth.SetActive(false);
				m_chain.SetActive(false);
			}
		}

		void SetupExitButton()
		{
			EventListener.Get(Root.FindChild("ExitButton")).onClick = OnExitClicked;
		}

		void SetupKeys()
		{
			m_keys = new GameObject[7];		
			m_keyLights = new GameObject[7];
			for(int i = 0; i < m_keys.Length; ++i)
			{
				m_keys[i] = Root.FindChild("Key_" + i);
				EventListener.Get(m_keys[i]).onClick = OnKeyClicked;
				m_keyLights[i] = Root.FindChild("KeyLight_" + i);
			}
		}

		void InitKeys()
		{
			for(int i = 0; i < m_keys.Length; ++i)
			{
				// Keys and locks with index up to the saved curUnlock are treated as used and
				// hidden.
				if(i <= m_levelData.Data.curUnlock)
				{
					m_keys[i].SetActive(false);
				}
			}
		}

		void SetupLocks()
		{
			m_locks = new GameObject[7];	
			for(int i = 0; i < m_locks.Length; ++i)
			{
				m_locks[i] = Root.FindChild("Lock_" + i);
				// Lock 5 is never shown or clickable, so later checks on it always see it as
				// inactive.
				if(i == 5)
				{
					m_locks[i].SetActive(false);
				}
				else
				{
					EventListener.Get(m_locks[i]).onClick = OnLockClicked;
				}
			}
		}

		void UpdateLocks()
		{
			for(int i = 0; i < m_locks.Length; ++i)
			{
				if(i <= m_levelData.Data.curUnlock)
				{
					m_locks[i].SetActive(false);
				}
			}
		}

		void SetupDots()
		{
			m_dots = new GameObject[7];
			for(int i = 0; i < m_dots.Length; ++i)
			{
				m_dots[i] = Root.FindChild("DotWhite_" + i);
				m_dots[i].SetActive(false);
			}
		}

		void UpdateDots()
		{
			for(int i = 0; i < m_dots.Length; ++i)
			{
				// Example: a count of 2 shows dots 0, 1 and 2; -1 hides all of them.
				m_dots[i].SetActive(i <= m_curLockCount);
			}
		}

		/// <summary>
		/// Lights only the new key, slides the previously selected key 100 units away from x=0 and
		/// the new key 100 units toward it. Example: a key at x=-300 moves to -200 when selected
		/// and back to -300 when another key is chosen.
		/// </summary>
		void UpdateKeys(int newKey)
		{
			for(int i = 0; i < m_keys.Length; ++i)
			{
				m_keyLights[i].SetActive(i == newKey);
			}

			var posX = 0f;
			if(m_curKey != -1)
			{
				posX = m_keys[m_curKey].transform.localPosition.x;
				if(posX < 0)
				{
					m_keys[m_curKey].transform.DOLocalMoveX(posX - 100f, 0.5f);
				}
				else
				{
					m_keys[m_curKey].transform.DOLocalMoveX(posX + 100f, 0.5f);
				}
			}
			
			m_curKey = newKey;
			posX = m_keys[m_curKey].transform.localPosition.x;
			if(posX < 0)
			{
				m_keys[m_curKey].transform.DOLocalMoveX(posX + 100f, 0.5f);
			}
			else
			{
				m_keys[m_curKey].transform.DOLocalMoveX(posX - 100f, 0.5f);
			}
		}

		void OnExitClicked(GameObject button)
		{
			if(m_isPlayingUnlockAnimation)
			{
				return;
			}

			Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
		}

		void OnKeyClicked(GameObject button)
		{
			if(m_isPlayingUnlockAnimation)
			{
				return;
			}

			for(int i = 0; i < m_keys.Length; ++i)
			{
				// Clicking the already selected key does nothing, so the click count is kept.
				if(m_keys[i] == button && i != m_curKey)
				{
					m_curLockCount = -1;
					UpdateKeys(i);
					UpdateDots();
				}
			}
		}



		void OnLockClicked(GameObject button)
		{
			if(m_isPlayingUnlockAnimation)
			{
				return;
			}
			
			// The count stops at 6, so extra clicks leave the last dot lit without going further.
			if(m_curLockCount < m_keys.Length - 1)
			{
				m_curLockCount++;
				UpdateDots();
			}

			for(int i = 0; i < m_locks.Length; ++i)
			{
				// Example: with key 2 selected, the third lock click (count 2) on lock 2 opens it
				// if lock 1 is already inactive.
				if(m_locks[i] == button && i == m_curKey && i == m_curLockCount)
				{
					
					if(i == 0)
					{
						PlayUnlockAnimation(i);
					}
					else if(i == m_locks.Length - 1)
					{
						// Lock 6 checks locks 5 and 4; since lock 5 is always hidden, lock 4 is
						// what actually gates it.
						if(!m_locks[i - 1].activeSelf && !m_locks[i - 2].activeSelf)
						{
							PlayUnlockAnimation(i);
						}
					}
					else
					{
						if(!m_locks[i - 1].activeSelf)
						{
							PlayUnlockAnimation(i);
						}
					}
				}
			}
		}

		void PlayUnlockAnimation(int value)
		{
			// Progress is saved before the animation starts.
			m_levelData.SetCurUnlock(value);

			// Set until the key fade completes, about 1.5 seconds later; exit, key and lock clicks
			// are ignored meanwhile.
			m_isPlayingUnlockAnimation = true;

			var lockImage = m_locks[value].GetComponent<Image>();
			lockImage.DOFade(0, 0.5f);

			var keyTrans = m_keys[value].transform;
			// The key travels to the screen center over 1 second; its light and image fade only
			// after that 1 second delay.
			keyTrans.DOLocalMove(Vector3.zero, 1f);

			var keyLightImage = m_keyLights[value].GetComponent<Image>();
			keyLightImage.DOFade(0, 0.5f).SetDelay(1f);

			var keyImage = m_keys[value].GetComponent<Image>();
			keyImage.DOFade(0, 0.5f).SetDelay(1f).OnComplete(()=>
			{
				m_isPlayingUnlockAnimation = false;
				m_locks[value].SetActive(false);
				m_keys[value].SetActive(false);
				m_curLockCount = -1;
				UpdateDots();
			});
		}

		void OnChainClick(GameObject button)
		{
			// Any lock still active blocks the chain.
			for(int i = 0; i < m_locks.Length; ++i)
			{
				if(m_locks[i].activeSelf)
				{
					return;
				}
			}

			for(int i = 0; i < m_keys.Length; ++i)
			{
				m_keys[i].SetActive(false);
			}

			var chainImage = m_chain.GetComponent<Image>();
			// The cloth shakes for 1 second while the chain waits, then the chain fades and
			// PlayFadePaintingCloth runs when it finishes.
			chainImage.DOFade(0, 0.5f).SetDelay(1).OnComplete(PlayFadePaintingCloth);

			var paintingCloth = m_paintingCloth.transform;
			paintingCloth.DOShakePosition(1, 10, 10);
		}

		void PlayFadePaintingCloth()
		{
			var image = m_paintingCloth.GetComponent<Image>();
			image.DOFade(0, 0.5f).OnComplete(()=>
			{
				m_paintingCloth.SetActive(false);
			});
		}
	}
}
