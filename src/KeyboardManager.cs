/*
 * Exposes a text-entry keyboard through a singleton component that forwards every call to a
 * KeyboardInterface instance it owns.
 */
namespace Garveto
{
	//=============================================================
	// キーボードマネージャークラス
	//=============================================================
	[UnityEngine.DisallowMultipleComponent]
	public class KeyboardManager : SingletonMonoBehaviour<KeyboardManager>
	{
		// Public Method :

		//-------------------------------------------------
		// 初期化
		public void Initialize()
		{
			m_keyboardInterface.Initialize();
		}

		public void Update()
		{
			// Unity calls a component's Update once per frame, and this passes the tick on so the
			// keyboard can advance its state.
			m_keyboardInterface.Update();
		}

		//-------------------------------------------------
		// 開いているかどうか
		public bool IsOpen()
		{
			return m_keyboardInterface.isOpen;
		}

		//-------------------------------------------------
		// 開く.
		public bool Open(string titleText, string initialText, uint maxTextLength, KeyboardInterface.OnClose onClose, KeyboardInterface.KeyboradType type = KeyboardInterface.KeyboradType.UserName)
		{
			// The result and the onClose callback come straight from KeyboardInterface, and the
			// type defaults to UserName.
			return m_keyboardInterface.Open(titleText, initialText, maxTextLength, onClose, type);
		}

		//-------------------------------------------------
		// 中断したかどうか.
		public bool isCanceled { get { return m_keyboardInterface.isCanceled; } }
		/// <summary>
		/// Like isCanceled, this reads the current state of the wrapped interface.
		/// </summary>
		public bool isInputVulgarWord { get { return m_keyboardInterface.isInputVulgarWord; } }

		//-------------------------------------------------
		private KeyboardInterface m_keyboardInterface = new KeyboardInterface();
	}
}
