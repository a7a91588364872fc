using UnityEngine;

public static class Ext
{
	/// <summary>
	/// void Destroy на основе метода расширения
	/// </summary>
	public static void SafeDestroy(this UnityEngine.Object o)
	{
		UnityEngine.Object.Destroy(o);
	}
}
