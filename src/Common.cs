/*
 * Shared constants and small static helpers for the game: inclusive and weighted random picks,
 * angle and index wrapping, move time and speed, comma-list splitting, navigation area masks,
 * prefab creation and clamping on the XZ plane. The nav-mesh helpers turn an area name into a bit
 * by its place in NavMeshAreaName.names, so bit i stands for the i-th name, and they turn a mask
 * back into a name the same way. Most helpers are pure functions; GetPartyMemberAverageLevel reads
 * the save data singleton and CreateGameObject instantiates into the scene.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ゲーム共通の定数と処理
	/// </summary>
	public static class Common
	{
		/// <summary>
		/// Readonly struct fields hand out copies, so callers can't alter these shared values
		/// through them.
		/// </summary>
		public static readonly Vector2 VECTOR2_ZERO = new Vector2(0f, 0f);
		public static readonly Vector2 VECTOR2_ONE = new Vector2(1f, 1f);
		public static readonly Vector2 VECTOR2_HALF = new Vector2(0.5f, 0.5f);
		public static readonly Vector3 VECTOR3_ZERO = new Vector3(0f, 0f, 0f);
		public static readonly Vector3 VECTOR3_ONE = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Game seconds of each WTimeZone in order, 10 a clock hour: 8 hours of noon, 2 of each
		/// evening, 8 of night and 2 of each early morning make the 240 seconds of a day.
		/// </summary>
		public static readonly float[] GAMETIME_SECOND = { 80f, 20f, 20f, 80f, 20f, 20f };

		// 世界地図の左上と右下
		public static readonly Vector3 MAPW_LT_POSITION = new Vector3(-1024f, 0f, 1024f);
		public static readonly Vector3 MAPW_RB_POSITION = new Vector3(1024f, 0f, -1024f);
		public static readonly Vector3 MAPW2_LT_POSITION = new Vector3(-512f, 0f, 512f);
		public static readonly Vector3 MAPW2_RB_POSITION = new Vector3(512f, 0f, -512f);

		// 滑る床の画面色
		public static readonly Color SCREEN_COLOR_SLIP = new Color(0.5f, 0.5f, 0.5f, 1f);

		/// <summary>
		/// -1 has every bit set, so it admits every area in a mask test.
		/// </summary>
		public const int NAVMESH_AGENT_ALL_AREAS = -1;
		public const string NAVMESH_SAMPLE_AREA_FALL_NAME = NavMeshAreaName.Fall;
		/// <summary>
		/// Area masks from Hard (area 8) up are the ground kinds that MstGroundData describes.
		/// </summary>
		public const int GIMMICK_MASK = 1 << 8;

		public static readonly string[] m_playerCharacterIdArray = { "CP_0001", "CP_0002", "CP_0003", "CP_0004", "CP_0005", "CP_0006", "CP_0007", "CP_0008", "CP_0009" };
		// 配置シーン名に付けて加算読み込みするシーン
		public static readonly string[] m_additiveSceneFixedArray = { "_A_Debug" };
		// 加算読み込みしないシーン
		public static readonly string[] m_additiveSceneMasterIgnoreArray = { "_Debug" };

		/// <summary>
		/// 範囲の衝突判定(タイプ別)
		/// </summary>
		public struct RangeCollision
		{
			/// <summary>
			/// A RangeCollision left at its default, as GetRangeCollision returns for a missing id,
			/// has the enum's zero value and zero position, size and rotY.
			/// </summary>
			public ExcelDefine.CollisionType type;
			public Vector3 position;
			public Vector3 size;
			public float rotY;
		}

		/// <summary>
		/// min から max まで(max を含む)の乱数
		/// </summary>
		public static int RandomRange(int min, int max)
		{
			// Unity's int Range leaves max out, hence the +1: RandomRange(1, 3) gives 1, 2 or 3.
			return UnityEngine.Random.Range(min, max + 1);
		}

		public static float RandomRange(float min, float max)
		{
			return UnityEngine.Random.Range(min, max);
		}

		/// <summary>
		/// 重みに応じて添字を選ぶ
		/// </summary>
		public static int RandomChoose(float[] weights)
		{
			// Takes a point in 0..total, then walks the weights, subtracting each one until the
			// point falls inside a slot. With {1, 3} the total is 4; a point of 2.5 is not below
			// 1, drops to 1.5, which is below 3, so index 1 is chosen. A point at total, or one
			// that float rounding leaves past every slot, ends at the last index. An empty array
			// gives -1.
			float total = 0f;
			for (int i = 0; i < weights.Length; i++)
			{
				total += weights[i];
			}
			float point = UnityEngine.Random.value * total;
			for (int i = 0; i < weights.Length; i++)
			{
				if (point < weights[i])
				{
					return i;
				}
				point -= weights[i];
			}
			return weights.Length - 1;
		}

		public static float Clamp(float value, float min, float max)
		{
			return Mathf.Clamp(value, min, max);
		}

		/// <summary>
		/// value を 0 から max まで(max を含む)に巡回させる
		/// </summary>
		public static int RepeatInt(int value, int max)
		{
			int length = max + 1;
			// With max 3 the length is 4, so 9 gives 1 and -1 gives 3; adding length before the
			// second % brings negatives back into range.
			return ((value % length) + length) % length;
		}

		/// <summary>
		/// 角度を -180 から 180 にする
		/// </summary>
		public static float Get180Angle(float angle)
		{
			angle = Get360Angle(angle);
			// 190 becomes -170, while exactly 180 stays 180.
			return (angle > 180f) ? angle - 360f : angle;
		}

		/// <summary>
		/// 角度を 0 から 360 未満にする
		/// </summary>
		public static float Get360Angle(float angle)
		{
			angle %= 360f;
			// C# % keeps the dividend's sign, so -90 stays -90 and is then lifted to 270.
			return (angle < 0f) ? angle + 360f : angle;
		}

		public static float GetMoveTime(float distance, float speed)
		{
			// A speed of zero or less gives 0 instead of dividing; GetMoveSpeed does the same for
			// time.
			return (speed > 0f) ? distance / speed : 0f;
		}

		public static float GetLinearMoveTime(ref Vector3 from, ref Vector3 to, float speed)
		{
			return GetMoveTime(Vector3.Distance(from, to), speed);
		}

		public static float GetMoveSpeed(float distance, float time)
		{
			return (time > 0f) ? distance / time : 0f;
		}

		public static float ToRoundDownFloat(float value)
		{
			return Mathf.Floor(value);
		}

		public static double ToRoundDownDouble(float value)
		{
			return Math.Floor((double)value);
		}

		/// <summary>
		/// カンマ(と空白)区切りの文字列を配列にする。空なら要素なし。
		/// </summary>
		public static string[] DelimiterToArray(string text)
		{
			if (text.IsNullOrEmpty())
			{
				// A fresh empty array, not null, so callers can loop over the result without a
				// check.
				return new string[0];
			}
			// Runs of characters other than commas and whitespace become items, so empty fields
			// vanish: "a, ,b" gives {"a", "b"}.
			MatchCollection matches = Regex.Matches(text, @"[^,\s]+");
			string[] result = new string[matches.Count];
			for (int i = 0; i < matches.Count; i++)
			{
				result[i] = matches[i].Value;
			}
			return result;
		}

		public static string GetStringFromUtf16Code(int code)
		{
			// The cast keeps only the low 16 bits of code.
			return ((char)code).ToString();
		}

		public static bool IsLoopAnimationName(string name)
		{
			return !name.IsNullOrEmpty() && name.Contains("Loop");
		}

		public static int GetNavMeshAreaMask(string name)
		{
			int index = Array.IndexOf(NavMeshAreaName.names, name);
			// Bit index stands for the name at that index; a name not in the list gives 0.
			return (index >= 0) ? 1 << index : 0;
		}

		public static int GetNavMeshAreaMask(ref string name)
		{
			return GetNavMeshAreaMask(name);
		}

		public static int GetNavMeshAreaMask(string[] names)
		{
			int mask = 0;
			for (int i = 0; i < names.Length; i++)
			{
				mask |= GetNavMeshAreaMask(names[i]);
			}
			return mask;
		}

		/// <summary>
		/// マスクの一番下の立っているエリアの名前
		/// </summary>
		public static string GetNavMeshAreaName(int mask)
		{
			for (int i = 0; i < NavMeshAreaName.names.Length; i++)
			{
				// Scans from bit 0, so mask -1 gives the first name; 0, or bits beyond the list,
				// give an empty string.
				if ((mask & (1 << i)) != 0)
				{
					return NavMeshAreaName.names[i];
				}
			}
			return string.Empty;
		}

		public static int GetGroundCheckMask()
		{
			return NAVMESH_AGENT_ALL_AREAS;
		}

		/// <summary>
		/// パーティーメンバーの平均レベル(切り捨て)
		/// </summary>
		public static int GetPartyMemberAverageLevel()
		{
			int total = 0;
			int count = 0;
			List<PlayerParameter> list = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].isPartyIn)
				{
					total += list[i].level;
					count++;
				}
			}
			// Integer division truncates: levels 10, 11 and 13 give 34 / 3 = 11. With no party
			// member the result is 0.
			return (count > 0) ? total / count : 0;
		}

		/// <summary>
		/// プレハブを生成して parent の子にする。reset の付いたものは生成後に初期値にする。
		/// </summary>
		public static GameObject CreateGameObject(GameObject prefab, Transform parent = null, bool resetPosition = true, bool resetRotation = true, bool resetScale = true, bool worldPositionStays = true)
		{
			GameObject obj = UnityEngine.Object.Instantiate(prefab);
			Transform transform = obj.transform;
			if (parent != null)
			{
				transform.SetParent(parent, worldPositionStays);
			}
			// The resets run after parenting, so they set values relative to the new parent and
			// replace whatever worldPositionStays kept.
			if (resetPosition)
			{
				transform.localPosition = VECTOR3_ZERO;
			}
			if (resetRotation)
			{
				transform.localRotation = Quaternion.identity;
			}
			if (resetScale)
			{
				transform.localScale = VECTOR3_ONE;
			}
			return obj;
		}

		/// <summary>
		/// 角度 eulerAngles で回したローカルのずれを加えた位置
		/// </summary>
		public static Vector3 AddLocalPositionOffset(this Vector3 position, Vector3 eulerAngles, float x, float y, float z)
		{
			// An offset of (0, 0, 1) under angles (0, 90, 0) adds (1, 0, 0).
			return position + Quaternion.Euler(eulerAngles) * new Vector3(x, y, z);
		}

		/// <summary>
		/// XZ 平面で center から radius の内側に収める
		/// </summary>
		public static void ClampPosRangeXZ(ref Vector3 position, Vector3 center, float radius)
		{
			Vector2 offset = new Vector2(position.x - center.x, position.z - center.z);
			if (offset.magnitude > radius)
			{
				// Y is left alone: with center at the origin, radius 5 and position (6, 2, 8), the
				// offset of length 10 is scaled to (3, 4), giving (3, 2, 4).
				offset = offset.normalized * radius;
				position.x = center.x + offset.x;
				position.z = center.z + offset.y;
			}
		}

		public static bool IsMobilePlatform()
		{
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}
}
