/*
 * Base for screens built from one layout each. A subclass calls LoadScreen, which checks the
 * layout out counted, instantiates it under the Canvas/UI object and names it after the path's
 * last segment. Destroy gives the reference back through CheckInAndDestroy. Visible and
 * SetEventListenerOnClick act on that instance.
 */
using SybeVo.Resource;
using SybeVo.Utils;
using UnityEngine;

namespace SybeVo.UI
{
    /// <summary>
    /// A screen: an instance of its layout under Canvas/UI, checked in again when it is destroyed.
    /// </summary>
    public abstract class ScreenBase : IDestroyable
    {
        public GameObject Root { get; private set; }

        public bool Visible
        {
            // Root is null before LoadScreen and after Destroy, and Visible throws at those times.
            get { return Root.activeSelf; }
            set { Root.SetActive(value); }
        }

        protected void LoadScreen(string path)
        {
            Root = Services.Get<ResourceManager>().CheckOutAndInstantiate(path, true);
            // Example: "UI/Title" gives "Title"; a path with no slash keeps its whole text, since
            // LastIndexOf gives -1.
            Root.name = path.Substring(path.LastIndexOf('/') + 1);
            // Passing false keeps the layout's local position, rotation and scale under the canvas
            // rather than its world values.
            Root.transform.SetParent(GameObject.Find("Canvas/UI").transform, false);
        }

        public void Destroy()
        {
            if (Root != null)
            {
                Services.Get<ResourceManager>().CheckInAndDestroy(Root);
            }
            Root = null;
        }

        protected void SetEventListenerOnClick(GameObject root, string childName, EventListener.VoidDelegate onClick)
        {
            // The child is found by name anywhere below root, inactive ones included, and any
            // earlier click delegate on it is replaced.
            EventListener.Get(root.FindChild(childName)).onClick = onClick;
        }
    }
}
