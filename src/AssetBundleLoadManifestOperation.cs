using UnityEngine;
using SybeVo;

// Manifest is a special case of AssetBundleLoadAssetOperationFull since we really just need the manifest object and don't call onto the individually assets.
public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
    public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
        : base(bundleName, assetName, type)
    {
    }

    /// <summary>
    /// base.Update runs first. Returns true while m_Request is null or pending. Once it is done,
    /// the manifest goes to AssetBundleManager and false ends updating.
    /// </summary>
    public override bool Update()
    {
        base.Update();

        if (m_Request != null && m_Request.isDone)
        {
            Services.Get<AssetBundleManager>().AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
            return false;
        }
        else
            return true;
    }
}
