/*
 * Base for load operations usable as coroutine enumerators: MoveNext keeps yielding null until
 * IsDone returns true.
 */
using UnityEngine;
using System.Collections;

public abstract class AssetBundleLoadOperation : IEnumerator
{
	public abstract bool Update();

	public abstract bool IsDone();

	protected AssetBundleLoadOperation()
	{
	}

	public object Current
	{ 
		get
		{
			return null;
		}
	}

	public bool MoveNext()
	{
		return !IsDone ();
	}

	public void Reset()
	{
	}
}
