/*
 * Turns layer indices into a bitmask with their bits set, or inverted so every other layer is hit.
 */
using System.Collections.Generic;
using System.Linq;

public static class LayerMasker
{
	public static int HitMask(params int[] layers)
	{
		return GetMask(true, layers.ToList());
	}

	public static int IgnorMask(params int[] layers)
	{
		return GetMask(false, layers.ToList());
	}

	private static int GetMask(bool onlyHitLayers, List<int> layers)
	{
		// No layers leaves -1: every bit for a hit mask, or zero once inverted.
		var mask = -1;
		foreach (var layer in layers)
		{
			if (mask == -1)
			{
				mask = 1 << layer;
			}
			else
			{
				mask |= 1 << layer;
			}
		}

		if (onlyHitLayers)
		{
			return mask;
		}

		return ~mask;
	}
}
