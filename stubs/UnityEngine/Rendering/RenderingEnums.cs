// Stand-in for the Unity engine's rendering enums (UnityEngine namespace).
namespace UnityEngine
{
	/// <summary>
	/// Only some of the engine's formats are defined, with the engine's values.
	/// </summary>
	public enum RenderTextureFormat { ARGB32 = 0, RGB565 = 4, ARGB1555 = 6, ARGBHalf = 2, RHalf = 15 }

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGBA4444 = 13 }

	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum TextureWrapMode { Repeat, Clamp }

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public enum RenderingPath { UsePlayerSettings = -1, Forward = 1 }

	public enum MeshTopology { Triangles = 0, Points = 5 }

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
}
