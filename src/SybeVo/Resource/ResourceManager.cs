/*
 * Caches assets by path with a reference count. CheckOut loads through Resources.Load on first use
 * and counts only counted requests. CheckIn drops one count and forgets the asset at zero.
 * CheckOutAndInstantiate and CheckInAndDestroy wrap the same count around an instance, and the
 * LoadResourceAsync coroutine fills the same cache, so a path loaded any of these ways is shared
 * by all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SybeVo.Resource
{
    /// <summary>
    /// Loads resources by path and holds them while they are checked out. Each counted check-out
    /// is one reference; the asset is released when its last reference is checked in. Instances of
    /// layouts remember their layout, so destroying one checks its layout in.
    /// </summary>
    public class ResourceManager
    {
        private class Held
        {
            public UnityEngine.Object Asset;
            public int Count;
        }

        private Dictionary<string, Held> m_assets = new Dictionary<string, Held>();
        private Dictionary<GameObject, string> m_instances = new Dictionary<GameObject, string>();

        public T CheckOut<T>(string path, bool count = true) where T : UnityEngine.Object
        {
            Held held;
            if (!m_assets.TryGetValue(path, out held))
            {
                // Resources.Load gives null both for a missing path and for an asset of another
                // type.
                T asset = Resources.Load<T>(path);
                if (asset == null)
                {
                    Debug.Log("Missing resource : " + path);
                    return null;
                }
                // An uncounted first load is returned without caching, so the next call for the
                // path loads it again.
                if (!count)
                {
                    return asset;
                }
                held = new Held { Asset = asset };
                m_assets[path] = held;
            }

            if (count)
            {
                // Example: two counted CheckOut calls leave Count at 2, and the asset is dropped
                // only on the second CheckIn.
                held.Count++;
            }
            // as T gives null when the cached asset is not a T, though a counted request has still
            // added a reference.
            return held.Asset as T;
        }

        public void CheckIn(string path)
        {
            Held held;
            // A path not in the cache, whether never counted or already dropped, is ignored, so
            // surplus CheckIn calls do nothing.
            if (m_assets.TryGetValue(path, out held) && --held.Count <= 0)
            {
                m_assets.Remove(path);
                // Resources.UnloadAsset does not accept GameObjects, so a prefab is only forgotten
                // here.
                if (!(held.Asset is GameObject))
                {
                    Resources.UnloadAsset(held.Asset);
                }
            }
        }

        public GameObject CheckOutAndInstantiate(string path, bool count)
        {
            GameObject layout = CheckOut<GameObject>(path, count);
            if (layout == null)
            {
                return null;
            }

            GameObject instance = UnityEngine.Object.Instantiate(layout);
            // The instance is keyed to its path so that CheckInAndDestroy can find which reference
            // to return.
            m_instances[instance] = path;
            return instance;
        }

        public void CheckInAndDestroy(GameObject instance)
        {
            string path;
            // An instance not made by CheckOutAndInstantiate is destroyed with no check-in.
            if (instance != null && m_instances.TryGetValue(instance, out path))
            {
                m_instances.Remove(instance);
                CheckIn(path);
            }
            UnityEngine.Object.Destroy(instance);
        }

        public IEnumerator LoadResourceAsync(string path, Action<string> callback)
        {
            if (!m_assets.ContainsKey(path))
            {
                ResourceRequest request = Resources.LoadAsync(path);
                yield return request;
                if (request.asset == null)
                {
                    Debug.Log("Missing resource : " + path);
                }
                else if (!m_assets.ContainsKey(path))
                {
                    m_assets[path] = new Held { Asset = request.asset };
                }
            }

            // One reference is counted whether the asset was just loaded or already cached. A
            // missing asset counts nothing, yet the callback still runs with the path.
            Held held;
            if (m_assets.TryGetValue(path, out held))
            {
                held.Count++;
            }
            callback(path);
        }
    }
}
