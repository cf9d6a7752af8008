/*
 * Base for bundle loads that hand back a typed asset through GetAsset.
 */
using UnityEngine;

public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
	protected AssetBundleLoadAssetOperation()
	{
	}

	public abstract T GetAsset<T>() where T : UnityEngine.Object;
}
