// Stand-in for the Unity engine's LayerMask. The project's layer table (its settings) is not here:
// the engine's built-in layers keep their numbers, and each other name takes the next free layer
// from 8 on the first time it is asked for.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

		public int value { get; set; }

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		public static int NameToLayer(string layerName)
		{
			int layer = s_layers.IndexOf(layerName);
			if (layer < 0 && s_layers.Count < 32 && !string.IsNullOrEmpty(layerName))
			{
				s_layers.Add(layerName);
				layer = s_layers.Count - 1;
			}
			return layer;
		}

		public static int GetMask(params string[] layerNames)
		{
			return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
		}
	}
}
