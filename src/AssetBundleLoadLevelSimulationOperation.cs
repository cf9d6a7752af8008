/*
 * Level-load operation that reports itself finished at once and never asks for updates.
 */
using UnityEngine;

public class AssetBundleLoadLevelSimulationOperation : AssetBundleLoadOperation
{
	public AssetBundleLoadLevelSimulationOperation()
	{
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
