// Stand-in for the Unity engine's Scene: a loaded scene, known by its name; SceneManager loads its
// content.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal static readonly Scene s_dontDestroyOnLoad = new Scene(-1, "DontDestroyOnLoad");
		readonly int m_handle;

		internal Scene(int handle, string name)
		{
			m_handle = handle;
			this.name = name;
		}

		public string name { get; }

		public string path
		{
			get { return ""; }
		}

		public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }

		public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }

		public override bool Equals(object other) { return other is Scene scene && scene == this; }

		public override int GetHashCode() { return m_handle; }
	}
}
