// Stand-in for the Unity engine's Shader: a named handle, property ids and global values kept in
// memory; nothing is compiled or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();
		static readonly Dictionary<int, object> s_globals = new Dictionary<int, object>();
		static readonly HashSet<string> s_keywords = new HashSet<string>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		/// <summary>
		/// Every shader reports 2000 here, whereas Unity gives each shader the queue that the
		/// shader declares.
		/// </summary>
		public int renderQueue { get; } = 2000;

		// With no shader assets every name is found, one shared handle a name.
		public static Shader Find(string name)
		{
			if (!s_shaders.TryGetValue(name, out Shader shader) || shader == null)
			{
				shader = new Shader { name = name };
				s_shaders[name] = shader;
			}
			return shader;
		}

		/// <summary>
		/// Ids count up from 1 in the order names are first asked for. As in Unity, only the rule
		/// of one id per name holds.
		/// </summary>
		public static int PropertyToID(string name)
		{
			if (!s_propertyIds.TryGetValue(name, out int id))
			{
				id = s_propertyIds.Count + 1;
				s_propertyIds[name] = id;
			}
			return id;
		}

		public static void EnableKeyword(string keyword)
		{
			s_keywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			s_keywords.Remove(keyword);
		}

		public static void SetGlobalInt(int nameID, int value)
		{
			s_globals[nameID] = (float)value;
		}

		public static void SetGlobalFloat(int nameID, float value)
		{
			s_globals[nameID] = value;
		}

		public static void SetGlobalColor(int nameID, Color value)
		{
			s_globals[nameID] = value;
		}

		public static void SetGlobalVector(int nameID, Vector4 value)
		{
			s_globals[nameID] = value;
		}

		public static void SetGlobalMatrix(int nameID, Matrix4x4 value)
		{
			s_globals[nameID] = value;
		}

		public static void SetGlobalTexture(int nameID, Texture value)
		{
			s_globals[nameID] = value;
		}

		public static void WarmupAllShaders()
		{
		}
	}
}
