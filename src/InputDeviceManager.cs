/*
 * Turns the engine's gamepad and keyboard state into per-frame button, d-pad and stick flags for
 * the rest of the game. Read is the only place that samples input. Update and every public getter
 * call it, and its frame-count guard makes them all share one sample per frame. Each button's
 * level is the pad input ORed with the keyboard key bound to it in m_keyboardSettings, and a press
 * is found by comparing that level with the one kept from the previous Read. Awake installs the
 * default bindings, and vibration goes through a VibrationController added on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	//=============================================================
	// 入力デバイスマネージャークラス
	//=============================================================
	/// <summary>
	/// Reads the pad through the engine's Input once a frame, on first use. isInputX is true in
	/// the frame a button goes down, isRepeatX while it is held; the UI does its own repeat timing.
	/// A keyboard key bound by SetKeyboardSetting acts as the pad input it is bound to.
	/// </summary>
	[DisallowMultipleComponent]
	public class InputDeviceManager : SingletonMonoBehaviour<InputDeviceManager>
	{
		/// <summary>
		/// Keys of m_keyboardSettings. Invalid (-1) is what BUTTON_KEY_MAPS holds for L3 and R3,
		/// and the defaults never bind it, so those two buttons get pad input only. Read looks up
		/// the pad entries through BUTTON_KEY_MAPS, and ReadAxis looks up the four horizontal stick
		/// entries.
		/// </summary>
		public enum KeyMap
		{
			Invalid = -1,
			Circle, Cross, Square, Triangle, L1, R1, L2, R2, Start,
			DpadUp, DpadDown, DpadLeft, DpadRight,
			LeftStickLeft, LeftStickRight, RightStickLeft, RightStickRight,
			KeyA, KeyB, KeyC, KeyD, KeyE, KeyF, KeyG, KeyH, KeyI, KeyJ, KeyK, KeyL, KeyM,
			KeyN, KeyO, KeyP, KeyQ, KeyR, KeyS, KeyT, KeyU, KeyV, KeyW, KeyX, KeyY, KeyZ,
			Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9, KeySpace, KeyEnter,
		}

		/// <summary>
		/// InputX: the stick is tilted that way. NowInputX: it was tilted that way this frame.
		/// </summary>
		public enum Joystick
		{
			/// <summary>
			/// CheckLeftStick and CheckRightStick use the first four values directly as indexes
			/// into the tilted arrays and subtract NowInputUp from the last four. Both groups must
			/// therefore keep the up, down, left, right order that ReadStick fills.
			/// </summary>
			InputUp, InputDown, InputLeft, InputRight,
			NowInputUp, NowInputDown, NowInputLeft, NowInputRight,
		}

		/// <summary>
		/// Indexes into m_held, m_down, BUTTON_NAMES and BUTTON_KEY_MAPS, so those tables must
		/// follow this order entry for entry. Max is the count and sizes both flag arrays.
		/// </summary>
		private enum Button { Circle, Cross, Square, Triangle, L1, R1, L2, R2, L3, R3, Start, DpadUp, DpadDown, DpadLeft, DpadRight, Max }

		/// <summary>
		/// Covers only Circle through Start (indexes 0 to 10). The four d-pad buttons after them
		/// are taken from the d-pad axes in Read and never index this array, so a new button placed
		/// before DpadUp needs a name here.
		/// </summary>
		private static readonly string[] BUTTON_NAMES = { InputName.Circle, InputName.Cross, InputName.Square, InputName.Triangle, InputName.L1, InputName.R1, InputName.L2, InputName.R2, InputName.L3, InputName.R3, InputName.Start };

		// 各ボタンに割り当てられるキーボードの入力
		private static readonly KeyMap[] BUTTON_KEY_MAPS = { KeyMap.Circle, KeyMap.Cross, KeyMap.Square, KeyMap.Triangle, KeyMap.L1, KeyMap.R1, KeyMap.L2, KeyMap.R2, KeyMap.Invalid, KeyMap.Invalid, KeyMap.Start, KeyMap.DpadUp, KeyMap.DpadDown, KeyMap.DpadLeft, KeyMap.DpadRight };

		// スティックを倒したとみなす量
		private const float STICK_THRESHOLD = 0.5f;

		/// <summary>
		/// Filled once for GetDownKeyCode. Enum.GetValues returns the values sorted by numeric
		/// value, so that scan reports the lowest-numbered key when several go down in the same
		/// frame.
		/// </summary>
		private static readonly KeyCode[] ALL_KEY_CODES = (KeyCode[])Enum.GetValues(typeof(KeyCode));

		/// <summary>
		/// One key per KeyMap: binding a KeyMap again replaces its key. Nothing stops the same
		/// KeyCode from being bound to several KeyMaps, and one press then drives them together.
		/// </summary>
		private Dictionary<KeyMap, KeyCode> m_keyboardSettings = new Dictionary<KeyMap, KeyCode>();
		/// <summary>
		/// Levels from the latest Read. Each Read also uses these as last frame's levels to compute
		/// m_down, so only Read may write them.
		/// </summary>
		private bool[] m_held = new bool[(int)Button.Max];
		private bool[] m_down = new bool[(int)Button.Max];
		/// <summary>
		/// Four flags each, in ReadStick's up, down, left, right order. The Now arrays are true
		/// only in the frame a direction first crosses STICK_THRESHOLD.
		/// </summary>
		private bool[] m_leftStick = new bool[4];
		private bool[] m_leftStickNow = new bool[4];
		private bool[] m_rightStick = new bool[4];
		private bool[] m_rightStickNow = new bool[4];
		private float m_leftHorizontal;
		private float m_leftVertical;
		private float m_rightHorizontal;
		private float m_rightVertical;
		private float m_dpadHorizontal;
		private float m_dpadVertical;
		/// <summary>
		/// Time.frameCount never goes below 0, so -1 makes the first Read run in whatever frame it
		/// happens.
		/// </summary>
		private int m_readFrame = -1;
		private VibrationController m_vibrationCtrl;

		/// <summary>
		/// Each getter runs Read first, so a caller whose script updates before this component
		/// still sees the current frame.
		/// </summary>
		public bool isInputCircle { get { return IsDown(Button.Circle); } }
		public bool isInputCross { get { return IsDown(Button.Cross); } }
		public bool isInputSquare { get { return IsDown(Button.Square); } }
		public bool isInputTriangle { get { return IsDown(Button.Triangle); } }
		public bool isInputL1 { get { return IsDown(Button.L1); } }
		public bool isInputR1 { get { return IsDown(Button.R1); } }
		public bool isInputL2 { get { return IsDown(Button.L2); } }
		public bool isInputR2 { get { return IsDown(Button.R2); } }
		public bool isInputL3 { get { return IsDown(Button.L3); } }
		public bool isInputR3 { get { return IsDown(Button.R3); } }
		public bool isInputStart { get { return IsDown(Button.Start); } }
		public bool isInputDpadUp { get { return IsDown(Button.DpadUp); } }
		public bool isInputDpadDown { get { return IsDown(Button.DpadDown); } }
		public bool isInputDpadLeft { get { return IsDown(Button.DpadLeft); } }
		public bool isInputDpadRight { get { return IsDown(Button.DpadRight); } }

		/// <summary>
		/// True in every frame the button is held, the first one included, so in a press frame both
		/// isInputX and isRepeatX are true.
		/// </summary>
		public bool isRepeatCircle { get { return IsHeld(Button.Circle); } }
		public bool isRepeatCross { get { return IsHeld(Button.Cross); } }
		public bool isRepeatSquare { get { return IsHeld(Button.Square); } }
		public bool isRepeatTriangle { get { return IsHeld(Button.Triangle); } }
		public bool isRepeatL1 { get { return IsHeld(Button.L1); } }
		public bool isRepeatR1 { get { return IsHeld(Button.R1); } }
		public bool isRepeatL2 { get { return IsHeld(Button.L2); } }
		public bool isRepeatR2 { get { return IsHeld(Button.R2); } }
		public bool isRepeatL3 { get { return IsHeld(Button.L3); } }
		public bool isRepeatR3 { get { return IsHeld(Button.R3); } }
		public bool isRepeatStart { get { return IsHeld(Button.Start); } }
		public bool isRepeatDpadUp { get { return IsHeld(Button.DpadUp); } }
		public bool isRepeatDpadDown { get { return IsHeld(Button.DpadDown); } }
		public bool isRepeatDpadLeft { get { return IsHeld(Button.DpadLeft); } }
		public bool isRepeatDpadRight { get { return IsHeld(Button.DpadRight); } }

		/// <summary>
		/// GetAxis values, so they follow the Input Manager's smoothing. The horizontal ones become
		/// exactly -1 or 1 while a bound stick key is held, as ReadAxis decides.
		/// </summary>
		public float inputLeftHorizontal { get { Read(); return m_leftHorizontal; } }
		public float inputLeftVertical { get { Read(); return m_leftVertical; } }
		public float inputRightHorizontal { get { Read(); return m_rightHorizontal; } }
		public float inputRightVertical { get { Read(); return m_rightVertical; } }
		/// <summary>
		/// The d-pad axes: right and down are positive.
		/// </summary>
		public float inputDPadHorizontal { get { Read(); return m_dpadHorizontal; } }
		public float inputDPadVertical { get { Read(); return m_dpadVertical; } }

		protected override void Awake()
		{
			base.Awake();
			// Binds the default keys before any Read, so the first sample already sees them.
			ResetKeyboardSettings();
		}

		/// <summary>
		/// Reads every frame, so a press is told from a hold even in frames nobody asks.
		/// </summary>
		private void Update()
		{
			Read();
		}

		public bool CheckLeftStick(Joystick joystick)
		{
			Read();
			// Example: NowInputLeft is 6 and NowInputUp is 4, so the result comes from
			// m_leftStickNow[2], the left slot.
			return (joystick < Joystick.NowInputUp) ? m_leftStick[(int)joystick] : m_leftStickNow[joystick - Joystick.NowInputUp];
		}

		public bool CheckRightStick(Joystick joystick)
		{
			Read();
			return (joystick < Joystick.NowInputUp) ? m_rightStick[(int)joystick] : m_rightStickNow[joystick - Joystick.NowInputUp];
		}

		public bool IsKeyCode(KeyCode keyCode)
		{
			// These two query Unity directly, with no bindings and no frame cache.
			return Input.GetKey(keyCode);
		}

		public bool IsDownKeyCode(KeyCode keyCode)
		{
			return Input.GetKeyDown(keyCode);
		}

		/// <summary>
		/// 押されているパッドのボタン(なければ None)
		/// </summary>
		public KeyCode GetKeyCode()
		{
			// Only the generic JoystickButton0 to JoystickButton19 codes are tried, lowest first,
			// and the first held one is returned.
			for (KeyCode keyCode = KeyCode.JoystickButton0; keyCode <= KeyCode.JoystickButton19; keyCode++)
			{
				if (Input.GetKey(keyCode))
				{
					return keyCode;
				}
			}
			return KeyCode.None;
		}

		/// <summary>
		/// このフレームに押されたキー(なければ None)
		/// </summary>
		public KeyCode GetDownKeyCode()
		{
			for (int i = 0; i < ALL_KEY_CODES.Length; i++)
			{
				// None is skipped so that a returned None can only mean no key went down.
				if (ALL_KEY_CODES[i] != KeyCode.None && Input.GetKeyDown(ALL_KEY_CODES[i]))
				{
					return ALL_KEY_CODES[i];
				}
			}
			return KeyCode.None;
		}

		/// <summary>
		/// キーボードのキーをパッドの入力に割り当てる
		/// </summary>
		public void SetKeyboardSetting(KeyMap keyMap, KeyCode keyCode)
		{
			// Adds the binding, or replaces the one this KeyMap already had.
			m_keyboardSettings[keyMap] = keyCode;
		}

		public KeyCode GetKeyboardSetting(KeyMap keyMap)
		{
			KeyCode keyCode;
			return m_keyboardSettings.TryGetValue(keyMap, out keyCode) ? keyCode : KeyCode.None;
		}

		/// <summary>
		/// The default keys, as the key config's defaults bind them: WASD the d-pad, Space ○, K ×,
		/// J △, H □, I R1, U L1, O R2, Y L2, 1 start, M and N the right stick.
		/// </summary>
		public void ResetKeyboardSettings()
		{
			// Clears first, so keys bound earlier for other entries are dropped. Afterwards the
			// left stick directions and the letter and digit entries have no binding.
			m_keyboardSettings.Clear();
			SetKeyboardSetting(KeyMap.DpadUp, KeyCode.W);
			SetKeyboardSetting(KeyMap.DpadDown, KeyCode.S);
			SetKeyboardSetting(KeyMap.DpadRight, KeyCode.D);
			SetKeyboardSetting(KeyMap.DpadLeft, KeyCode.A);
			SetKeyboardSetting(KeyMap.Circle, KeyCode.Space);
			SetKeyboardSetting(KeyMap.Cross, KeyCode.K);
			SetKeyboardSetting(KeyMap.Triangle, KeyCode.J);
			SetKeyboardSetting(KeyMap.Square, KeyCode.H);
			SetKeyboardSetting(KeyMap.R1, KeyCode.I);
			SetKeyboardSetting(KeyMap.L1, KeyCode.U);
			SetKeyboardSetting(KeyMap.R2, KeyCode.O);
			SetKeyboardSetting(KeyMap.L2, KeyCode.Y);
			SetKeyboardSetting(KeyMap.Start, KeyCode.Alpha1);
			SetKeyboardSetting(KeyMap.RightStickRight, KeyCode.M);
			SetKeyboardSetting(KeyMap.RightStickLeft, KeyCode.N);
		}

		public void SetVibrationEnable(bool enable)
		{
			if (m_vibrationCtrl == null)
			{
				// The controller is made on the first call and reused after that.
				m_vibrationCtrl = gameObject.AddComponentIfNoExists<VibrationController>();
			}
			m_vibrationCtrl.enableVibration = enable;
		}

		private bool IsDown(Button button)
		{
			Read();
			return m_down[(int)button];
		}

		private bool IsHeld(Button button)
		{
			Read();
			return m_held[(int)button];
		}

		private bool IsBoundKey(KeyMap keyMap)
		{
			KeyCode keyCode;
			// False when the KeyMap has no binding or its key is not held. Read ORs this into the
			// pad level.
			return m_keyboardSettings.TryGetValue(keyMap, out keyCode) && Input.GetKey(keyCode);
		}

		/// <summary>
		/// このフレームの入力を読む(フレームで一度だけ)
		/// </summary>
		private void Read()
		{
			// A second Read in the same frame must return here. Running again would see m_held
			// already true for a button pressed this frame and clear its m_down, and the stick Now
			// flags likewise.
			if (m_readFrame == Time.frameCount)
			{
				return;
			}
			m_readFrame = Time.frameCount;

			// Raw values with no smoothing, so the d-pad flags flip the moment the axis crosses
			// 0.5. A negative vertical value counts as up here, the reverse of the sticks in
			// ReadStick.
			m_dpadHorizontal = Input.GetAxisRaw(InputName.DPadHorizontal);
			m_dpadVertical = Input.GetAxisRaw(InputName.DPadVertical);
			for (int i = 0; i < (int)Button.Max; i++)
			{
				bool held;
				switch ((Button)i)
				{
					case Button.DpadUp: held = m_dpadVertical <= -STICK_THRESHOLD; break;
					case Button.DpadDown: held = m_dpadVertical >= STICK_THRESHOLD; break;
					case Button.DpadLeft: held = m_dpadHorizontal <= -STICK_THRESHOLD; break;
					case Button.DpadRight: held = m_dpadHorizontal >= STICK_THRESHOLD; break;
					default: held = Input.GetButton(BUTTON_NAMES[i]); break;
				}
				// A bound key counts as the button even when the pad is idle. For L3 and R3 the
				// lookup uses Invalid.
				held |= IsBoundKey(BUTTON_KEY_MAPS[i]);
				// Example: a button up in frame 9 and held in frames 10 and 11 gives m_down true
				// in 10 and false in 11, while m_held is true in both.
				m_down[i] = held && !m_held[i];
				m_held[i] = held;
			}

			m_leftHorizontal = ReadAxis(InputName.LeftHorizontal, KeyMap.LeftStickLeft, KeyMap.LeftStickRight);
			// The vertical axes have no keyboard override.
			m_leftVertical = Input.GetAxis(InputName.LeftVertical);
			m_rightHorizontal = ReadAxis(InputName.RightHorizontal, KeyMap.RightStickLeft, KeyMap.RightStickRight);
			m_rightVertical = Input.GetAxis(InputName.RightVertical);
			ReadStick(m_leftHorizontal, m_leftVertical, m_leftStick, m_leftStickNow);
			ReadStick(m_rightHorizontal, m_rightVertical, m_rightStick, m_rightStickNow);
		}

		private float ReadAxis(string axisName, KeyMap negativeKey, KeyMap positiveKey)
		{
			// The negative key is checked first, so with both keys of a pair held the axis is -1.
			if (IsBoundKey(negativeKey))
			{
				return -1f;
			}
			return IsBoundKey(positiveKey) ? 1f : Input.GetAxis(axisName);
		}

		/// <summary>
		/// Up is a positive vertical axis. The order is that of Joystick: up, down, left, right.
		/// </summary>
		private static void ReadStick(float horizontal, float vertical, bool[] tilted, bool[] tiltedNow)
		{
			// Both ends are inclusive: a horizontal of 0.5 counts as right, 0.49 does not.
			bool[] now = { vertical >= STICK_THRESHOLD, vertical <= -STICK_THRESHOLD, horizontal <= -STICK_THRESHOLD, horizontal >= STICK_THRESHOLD };
			for (int i = 0; i < now.Length; i++)
			{
				// Same edge rule as the buttons: true only when the direction was off in the
				// previous Read.
				tiltedNow[i] = now[i] && !tilted[i];
				tilted[i] = now[i];
			}
		}
	}
}
