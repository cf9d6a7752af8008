/*
 * Extension helpers on GameObject that walk its Transform hierarchy depth first, matching child
 * names exactly or by substring. Other helpers size a RectTransform to the screen and move screen
 * pixels to a centred origin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SybeVo.Utils
{
    /// <summary>
    /// Lookups below a GameObject, inactive children included, and screen placement helpers.
    /// </summary>
    public static class GameObjectUtils
    {
        public static GameObject FindChild(this GameObject root, string name)
        {
            Transform transform = root.transform;
            for (int i = 0; i < transform.childCount; ++i)
            {
                GameObject child = transform.GetChild(i).gameObject;
                // Depth-first: a child's whole subtree is searched before its next sibling, so the
                // first match in that order wins rather than the shallowest, and the root itself
                // is never compared.
                if (child.name == name)
                {
                    return child;
                }

                GameObject found = FindChild(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static T GetChildComponent<T>(this GameObject root, string name) where T : Component
        {
            GameObject child = FindChild(root, name);
            // Null when no child has the name, as well as when the child lacks the component.
            return child == null ? null : child.GetComponent<T>();
        }

        public static List<GameObject> FindChildContainName(this GameObject root, string part)
        {
            List<GameObject> found = new List<GameObject>();
            Transform transform = root.transform;
            for (int i = 0; i < transform.childCount; ++i)
            {
                GameObject child = transform.GetChild(i).gameObject;
                // Contains is case-sensitive, and an empty part matches every descendant.
                if (child.name.Contains(part))
                {
                    found.Add(child);
                }
                // A match's own descendants are still searched, so nested matches all appear, each
                // parent before its children.
                found.AddRange(FindChildContainName(child, part));
            }
            return found;
        }

        public static void FitScreen(this GameObject root)
        {
            // sizeDelta equals the size only when the anchors meet at one point; with stretched
            // anchors it is added to the anchored area.
            root.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        }

        public static Vector3 InputToWorldPosition(Vector2 inputPosition)
        {
            // Moves the origin from the screen's bottom-left corner to its centre: on a 1080 by
            // 1920 screen, (540, 960) gives (0, 0) and (0, 0) gives (-540, -960).
            return new Vector3(inputPosition.x - Screen.width / 2f, inputPosition.y - Screen.height / 2f, 0);
        }
    }
}
