/*
 * Shows the player's normal items or key items as a list of titled rows, with a detail pane for
 * the selected item's image and description. The constructor loads the prefab and the item UI
 * data, builds the rows through UpdateItems and wires the tab and back buttons. m_currentItemType
 * chooses which key list the rows come from. m_currentItemIndex chooses the detail, and -1 means
 * no detail is shown. Switching tabs swaps the tab positions, rebuilds the rows and clears the
 * detail. Clicking a row sets the index and fades its image in.
 */
using UnityEngine.UI;
using UnityEngine;
using SybeVo.Utils;
using SybeVo.UI;
using SybeVo;
using DG.Tweening;
using System.Collections.Generic;
using SybeVo.Resource;
using GuiltyGate.Data;
using UnityEngine.EventSystems;
using SybeVo.Audio;
using SybeVo.Event;

namespace GuiltyGate.UI
{
	/// <summary>
	/// Item ui screen
	/// </summary>
	public class ItemUIScreen : ScreenBase
	{
        /// <summary>
        /// Fade-in of the item image, kept so that a new selection or a cleared detail can pause
        /// the running fade before the image alpha is reset.
        /// </summary>
        private Tweener m_imageTweener;
        private RawImage m_itemImage;
        private Text m_itemDescription;

        /// <summary>
        /// Hidden template row that is cloned for each item; its local position is where the first
        /// row goes.
        /// </summary>
        private GameObject m_baseItem;
        private RectTransform m_scrollPanel;

        private Transform m_normalItemTransform;
        private Transform m_keyItemTransform;

        /// <summary>
        /// 0 shows NormalItem keys and any other value shows KeyItem keys; the tab handlers only
        /// ever set 0 or 1.
        /// </summary>
        private int m_currentItemType;
        /// <summary>
        /// Index into both m_currentItemKeys and m_currentItems; -1 makes PlayItemAnimation blank
        /// the detail pane.
        /// </summary>
        private int m_currentItemIndex = -1;
        private List<string> m_currentItemKeys;
        private List<GameObject> m_currentItems;
        private ItemUIDataType m_itemData;

		/// <summary>
		/// Constructor
		/// </summary>
		public ItemUIScreen()
		{
			LoadScreen("UI/ItemUIScreen");
            // Must be loaded before SetupItems, because UpdateItems reads each row's title from
            // this data.
            m_itemData = Services.Get<DataManager>().GetDataType<ItemUIDataType>();

            SetupItems();
            SetupButtons();
		}

        public void PlayForward()
        {
            // The overlay is set fully opaque and then faded to transparent over 0.5 s, so each
            // showing fades in from black.
            Image image = GameObjectUtils.GetChildComponent<Image>(Root, "Black");
            image.color = new Color(0, 0, 0, 1);
            image.DOFade(0, 0.5f);
            // The selection is cleared and the rows are rebuilt, so the list reflects the current
            // game data each time the screen is shown.
            m_currentItemIndex = -1;
            UpdateItems();
            PlayItemAnimation();
        }

        private void SetupButtons()
        {
            // These two tab transforms are kept because PlayButtonAnimation swaps their x
            // positions.
            m_normalItemTransform = Root.FindChild("NormalItem").transform;
            m_keyItemTransform = Root.FindChild("KeyItem").transform;
            EventListener.Get(m_normalItemTransform.gameObject).onClick = OnNormalItemClicked;
            EventListener.Get(m_keyItemTransform.gameObject).onClick = OnKeyItemClicked;
            EventListener.Get(Root.FindChild("BackButton")).onClick = OnBackClicked;
        }

        private void SetupItems()
        {
            m_itemImage = GameObjectUtils.GetChildComponent<RawImage>(Root, "ItemImage");
            m_itemDescription = GameObjectUtils.GetChildComponent<Text>(Root, "ItemDescription");
            m_baseItem = Root.FindChild("BaseItem");
            m_baseItem.SetActive(false);
            m_scrollPanel = GameObjectUtils.GetChildComponent<RectTransform>(Root, "Panel");
            m_currentItems = new List<GameObject>();
            UpdateItems();
        }

        private void UpdateItems()
        {
            if(m_currentItemType == 0)
            {
                m_currentItemKeys = Services.Get<ClientData>().Game.Data.NormalItem;
            }
            else
            {
                m_currentItemKeys = Services.Get<ClientData>().Game.Data.KeyItem;
            }

            // Old rows are destroyed and the list is replaced before the new rows are built.
            if(m_currentItems.Count != 0)
            {
                for(int i = 0; i < m_currentItems.Count; i++)
                {
                    Object.Destroy(m_currentItems[i]);
                }
            }
            
            m_currentItems = new List<GameObject>();
            m_baseItem.SetActive(true);
            for(int i = 0; i < m_currentItemKeys.Count; i++)
            {
                GameObject row = Object.Instantiate(m_baseItem);
                row.SetActive(true);
                row.transform.SetParent(m_baseItem.transform.parent);
                row.transform.localScale = Vector3.one;
                // Rows are stacked 100 units apart downward, so row 0 sits at the template's
                // position and row 2 sits 200 units below it.
                row.transform.localPosition = m_baseItem.transform.localPosition + new Vector3(0, -100 * i, 0);
                GameObjectUtils.GetChildComponent<Text>(row, "Title").text = m_itemData.GetData(m_currentItemKeys[i]).Title;
                // Each closure captures its own row, so each listener passes back the row that was
                // clicked.
                row.GetComponent<Button>().onClick.AddListener(delegate() { OnItemClicked(row); });
                m_currentItems.Add(row);
            }
            m_baseItem.SetActive(false);
            // The panel height follows the row count while its width is kept, so 3 items give a
            // height of 300 and the scroll range matches the rows.
            m_scrollPanel.sizeDelta = new Vector2(m_scrollPanel.sizeDelta.x, 100 * m_currentItemKeys.Count);
        }

        private void PlayItemAnimation()
        {
            // With no items or no selection, any running fade is paused, the image is made
            // transparent and the description is cleared.
            if(m_currentItemKeys.Count == 0 || m_currentItemIndex == -1)
            {
                if(m_imageTweener != null)
                {
                    m_imageTweener.Pause();
                }
                m_itemImage.color = new Color(1, 1, 1, 0);
                m_itemDescription.text = string.Empty;
                return;
            }

            ItemUIData data = m_itemData.GetData(m_currentItemKeys[m_currentItemIndex]);
            m_itemImage.texture = Services.Get<ResourceManager>().CheckOut<Texture>(data.Image, true);
            Services.Get<ResourceManager>().CheckIn(data.Image);
            m_itemDescription.text = data.Description;

            // The previous fade is paused and the alpha reset to 0, so each new selection fades in
            // from transparent over 1 s, even when picked during an earlier fade.
            if (m_imageTweener != null)
            {
                m_imageTweener.Pause();
            }
            m_itemImage.color = new Color(1, 1, 1, 0);
               
            m_imageTweener = m_itemImage.DOFade(1, 1);
        }

        private void OnNormalItemClicked(GameObject button)
        {
            // A click on the tab that is already active does nothing, so the tabs only swap and
            // rebuild on a real change.
            if(m_currentItemType == 0)
            {
                return;
            }
            m_currentItemType = 0;
            PlayButtonAnimation();
        }

        private void OnKeyItemClicked(GameObject button)
        {
            if (m_currentItemType == 1)
            {
                return;
            }
            m_currentItemType = 1;
            PlayButtonAnimation();
        }

        private void PlayButtonAnimation()
        {
            // Both x positions are read before either tween starts, so each tab moves over 0.5 s
            // to where the other tab was.
            float keyItemX = m_keyItemTransform.localPosition.x;
            float normalItemX = m_normalItemTransform.localPosition.x;
            m_normalItemTransform.DOLocalMoveX(keyItemX, 0.5f);
            m_keyItemTransform.DOLocalMoveX(normalItemX, 0.5f);
            UpdateItems();
            // The index is cleared after the rebuild because an old index refers to the previous
            // list.
            m_currentItemIndex = -1;
            PlayItemAnimation();
        }

        private void OnBackClicked(GameObject button)
        {
            // Back plays a sound and sends EVENT_DIALOG_FINISHED with no payload; nothing else
            // happens here.
            Services.Get<AudioManager>().PlaySfx("Audio/ui_back");
            Services.Get<EventManager>().SendEvent("EVENT_DIALOG_FINISHED", null);
        }

        private void OnItemClicked(GameObject button)
        {
            // The clicked row is found by reference; clicking the row that is already selected
            // does not restart its fade.
            for(int i = 0; i < m_currentItems.Count; i++)
            {
                if(m_currentItems[i] == button)
                {
                    if(m_currentItemIndex != i)
                    {
                        m_currentItemIndex = i;
                        PlayItemAnimation();
                        break;
                    }
                }
            }
        }
	}
}
