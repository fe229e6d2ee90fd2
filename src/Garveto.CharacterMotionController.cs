/*
 * Plays character motions looked up by id in master data and fires their timed events while the
 * animation runs. Each PlayMotion call creates a PlayMotionParam, adds it to the list and starts
 * the animation. Update then advances every param each frame and removes those whose controller
 * has been cleared. Animation time is turned into 60-per-second frame counts and compared with
 * each data row's start and stop frames. Effect, sound, voice and collision events go out through
 * the callbacks given to Initialize. Index lists ensure each row starts and stops at most once per
 * play.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class CharacterMotionController : BaseMonoBehaviour
	{
		private System.Action<AnimationController, string> m_callbackPlayEffect;
		private System.Action<string> m_callbackStopEffect;
		private System.Action<string, string> m_callbackPlaySe;
		private System.Action<string, string> m_callbackStopSe;
		private System.Action<int> m_callbackPlayCollision;
		private System.Action<AnimationController, string> m_callbackPlayVoice;
		private System.Action<AnimationController, string> m_callbackStopVoice;

		private List<PlayMotionParam> m_motionList = new List<PlayMotionParam>(16);

		private void Update()
		{
			// Iterating backwards keeps RemoveAt from skipping the next element. A param that
			// finished is removed on the Update after it finished.
			for (int i = m_motionList.Count - 1; i >= 0; i--)
			{
				PlayMotionParam motion = m_motionList[i];
				if (motion.finished)
				{
					m_motionList.RemoveAt(i);
					continue;
				}
				motion.Update();
			}
		}

		public void Initialize(System.Action<AnimationController, string> callbackPlayEffect, System.Action<string> callbackStopEffect,
			System.Action<string, string> callbackPlaySe, System.Action<string, string> callbackStopSe,
			System.Action<AnimationController, string> callbackPlayVoice = null, System.Action<AnimationController, string> callbackStopVoice = null, System.Action<int> playCreateCollision = null)
		{
			m_callbackPlayEffect = callbackPlayEffect;
			m_callbackStopEffect = callbackStopEffect;
			m_callbackPlaySe = callbackPlaySe;
			m_callbackStopSe = callbackStopSe;
			m_callbackPlayVoice = callbackPlayVoice;
			m_callbackStopVoice = callbackStopVoice;
			m_callbackPlayCollision = playCreateCollision;
		}

		public void Uninitialize()
		{
			// Pending params are cleared without invoking their finish callbacks.
			for (int i = 0; i < m_motionList.Count; i++) m_motionList[i].Uninitialize();
			m_motionList.Clear();

			m_callbackPlayEffect = null;
			m_callbackStopEffect = null;
			m_callbackPlaySe = null;
			m_callbackStopSe = null;
			m_callbackPlayVoice = null;
			m_callbackStopVoice = null;
			m_callbackPlayCollision = null;
		}

		public void PlayMotion(AnimationController animCtrl, string motionId, bool crossFade, float motionSpeed, System.Action callbackFinishOrCancel)
		{
			// An empty id reports completion at once and creates no param.
			if (motionId.IsNullOrEmpty())
			{
				callbackFinishOrCancel.Call();
				return;
			}

			PlayMotionParam motionParam = new PlayMotionParam(this, animCtrl, motionId, crossFade, motionSpeed, callbackFinishOrCancel);
			m_motionList = m_motionList.SafeAdd(motionParam, 64);
			// The param is listed before playback starts, so one that ends during this call is
			// still removed by the next Update.
			motionParam.PlayMotion();
		}

		public void PlayEffect(AnimationController animCtrl, string effectId)
		{
			m_callbackPlayEffect.Call(animCtrl, effectId);
		}

		public void StopEffect(string effectId)
		{
			m_callbackStopEffect.Call(effectId);
		}

		public void PlaySe(string sePack, string seId)
		{
			m_callbackPlaySe.Call(sePack, seId);
		}

		public void StopSe(string sePack, string seId)
		{
			m_callbackStopSe.Call(sePack, seId);
		}

		public void PlayVoice(AnimationController animCtrl, string voiceId)
		{
			m_callbackPlayVoice.Call(animCtrl, voiceId);
		}

		public void StopVoice(AnimationController animCtrl, string voiceId)
		{
			m_callbackStopVoice.Call(animCtrl, voiceId);
		}

		public void PlayCollision(int collisionNo)
		{
			m_callbackPlayCollision.Call(collisionNo);
		}

		//----------------------------------------------------------------------------
		private class PlayMotionParam
		{
			private CharacterMotionController m_charaMotionCtrl;
			private AnimationController m_animCtrl;
			private bool m_crossFade;
			private float m_motionSpeed;
			private System.Action m_callbackFinishOrCancel;

			private List<MstMotionData.Param> m_motionDataList;
			private string m_motionName;
			private float m_frameCount;
			private List<int> m_effPlayedIndexList = new List<int>(16);
			private List<int> m_effStoppedIndexList = new List<int>(16);
			private List<int> m_sePlayedIndexList = new List<int>(16);
			private List<int> m_seStoppedIndexList = new List<int>(16);
			private List<int> m_colPlayedIndexList = new List<int>(16);
			private List<int> m_voicePlayedIndexList = new List<int>(16);
			private List<int> m_voiceStoppedIndexList = new List<int>(16);

			/// <summary>
			/// Uninitialize clears the controller, which marks the param for removal.
			/// </summary>
			public bool finished { get { return m_animCtrl == null; } }

			public PlayMotionParam(CharacterMotionController charaMotionCtrl, AnimationController animCtrl, string motionId, bool crossFade, float motionSpeed, System.Action callbackFinishOrCancel)
			{
				// Negative means not yet started; Update waits until OnStarted sets 0.
				m_frameCount = -1f;
				m_charaMotionCtrl = charaMotionCtrl;
				m_animCtrl = animCtrl;
				m_crossFade = crossFade;
				m_motionSpeed = motionSpeed;
				m_callbackFinishOrCancel = callbackFinishOrCancel;

				m_motionDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(motionId, true);
				// The motion name is read from the first data row and is null when no rows exist.
				m_motionName = m_motionDataList.IsNullOrEmpty() ? null : m_motionDataList[0].m_motionName;
			}

			public void PlayMotion()
			{
				m_frameCount = -1f;

				// Finish and cancel both route to OnFinished, so the caller's callback fires
				// either way. Crossfade is 0.1 and playback starts from normalized time 0.
				m_animCtrl.PlayStaticOrOverride(m_motionName, m_crossFade, 0.1f, m_motionSpeed, 0f, OnStarted, OnFinished, OnFinished);
			}

			public void Uninitialize()
			{
				m_charaMotionCtrl = null;
				m_animCtrl = null;
				m_callbackFinishOrCancel = null;

				m_motionDataList = null;
				m_motionName = null;
				m_effPlayedIndexList.Clear();
				m_effStoppedIndexList.Clear();
				m_sePlayedIndexList.Clear();
				m_seStoppedIndexList.Clear();
				m_colPlayedIndexList.Clear();
				m_voicePlayedIndexList.Clear();
				m_voiceStoppedIndexList.Clear();

				m_frameCount = -1f;
			}

			public void Update()
			{
				if (m_frameCount < 0f) return;

				// Seconds become frames at 60 per second, so 0.5 s is frame 30.
				m_frameCount = m_animCtrl.GetPlayingAnimationTimeCount() * 60f;
				UpdateTimePlay();
			}

			private void UpdateTimePlay()
			{
				if (m_motionDataList.IsNullOrEmpty()) return;

				for (int i = 0; i < m_motionDataList.Count; i++)
				{
					MstMotionData.Param motion = m_motionDataList[i];

					if (!motion.m_effectId.IsNullOrEmpty())
					{
						// A start fires once the frame count reaches the row's start frame and the
						// row index has not been recorded yet.
						if (motion.m_effectStartFrame <= m_frameCount && !m_effPlayedIndexList.Contains(i))
						{
							m_charaMotionCtrl.PlayEffect(m_animCtrl, motion.m_effectId);
							m_effPlayedIndexList.Add(i);
						}
						// A stop needs a stop frame later than the start frame. With start 10 and
						// stop 40, the effect plays from frame 10 and stops from frame 40, and a
						// stop frame at or before the start never stops it.
						if (motion.m_effectStartFrame < motion.m_effectStopFrame && motion.m_effectStopFrame <= m_frameCount && !m_effStoppedIndexList.Contains(i))
						{
							m_charaMotionCtrl.StopEffect(motion.m_effectId);
							m_effStoppedIndexList.Add(i);
						}
					}

					if (!motion.m_seId.IsNullOrEmpty())
					{
						if (motion.m_seStartFrame <= m_frameCount && !m_sePlayedIndexList.Contains(i))
						{
							m_charaMotionCtrl.PlaySe(motion.m_sePack, motion.m_seId);
							m_sePlayedIndexList.Add(i);
						}
						if (motion.m_seStartFrame < motion.m_seStopFrame && motion.m_seStopFrame <= m_frameCount && !m_seStoppedIndexList.Contains(i))
						{
							m_charaMotionCtrl.StopSe(motion.m_sePack, motion.m_seId);
							m_seStoppedIndexList.Add(i);
						}
					}

					if (!motion.m_voiceId.IsNullOrEmpty())
					{
						if (motion.m_voiceStartFrame <= m_frameCount && !m_voicePlayedIndexList.Contains(i))
						{
							m_charaMotionCtrl.PlayVoice(m_animCtrl, motion.m_voiceId);
							m_voicePlayedIndexList.Add(i);
						}
						if (motion.m_voiceStartFrame < motion.m_voiceStopFrame && motion.m_voiceStopFrame <= m_frameCount && !m_voiceStoppedIndexList.Contains(i))
						{
							m_charaMotionCtrl.StopVoice(m_animCtrl, motion.m_voiceId);
							m_voiceStoppedIndexList.Add(i);
						}
					}

					// Only positive collision numbers are dispatched, and collisions have no stop
					// event.
					if (motion.m_collisionNo > 0)
					{
						if (motion.m_collisionStartFrame <= m_frameCount && !m_colPlayedIndexList.Contains(i))
						{
							m_charaMotionCtrl.PlayCollision(motion.m_collisionNo);
							m_colPlayedIndexList.Add(i);
						}
					}
				}
			}

			private void OnStarted()
			{
				// Enables Update, which from now on reads the real animation time.
				m_frameCount = 0f;
			}

			private void OnFinished()
			{
				// Setting the frame count to the maximum makes every start and stop not yet fired
				// fire now, even when the animation ended or was cancelled before reaching those
				// frames.
				m_frameCount = float.MaxValue;
				UpdateTimePlay();

				m_callbackFinishOrCancel.Call();

				// Runs after the caller's callback and clears the controller, so Update drops this
				// param.
				Uninitialize();
			}
		}
	}
}
