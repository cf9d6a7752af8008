/*
 * Load operation that is finished from the start and returns an object given to its constructor;
 * GetAsset yields null when that object is not a T.
 */
using UnityEngine;

public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
{
	Object m_SimulatedObject;

	public AssetBundleLoadAssetOperationSimulation(Object simulatedObject)
	{
		m_SimulatedObject = simulatedObject;
	}

	public override T GetAsset<T>()
	{
		return m_SimulatedObject as T;
	}

	public override bool Update()
	{
		return false;
	}

	public override bool IsDone()
	{
		return true;
	}
}
