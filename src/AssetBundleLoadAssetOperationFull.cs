using UnityEngine;
using SybeVo;

/// <summary>
/// Loads one asset from a bundle: once the bundle is loaded, the asset is asked for
/// asynchronously, and the operation is done when that request is.
/// </summary>
public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
	protected string m_AssetBundleName;
	protected string m_AssetName;
	protected System.Type m_Type;
	protected AssetBundleRequest m_Request = null;

	public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
	{
		m_AssetBundleName = bundleName;
		m_AssetName = assetName;
		m_Type = type;
	}

	public override T GetAsset<T>()
	{
		if (m_Request != null && m_Request.isDone)
			return m_Request.asset as T;
		return null;
	}

	// Returns true while the bundle is still awaited.
	public override bool Update()
	{
		if (m_Request != null)
			return false;

		LoadedAssetBundle bundle = Services.Get<AssetBundleManager>().GetLoadedAssetBundle(m_AssetBundleName);
		if (bundle == null)
			return true;

		m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
		return false;
	}

	public override bool IsDone()
	{
		return m_Request != null && m_Request.isDone;
	}
}
