/*
 * Extends Unity's Transform with a depth-first name search, XZ-plane distance and direction
 * helpers that defer to Vector3 extensions of the same names, and a front-cone check. It also adds
 * sweep tests that stand a capsule or box body on the transform and cast spheres for it, plus
 * read-modify-write setters for a single axis of position, rotation and scale. The overlap casts
 * of every sweep test share one static 32-entry buffer, so its contents are only good until the
 * next test.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Transform の拡張
	/// </summary>
	public static class TransformExtension
	{
		/// <summary>
		/// 子孫から名前で探す(深さ優先、なければ null)
		/// </summary>
		public static Transform FindInChildren(this Transform self, string name)
		{
			// Each child is compared before the search descends into it, so an earlier subtree
			// wins over a later direct child. For example, with children A (holding a grandchild
			// X) and X, the grandchild under A is returned. self itself is never compared.
			for (int i = 0; i < self.childCount; i++)
			{
				Transform child = self.GetChild(i);
				if (child.name == name)
				{
					return child;
				}
				child = child.FindInChildren(name);
				if (child != null)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// With isLocal, each transform's localPosition is relative to its own parent, so the
		/// result only means a real distance when both share a parent.
		/// </summary>
		public static float DistanceXZ(this Transform self, Transform other, bool isLocal = false)
		{
			return isLocal ? self.localPosition.DistanceXZ(other.localPosition) : self.position.DistanceXZ(other.position);
		}

		public static Vector3 GetDirectionXZ(this Transform self, Transform other, bool isLocal = false)
		{
			return isLocal ? self.localPosition.GetDirectionXZ(other.localPosition) : self.position.GetDirectionXZ(other.position);
		}

		/// <summary>
		/// Whether position lies within halfAngle degrees of the forward direction on the XZ plane.
		/// </summary>
		public static bool FrontCheck(this Transform self, ref Vector3 position, float halfAngle)
		{
			Vector3 forward = self.forward;
			// Flattening forward keeps pitch out of the test. If self looks straight up or down,
			// forward becomes zero, Vector3.Angle then returns 0, and every position passes.
			forward.y = 0f;
			// Vector3.Angle gives 0 to 180 degrees, so a halfAngle of 45 accepts a 90-degree cone,
			// and 180 or more accepts everything.
			return Vector3.Angle(forward, self.position.GetDirectionXZ(position)) <= halfAngle;
		}

		/// <summary>
		/// Sweeps a capsule standing on the transform (its centre centerY above it) along direction
		/// for distance, its radius less skin. Hits go into hitResults and what already overlaps
		/// into overlapResults; true when something other than this object or ignoreObject is met.
		/// </summary>
		public static bool HitCheckCapsule(this Transform self, RaycastHit[] hitResults, Collider[] overlapResults, float centerY, float height, float radius, float skin, ref Vector3 direction, float distance, int layerMask, GameObject ignoreObject = null)
		{
			Vector3 center = self.position + self.up * centerY;
			// This is the offset from the centre to each end sphere. For example, height 2 and
			// radius 0.5 put the spheres 0.5 above and below the centre, and a height under twice
			// the radius puts both at the centre.
			Vector3 half = self.up * Mathf.Max(0f, height * 0.5f - radius);
			// The || stops after the upper sphere if it hits, so the lower sphere is then never
			// cast, and both result arrays hold only the upper sphere's results. The sweep radius
			// is the body radius less skin.
			return HitCheckSphere(self, hitResults, overlapResults, center + half, radius - skin, direction, distance, layerMask, ignoreObject)
				|| HitCheckSphere(self, hitResults, overlapResults, center - half, radius - skin, direction, distance, layerMask, ignoreObject);
		}

		/// <summary>
		/// As HitCheckCapsule for a box; the box is swept as the sphere that holds it.
		/// </summary>
		public static bool HitCheckBox(this Transform self, RaycastHit[] hitResults, Collider[] overlapResults, float centerY, ref Vector3 halfSize, Vector3 eulerAngles, ref Vector3 direction, float distance, int layerMask)
		{
			// Only the centre offset is rotated, by eulerAngles rather than by self.rotation. The
			// sweep sphere's radius is the half-diagonal, e.g. halfSize (1,1,1) gives about 1.732,
			// so it reaches past the box's faces, and no skin or ignoreObject applies.
			Vector3 center = self.position + Quaternion.Euler(eulerAngles) * new Vector3(0f, centerY, 0f);
			return HitCheckSphere(self, hitResults, overlapResults, center, halfSize.magnitude, direction, distance, layerMask, null);
		}

		private static bool HitCheckSphere(Transform self, RaycastHit[] hitResults, Collider[] overlapResults, Vector3 center, float radius, Vector3 direction, float distance, int layerMask, GameObject ignoreObject)
		{
			bool isHit = false;
			// Hits beyond hitResults' length are dropped by the NonAlloc cast. Every hit is still
			// examined, because isHit is only ORed, never returned early.
			int count = Physics.SphereCastNonAlloc(center, radius, direction, hitResults, distance, layerMask);
			for (int i = 0; i < count; i++)
			{
				isHit |= IsOther(self, hitResults[i].collider, ignoreObject);
			}
			// The second cast has zero length, and its colliders are copied into overlapResults.
			count = Physics.SphereCastNonAlloc(center, radius, direction, s_overlapHits, 0f, layerMask);
			// Copying stops at the shorter of the cast's count and overlapResults' length. Entries
			// past those copied keep whatever an earlier call left in them.
			for (int i = 0; i < count && i < overlapResults.Length; i++)
			{
				overlapResults[i] = s_overlapHits[i].collider;
				isHit |= IsOther(self, overlapResults[i], ignoreObject);
			}
			return isHit;
		}

		private static bool IsOther(Transform self, Collider collider, GameObject ignoreObject)
		{
			// IsChildOf is also true for self itself, so colliders on this object and anywhere
			// below it are skipped. ignoreObject excludes only that exact GameObject, not its
			// children.
			return collider != null && !collider.transform.IsChildOf(self) && collider.gameObject != ignoreObject;
		}

		private static readonly RaycastHit[] s_overlapHits = new RaycastHit[32];

		public static void SetPosition(this Transform self, float x, float y, float z)
		{
			self.position = new Vector3(x, y, z);
		}

		public static void SetPositionX(this Transform self, float x)
		{
			// position returns a copy, so it is read, changed and written back. Assigning to
			// position.x directly would not compile.
			Vector3 position = self.position;
			position.x = x;
			self.position = position;
		}

		public static void SetPositionY(this Transform self, float y)
		{
			Vector3 position = self.position;
			position.y = y;
			self.position = position;
		}

		public static void SetPositionZ(this Transform self, float z)
		{
			Vector3 position = self.position;
			position.z = z;
			self.position = position;
		}

		public static void SetLocalPosition(this Transform self, float x, float y, float z = 0f)
		{
			self.localPosition = new Vector3(x, y, z);
		}

		public static void SetLocalPositionX(this Transform self, float x)
		{
			Vector3 position = self.localPosition;
			position.x = x;
			self.localPosition = position;
		}

		public static void SetLocalPositionY(this Transform self, float y)
		{
			Vector3 position = self.localPosition;
			position.y = y;
			self.localPosition = position;
		}

		public static void AddLocalPositionY(this Transform self, float y)
		{
			self.SetLocalPositionY(self.localPosition.y + y);
		}

		public static void SetEulerAngles(this Transform self, float x, float y, float z)
		{
			self.eulerAngles = new Vector3(x, y, z);
		}

		public static void SetEulerAnglesY(this Transform self, float y)
		{
			// eulerAngles are derived from the rotation and come back normalised to 0 to 360. For
			// example, setting y to -30 reads back as 330, and x and z may return as an equivalent
			// but different triple.
			Vector3 angles = self.eulerAngles;
			self.SetEulerAngles(angles.x, y, angles.z);
		}

		public static void AddEulerAnglesY(this Transform self, float y)
		{
			self.SetEulerAnglesY(self.eulerAngles.y + y);
		}

		public static void SetLocalEulerAngles(this Transform self, float x, float y, float z)
		{
			self.localEulerAngles = new Vector3(x, y, z);
		}

		public static void SetLocalEulerAnglesY(this Transform self, float y)
		{
			Vector3 angles = self.localEulerAngles;
			self.SetLocalEulerAngles(angles.x, y, angles.z);
		}

		public static void SetLocalScale(this Transform self, float x, float y, float z)
		{
			self.localScale = new Vector3(x, y, z);
		}

		/// <summary>
		/// 位置を原点にする(isLocal が false ならワールドの原点)
		/// </summary>
		public static void ResetPosition(this Transform self, bool isLocal = true)
		{
			if (isLocal)
			{
				self.localPosition = Common.VECTOR3_ZERO;
			}
			else
			{
				self.position = Common.VECTOR3_ZERO;
			}
		}

		public static void ResetRotation(this Transform self, bool isLocal = true)
		{
			if (isLocal)
			{
				self.localRotation = Quaternion.identity;
			}
			else
			{
				self.rotation = Quaternion.identity;
			}
		}

		public static void ResetLocalScale(this Transform self)
		{
			self.localScale = Common.VECTOR3_ONE;
		}
	}
}
