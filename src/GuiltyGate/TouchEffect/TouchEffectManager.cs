/*
 * Plays a short expanding, fading effect at the press position of each touch or mouse press,
 * reusing effect instances from a queue. The constructor instantiates SIZE copies of the effect
 * prefab, parks them inactive under a pool root and registers for TOUCH_INPUT and MOUSE_INPUT.
 * PlayTouchEffect takes an instance from the pool or makes a new one, moves it under the Canvas
 * and starts the tweens, whose completion hands it back to PutObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SybeVo;
using SybeVo.Utils;
using SybeVo.Resource;
using SybeVo.Input;
using SybeVo.Event;
using DG.Tweening;

namespace GuiltyGate.TouchEffect
{
	public class TouchEffectManager : IEventListener
	{
		private const string PATH = "TouchEffect/TouchEffect";
		/// <summary>
		/// Instances made up front; the pool can grow past this number because extra instances are
		/// returned to it too.
		/// </summary>
		private const int SIZE = 8;

		private GameObject m_root;
		private Queue<GameObject> m_pool;
		/// <summary>
		/// Found once by name in the constructor, so a GameObject named Canvas must exist by then.
		/// </summary>
		private GameObject m_canvas;
		
		public TouchEffectManager()
		{
			m_canvas = GameObject.Find("Canvas");
			m_root = new GameObject(string.Format("[Pool] {0}", PATH));
			m_pool = new Queue<GameObject>();
			for(int i = 0; i < SIZE; i++)
			{
				var effect = Services.Get<ResourceManager>().CheckOutAndInstantiate(PATH, true);
				ResetObject(effect);
				m_pool.Enqueue(effect);
			}
			Services.Get<ResourceManager>().CheckIn(PATH);
			
			Services.Get<EventManager>().RegisterListener("TOUCH_INPUT", this);
			Services.Get<EventManager>().RegisterListener("MOUSE_INPUT", this);
		}
		
		public GameObject PlayTouchEffect(Vector2 inputPosition)
		{
			GameObject effect;
			if(m_pool.Count > 0)
			{
				effect = m_pool.Dequeue();
				effect.SetActive(true);
			}
			else
			{
				effect = Services.Get<ResourceManager>().CheckOutAndInstantiate(PATH, true);
				Services.Get<ResourceManager>().CheckIn(PATH);
			}
			
			effect.transform.SetParent(m_canvas.transform);
			effect.transform.localPosition = GameObjectUtils.InputToWorldPosition(inputPosition);
			// Scale and color are reset because a reused instance ended its last run at scale 1.5
			// with alpha 0.
			effect.transform.localScale = Vector3.zero;

			var image = effect.GetChildComponent<Image>("Square");
			image.color = Color.white;
            // The fade starts after 0.25 s and lasts 0.25 s, so it ends together with the 0.5 s
            // scale tween that returns the effect to the pool.
            image.DOFade(0, 0.25f).SetDelay(0.25f);
            effect.transform.DOScale(1.5f, 0.5f).OnComplete(() =>
            {
				PutObject(effect);
            });

			return effect;
		}

		public void PutObject(GameObject effect)
		{
			ResetObject(effect);
			m_pool.Enqueue(effect);
		}

		private void ResetObject(GameObject resetObject)
		{
			// Inactive, under the pool root and at the origin is the state PlayTouchEffect expects
			// of any queued object.
			resetObject.transform.SetParent(m_root.transform);
			resetObject.transform.localPosition = Vector3.zero;
			resetObject.SetActive(false);
		}
	
		public EventResult OnEvent(string eventName, object eventData)
		{
			if(eventName == "TOUCH_INPUT" ||
				eventName == "MOUSE_INPUT")
			{
				InputData data = (InputData)eventData;
				// Only a press starts an effect; other input statuses are ignored.
				if(data.Status == InputStatus.Pressed)
				{
					PlayTouchEffect(data.PressedPosition);
				}	
			}
			return null;
		}
	}
}
