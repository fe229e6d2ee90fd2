/*
 * Turns a character's neck bone toward a world point or a followed Transform, and eases it back to
 * the pose it currently holds once the target is cleared. Initialize must run first, or the
 * SetNeckTarget overloads return without doing anything. The SetNeckTarget overloads and
 * ResetTarget only record a target, a blend time and a start rotation. Each Run call with
 * enableNeck set advances the blend by the game's delta time. NeckUpdate sends control to
 * LookAtForward when no target is held and to LookAtDirection otherwise, and the latter clamps its
 * result through NeckLookLimit. m_oldNeckRotation carries the last rotation written to the neck
 * from one call to the next.
 */
using System;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// キャラクターの首を制御するクラス
	/// </summary>
	public class NeckController
	{
		public bool enableNeck { get; set; }
		public bool spinning { get; private set; }

		public Transform neckTransform { get; private set; }
		public Transform neckTarget { get; private set; }
		public void SetNeckTarget(Vector3 pos, float time)
		{
			this.SetNeckTarget(pos.x, pos.y, pos.z, time);
		}

		/// <summary>
		/// Keeps the neck's current world height, so only the horizontal position of the look point
		/// is chosen.
		/// </summary>
		public void SetNeckTarget(float posX, float posZ, float time)
		{
			float posY = this.neckTransform.position.y;
			this.SetNeckTarget(posX, posY, posZ, time);
		}

		public void SetNeckTarget(float posX, float posY, float posZ, float time)
		{
			if (this.neckTransform == null || this.m_fieldCharacter == null)
			{
				return;
			}
			// Restarting the timer makes the new turn take the full time given.
			this.m_neckStartTime = 0f;
			this.m_neckRollTime = time;
			this.m_eventNeckTarget = new Vector3?(new Vector3(posX, posY, posZ));
			// With no start rotation held (after Initialize or a finished return to forward), the
			// blend starts from the current pose. Otherwise it starts from the rotation written
			// last frame, so retargeting mid-turn continues from the drawn pose.
			this.m_startNeckRotation = new Quaternion?((!this.m_startNeckRotation.HasValue) ? this.neckTransform.rotation : this.m_oldNeckRotation);
			this.m_oldNeckRotation = this.neckTransform.rotation;
			// Only one kind of target is held at a time.
			this.neckTarget = null;
			this.spinning = true;
		}

		public void SetNeckTarget(Transform trans, float time)
		{
			if (this.neckTransform == null || this.m_fieldCharacter == null)
			{
				return;
			}
			this.m_neckStartTime = 0f;
			this.m_neckRollTime = time;
			this.neckTarget = trans;
			this.m_startNeckRotation = new Quaternion?((!this.m_startNeckRotation.HasValue) ? this.neckTransform.rotation : this.m_oldNeckRotation);
			this.m_oldNeckRotation = this.neckTransform.rotation;
			this.m_eventNeckTarget = default(Vector3?);
			this.spinning = true;
		}

		/// <summary>
		/// Clearing both targets and the start rotation sends the next Run into LookAtForward,
		/// which eases back over resetTime seconds. waitReset only decides whether spinning reads
		/// true during that return.
		/// </summary>
		public void ResetTarget(float resetTime = 0.5f, bool waitReset = false)
		{
			this.m_eventNeckTarget = default(Vector3?);
			this.neckTarget = null;
			this.m_startNeckRotation = default(Quaternion?);
			this.m_neckStartTime = 0f;
			this.m_neckRollTime = resetTime;
			this.spinning = waitReset;
		}

		public void Initialize(Transform neck, FieldCharacter fieldCharacter)
		{
			this.neckTransform = neck;
			this.m_fieldCharacter = fieldCharacter;
			this.m_oldNeckRotation = neck.transform.rotation;
		}

		public void Run()
		{
			if (!this.enableNeck)
			{
				return;
			}
			this.NeckUpdate();
		}

		private void NeckUpdate()
		{
			if (this.neckTransform == null)
			{
				this.neckTarget = null;
				this.enableNeck = false;
				return;
			}
			if (this.neckTarget == null && !this.m_eventNeckTarget.HasValue)
			{
				this.LookAtForward();
				return;
			}
			// Holds the local angles the neck has before this frame's override. NeckLookLimit
			// clamps around them and keeps their roll.
			this.m_baseNeckAngle = this.neckTransform.transform.localEulerAngles;
			// A point target takes precedence over a Transform target.
			Vector3 target = (!this.m_eventNeckTarget.HasValue) ? this.neckTarget.position : this.m_eventNeckTarget.Value;
			this.LookAtDirection(target);
		}

		private void LookAtForward()
		{
			Quaternion rotation = this.neckTransform.rotation;
			this.m_neckStartTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			float t = this.m_neckStartTime;
			// Blends from the last written rotation toward the pose the transform held on entry.
			// For example, with a 0.5 s roll time and 0.25 s elapsed, the neck is halfway there.
			this.neckTransform.rotation = Quaternion.Slerp(this.m_oldNeckRotation, rotation, t / this.m_neckRollTime);
			float angleFromAnimated = Quaternion.Angle(this.neckTransform.rotation, rotation);
			// The return counts as finished within one degree. This path only runs with no
			// Transform target, so enableNeck turns off and Run does nothing until it is set
			// again.
			if (angleFromAnimated < 1f)
			{
				this.spinning = false;
				this.m_oldNeckRotation = this.neckTransform.rotation;
				this.m_startNeckRotation = default(Quaternion?);
				if (this.neckTarget == null)
				{
					this.enableNeck = false;
				}
			}
		}

		private void LookAtDirection(Vector3 target)
		{
			Vector3 direction = target - this.neckTransform.position;
			// A target at the neck's own position gives no direction to look along, so the
			// controller stops.
			if (direction == Vector3.zero)
			{
				this.spinning = false;
				this.enableNeck = false;
				return;
			}
			Quaternion lookRotation = Quaternion.LookRotation(direction, this.neckTransform.up);
			// Angles are measured against the parent's forward, or the character's forward for a
			// root neck.
			Vector3 facing = (!(this.neckTransform.parent == null)) ? this.neckTransform.parent.forward : this.m_fieldCharacter.transform.forward;
			float angleFromFacing = Vector3.Angle(facing, direction);
			this.m_neckStartTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			// A target more than 90 degrees from facing is behind the character. The timer
			// restarts on the first such frame, and the neck is put back to its last written
			// rotation and only clamped, so it holds still.
			if (angleFromFacing > 90f)
			{
				if (!this.m_isNeckAngleMax)
				{
					this.m_neckStartTime = 0f;
					this.m_isNeckAngleMax = true;
				}
				this.neckTransform.rotation = this.m_oldNeckRotation;
				this.NeckLookLimit();
				this.m_oldNeckRotation = this.neckTransform.rotation;
				return;
			}
			// With a roll time of 0 the neck snaps to the look rotation. Coming back from the held
			// state restarts the timer. For example, a roll time of 0.5 with 0.1 s elapsed places
			// the neck 20% of the way from the start rotation.
			if (this.m_neckRollTime > 0f)
			{
				if (this.m_isNeckAngleMax)
				{
					this.m_neckStartTime = 0f;
					this.m_isNeckAngleMax = false;
				}
				lookRotation = Quaternion.Slerp(this.m_startNeckRotation.Value, lookRotation, this.m_neckStartTime / this.m_neckRollTime);
			}
			this.neckTransform.rotation = lookRotation;
			this.NeckLookLimit();
			this.m_oldNeckRotation = this.neckTransform.rotation;
		}

		/// <summary>
		/// Limits local pitch to 30 degrees and yaw to 45 degrees either side of m_baseNeckAngle,
		/// taking roll from it. For example, a converted base yaw of 10 holds yaw between -35 and
		/// 55.
		/// </summary>
		private void NeckLookLimit()
		{
			Vector3 localEulerAngles = this.neckTransform.localEulerAngles;
			float basePitch = Common.Get180Angle(this.m_baseNeckAngle.x);
			float baseYaw = Common.Get180Angle(this.m_baseNeckAngle.y);
			float minPitch = basePitch - 30f;
			float maxPitch = basePitch + 30f;
			float minYaw = baseYaw - 45f;
			float maxYaw = baseYaw + 45f;
			float pitch = Mathf.Clamp(Common.Get180Angle(localEulerAngles.x), minPitch, maxPitch);
			float yaw = Mathf.Clamp(Common.Get180Angle(localEulerAngles.y), minYaw, maxYaw);
			this.neckTransform.localEulerAngles = new Vector3(Common.Get360Angle(pitch), Common.Get360Angle(yaw), this.m_baseNeckAngle.z);
			// The turn ends once its time has run out and it has either settled within one degree
			// or stands 30 degrees of pitch or 45 of yaw from zero. The current pose becomes the start of the next blend.
			if (this.m_neckStartTime >= this.m_neckRollTime && (Quaternion.Angle(this.m_oldNeckRotation, this.neckTransform.rotation) < 1f || Mathf.Abs(pitch) >= 30f || Mathf.Abs(yaw) >= 45f))
			{
				this.spinning = false;
				this.m_startNeckRotation = new Quaternion?(this.neckTransform.rotation);
			}
		}

		private FieldCharacter m_fieldCharacter;
		/// <summary>
		/// Seconds elapsed in the current blend.
		/// </summary>
		private float m_neckStartTime;
		/// <summary>
		/// Set while the target is more than 90 degrees from facing, so the timer restarts when the
		/// target leaves or enters that zone.
		/// </summary>
		private bool m_isNeckAngleMax;
		private Quaternion m_oldNeckRotation;
		/// <summary>
		/// Origin of the turn toward a target, null when no turn has been started.
		/// </summary>
		private Quaternion? m_startNeckRotation;
		private float m_neckRollTime = 0.5f;
		/// <summary>
		/// World point target, taking precedence over neckTarget.
		/// </summary>
		private Vector3? m_eventNeckTarget;
		private Vector3 m_baseNeckAngle;
	}
}
