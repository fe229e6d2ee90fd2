// Stand-in for the Unity engine's Material: keeps its shader, properties by name or id, keywords,
// tags and render queue; it draws nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<int, object> m_properties = new Dictionary<int, object>();
		readonly HashSet<string> m_keywords = new HashSet<string>();
		readonly Dictionary<string, string> m_tags = new Dictionary<string, string>();
		int m_renderQueue = -1;

		// A blank placeholder, as an asset of missing art is loaded.
		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_renderQueue = source.m_renderQueue;
			m_properties = new Dictionary<int, object>(source.m_properties);
			m_keywords = new HashSet<string>(source.m_keywords);
			m_tags = new Dictionary<string, string>(source.m_tags);
		}

		public Shader shader { get; set; }

		// -1 (never set) follows the shader's queue.
		public int renderQueue
		{
			get { return m_renderQueue >= 0 || shader == null ? m_renderQueue : shader.renderQueue; }
			set { m_renderQueue = value; }
		}

		public string[] shaderKeywords
		{
			get { return m_keywords.ToArray(); }
			set
			{
				m_keywords.Clear();
				m_keywords.UnionWith(value);
			}
		}

		public void EnableKeyword(string keyword)
		{
			m_keywords.Add(keyword);
		}

		public void DisableKeyword(string keyword)
		{
			m_keywords.Remove(keyword);
		}

		public bool IsKeywordEnabled(string keyword)
		{
			return m_keywords.Contains(keyword);
		}

		public string GetTag(string tag, bool searchFallbacks, string defaultValue = "")
		{
			// Only tags set through SetOverrideTag are found, and searchFallbacks is ignored,
			// whereas Unity also reads the shader's own tags.
			return m_tags.TryGetValue(tag, out string value) ? value : defaultValue;
		}

		public void SetOverrideTag(string tag, string value)
		{
			m_tags[tag] = value;
		}

		/// <summary>
		/// This always returns true, whereas Unity returns false when the pass should not be
		/// rendered.
		/// </summary>
		public bool SetPass(int pass)
		{
			return true;
		}

		// With no shader source, a material has the properties that were set on it.
		public bool HasProperty(int nameID)
		{
			return m_properties.ContainsKey(nameID);
		}

		public bool HasProperty(string name)
		{
			return HasProperty(Shader.PropertyToID(name));
		}

		T Get<T>(int nameID)
		{
			return m_properties.TryGetValue(nameID, out object value) && value is T typed ? typed : default(T);
		}

		public float GetFloat(int nameID)
		{
			return Get<float>(nameID);
		}

		public int GetInt(int nameID)
		{
			return (int)GetFloat(nameID);
		}

		public int GetInt(string name)
		{
			return GetInt(Shader.PropertyToID(name));
		}

		public Color GetColor(int nameID)
		{
			return Get<Color>(nameID);
		}

		public Texture GetTexture(int nameID)
		{
			return Get<Texture>(nameID);
		}

		public void SetFloat(int nameID, float value)
		{
			m_properties[nameID] = value;
		}

		public void SetFloat(string name, float value)
		{
			SetFloat(Shader.PropertyToID(name), value);
		}

		public void SetInt(int nameID, int value)
		{
			SetFloat(nameID, value);
		}

		public void SetInt(string name, int value)
		{
			SetFloat(name, value);
		}

		public void SetColor(int nameID, Color value)
		{
			m_properties[nameID] = value;
		}

		public void SetColor(string name, Color value)
		{
			SetColor(Shader.PropertyToID(name), value);
		}

		public void SetVector(int nameID, Vector4 value)
		{
			m_properties[nameID] = value;
		}

		public void SetVector(string name, Vector4 value)
		{
			SetVector(Shader.PropertyToID(name), value);
		}

		public void SetMatrix(string name, Matrix4x4 value)
		{
			m_properties[Shader.PropertyToID(name)] = value;
		}

		public void SetTexture(int nameID, Texture value)
		{
			m_properties[nameID] = value;
		}

		public void SetTexture(string name, Texture value)
		{
			SetTexture(Shader.PropertyToID(name), value);
		}
	}
}
