/*
 * Builds a horizontal pager. For each page it clones one image page and one black indicator dot
 * from template children of the loaded layout. A single white dot marks the current page by being
 * reparented under that page's black dot. SwapLeft and SwapRight animate only the outgoing and
 * incoming pages with DOTween moves and fades, then step the page index and refresh the marker.
 * Other screens put their own content on a page through GetPageParent, which works once the
 * constructor has run SetMaxPage.
 */
using SybeVo;
using SybeVo.UI;
using SybeVo.Audio;
using SybeVo.Event;
using SybeVo.Resource;
using SybeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GuiltyGate.UI
{
	public class SlideScreen : ScreenBase
	{
		/// <summary>
		/// These are template children. The image and black dot are cloned once per page and then
		/// hidden, while the white dot is moved around instead of cloned.
		/// </summary>
		private GameObject m_baseImage;
		private GameObject m_baseBlackDot;
		private GameObject m_baseWhiteDot;

		private int m_maxPage;
		/// <summary>
		/// Zero-based index of the visible page. It starts at 0 and the swap guards keep it within
		/// 0 to m_maxPage-1.
		/// </summary>
		private int m_curPage;

		private GameObject[] m_images;
		private GameObject[] m_blackDots;

		public SlideScreen(int maxPage)
		{
			LoadScreen("UI/SlideScreen");
			m_baseImage = GameObjectUtils.FindChild(Root, "BaseImage");
			m_baseBlackDot = GameObjectUtils.FindChild(Root, "Dot_black");
			m_baseWhiteDot = GameObjectUtils.FindChild(Root, "Dot_white");

			SetMaxPage(maxPage);
		}

		public void SetMaxPage(int value)
		{
			m_maxPage = value;
			m_images = new GameObject[m_maxPage];
			m_blackDots = new GameObject[m_maxPage];

			for (int i = 0; i < m_maxPage; i++) {
				m_images[i] = GameObject.Instantiate(m_baseImage);
				m_images[i].transform.SetParent(m_baseImage.transform.parent);
				// Page i starts at x = 1280*i. With two pages, page 0 sits at 0 and page 1 at
				// 1280, to the right of it.
				m_images[i].transform.localPosition = new Vector3(1280 * i, 0, 0);
				m_images[i].transform.localScale = Vector3.one;

				m_blackDots[i] = GameObject.Instantiate(m_baseBlackDot);
				m_blackDots[i].transform.SetParent(m_baseBlackDot.transform.parent);
				m_blackDots[i].transform.localScale = Vector3.one;
			}

			// The dot row widens by 25 per page, so two pages give a width of 50.
			GameObjectUtils.FindChild(Root, "DotParent").GetComponent<RectTransform>().sizeDelta = new Vector2(25 * m_maxPage, 100);
			
			// Templates are hidden only after cloning, so the clones keep the active state they
			// were copied with.
			m_baseImage.SetActive(false);
			m_baseBlackDot.SetActive(false);

			UpdatePageState();
		}

		public Transform GetPageParent(int page)
		{
			return m_images[page].transform;
		}

		public void SetImage(string[] imagePath)
		{
			ResourceManager res = Services.Get<ResourceManager>();

			for (int i = 0; i < m_images.Length; i++) {
				m_images[i].GetComponent<RawImage>().color = Color.white;
				// imagePath needs an entry for each page, and entry i goes to page i.
				m_images[i].GetComponent<RawImage>().texture = res.CheckOut<Texture>(imagePath[i], true);

				res.CheckIn(imagePath[i]);
			}
		}

		public void SwapLeft()
		{
			if (m_curPage == 0) {
				return;
			}

			for (int i = 0; i < m_images.Length; i++) {
				// Only the current page and its neighbour are tweened. The outgoing page is
				// snapped to 0 first, so its slide always starts from the centre.
				if (i == m_curPage) {
					m_images[i].transform.localPosition = Vector3.zero;
					m_images[i].transform.DOLocalMoveX(1280, 0.75f).SetEase(Ease.OutCubic);

					RawImage image = m_images[i].GetComponent<RawImage>();
					if (image.texture != null) {
						image.DOFade(0, 0.75f);
					}
				}
				else if (i == m_curPage - 1) {
					// The incoming page is placed one page width to the left and slides to the
					// centre as it fades in. Pages without a texture skip the fade.
					m_images[i].transform.localPosition = new Vector3(-1280, 0, 0);
					m_images[i].transform.DOLocalMoveX(0, 0.75f).SetEase(Ease.OutCubic);

					RawImage image = m_images[i].GetComponent<RawImage>();
					if (image.texture != null) {
						image.DOFade(1, 0.75f);
					}
				}
			}

			m_curPage--;
			UpdatePageState();
		}

		public void SwapRight()
		{
			// On the last page a right swap does nothing, which keeps m_curPage inside the arrays.
			if (m_curPage == m_maxPage - 1) {
				return;
			}

			for (int i = 0; i < m_images.Length; i++) {
				if (i == m_curPage) {
					m_images[i].transform.localPosition = Vector3.zero;
					m_images[i].transform.DOLocalMoveX(-1280, 0.75f).SetEase(Ease.OutCubic);

					RawImage image = m_images[i].GetComponent<RawImage>();
					if (image.texture != null) {
						image.DOFade(0, 0.75f);
					}
				}
				else if (i == m_curPage + 1) {
					m_images[i].transform.localPosition = new Vector3(1280, 0, 0);
					m_images[i].transform.DOLocalMoveX(0, 0.75f).SetEase(Ease.OutCubic);

					RawImage image = m_images[i].GetComponent<RawImage>();
					if (image.texture != null) {
						image.DOFade(1, 0.75f);
					}
				}
			}

			m_curPage++;
			UpdatePageState();
		}

		private void UpdatePageState()
		{
			// The white dot becomes a child of the current black dot, at a fixed small offset from
			// it.
			m_baseWhiteDot.transform.SetParent(m_blackDots[m_curPage].transform);
			m_baseWhiteDot.transform.localPosition = new Vector3(-1.2f, -2.2f, 0);
			m_baseWhiteDot.transform.localScale = Vector3.one;
		}
	}
}
