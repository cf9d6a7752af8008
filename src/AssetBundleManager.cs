using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the asset bundles that are loaded, by name, and the bundles' manifest once it is read.
/// </summary>
public class AssetBundleManager
{
	private Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

	public AssetBundleManifest AssetBundleManifestObject { get; set; }

	public void AddLoadedAssetBundle(string bundleName, AssetBundle bundle)
	{
		m_LoadedAssetBundles[bundleName] = new LoadedAssetBundle(bundle);
	}

	public LoadedAssetBundle GetLoadedAssetBundle(string bundleName)
	{
		LoadedAssetBundle bundle;
		m_LoadedAssetBundles.TryGetValue(bundleName, out bundle);
		return bundle;
	}
}
