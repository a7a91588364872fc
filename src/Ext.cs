/*
 * Extension helpers for destroying Unity objects, reading a list's last item and changing a
 * color's alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Ext
{
	/// <summary>
	/// void Destroy на основе метода расширения
	/// </summary>
	public static void SafeDestroy(this UnityEngine.Object o)
	{
		UnityEngine.Object.Destroy(o);
	}

	public static T LastItem<T>(this IList<T> list)
	{
		// An empty list gives default(T) instead of throwing.
		return list.Count == 0 ? default(T) : list[list.Count - 1];
	}

	public static Color SetOpacity(this Color color, float a)
	{
		color.a = a;
		return color;
	}
}
