/*
 * Queues animation requests for an Animator and plays them one at a time, with all playback driven
 * from LateUpdate. Play, PlayOverride and PlayStaticOrOverride append an AnimationParam to
 * m_stackList. Each frame LateUpdate starts the newest entry and cancels the ones before it. A
 * request that only has a loaded clip is swapped into one of two alternating placeholder override
 * states and started one frame later. LateUpdate then watches normalizedTime to count loops and
 * fire finish callbacks. Awake replaces the Animator's controller with a new
 * AnimatorOverrideController, and builds clip-name and state-name lookups from it that later calls
 * depend on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// アニメーションを管理
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Animator))]
	public class AnimationController : BaseMonoBehaviour
	{
		/// <summary>
		/// Shared by every instance and keyed by the override controller's name, so instances with
		/// the same controller reuse one array; entry i is the original clip name of clips[i].
		/// </summary>
		private static Dictionary<string, string[]> m_clipNamesDic = new Dictionary<string, string[]>(64);
		/// <summary>
		/// The two placeholder states are handed out alternately by GetEmptyOverrideStateName, so a
		/// newly loaded clip never goes into the state that is currently playing.
		/// </summary>
		private const string ANIM_OVERRIDE_01 = "override_01";
		private static readonly int ANIM_OVERRIDE_01_HASH = Animator.StringToHash(ANIM_OVERRIDE_01);
		private const string ANIM_OVERRIDE_02 = "override_02";
		private static readonly int ANIM_OVERRIDE_02_HASH = Animator.StringToHash(ANIM_OVERRIDE_02);

		private AnimatorOverrideController m_overrideCtrl;
		private Animator m_animator;

		/// <summary>
		/// The clips the two placeholder states held right after setup; ClearOverrideState puts
		/// them back.
		/// </summary>
		private AnimationClip m_originalOverrideAnimClip1;
		private AnimationClip m_originalOverrideAnimClip2;

		/// <summary>
		/// Requests in arrival order, appended at the end; the first entry with m_isPlaying set
		/// counts as the playing one.
		/// </summary>
		private List<AnimationParam> m_stackList = new List<AnimationParam>(64);

		/// <summary>
		/// Parallel to m_clipNames: m_clipNames[i] names the original clip of m_overrideClips[i].
		/// </summary>
		private AnimationClipPair[] m_overrideClips;
		private string[] m_clipNames;
		private Dictionary<string, AnimationClipPair> m_clipDic;
		/// <summary>
		/// Taken from AnimatorStateName by controller name and left null when that table has no
		/// entry, in which case HasState is false for every name and all names are treated as
		/// loadable clips.
		/// </summary>
		private Dictionary<string, bool> m_stateNameDic;

		/// <summary>
		/// Set by ClearOverrideState so that the next LateUpdate returns early once before the
		/// queue is processed again.
		/// </summary>
		private bool m_waitOneFrameClearOverride;

		/// <summary>
		/// Starts at 0, so the first placeholder handed out is override_01.
		/// </summary>
		private int m_lastUsedOverrideStateHash;
		// 毎フレームごとのアニメーション情報を取得するための領域を確保
		// 理由：Listによってメモリのアロケートを発生させないように
		private List<AnimatorClipInfo> m_playingAnimClipInfoList = new List<AnimatorClipInfo>(4);

		//---------------------------------------------
		// getter
		//---------------------------------------------


		/// <summary>
		/// Animator
		/// </summary>
		private Animator animator
		{
			// Lazy lookup, so calls made before Awake still find the Animator.
			get
			{
				if (m_animator == null)
				{
					InitializeAnimator();
				}

				return m_animator;
			}
		}

		public AnimatorOverrideController overrideCtrl
		{
			get
			{
				// Stays null while the Animator has no runtime controller, and setup is retried on
				// every access until one exists.
				if (m_overrideCtrl == null)
				{
					InitializeAnimatorOverrideController();
				}
				return m_overrideCtrl;
			}
		}

		public AnimatorStateInfo stateInfo
		{
			get
			{
				if (animator != null)
				{
					return animator.GetCurrentAnimatorStateInfo(0);
				}
				else
				{
					return new AnimatorStateInfo();
				}
			}
		}

		public bool isTransition
		{
			get
			{
				if (animator == null)
					return false;
				return animator.IsInTransition(0);
			}
		}

		public AnimatorCullingMode cullingMode
		{
			get
			{
				if (animator == null)
					return AnimatorCullingMode.AlwaysAnimate;
				return animator.cullingMode;
			}
			set
			{
				if (animator == null)
					return;
				animator.cullingMode = value;
			}
		}

		public bool playing
		{
			// True only once an entry has been handed to the Animator; an entry that is only
			// queued does not count.
			get { return GetPlayingAnimationParam() != null; }
		}
		public bool pausing
		{
			// Paused only when both this component and the Animator are disabled, which is the
			// state Pause leaves them in.
			get { return enabled == false && animator != null && animator.enabled == false; }
		}

		public int stackCount
		{
			get { return m_stackList.Count; }
		}

		//---------------------------------------------
		// Unity Function
		//---------------------------------------------

		void Awake()
		{
			InitializeAnimator();
			// Must run after InitializeAnimator, because it reads the Animator's runtime
			// controller.
			InitializeAnimatorOverrideController();
		}

		void OnDestroy()
		{
			if (m_stackList.IsNullOrEmpty() == false)
			{
				for (int i = 0; i < m_stackList.Count; i++)
				{
					m_stackList.Clear();
				}
				m_stackList.Clear();
			}

			// Rebind resets the Animator before the placeholder states are emptied.
			animator.Rebind();
			if (m_overrideCtrl != null)
			{
				overrideCtrl[ANIM_OVERRIDE_01] = null;
				overrideCtrl[ANIM_OVERRIDE_02] = null;
			}
		}

		void LateUpdate()
		{
			// Nothing advances during a transition, so queued requests wait until the cross-fade
			// ends.
			if (animator == null || overrideCtrl == null || isTransition || m_stackList.IsNullOrEmpty())
				return;

			if (m_waitOneFrameClearOverride)
			{
				m_waitOneFrameClearOverride = false;

				return;
			}

			AnimationParam nowParam = GetPlayingAnimationParam();
			AnimationParam waitOneFrameParam = null;

			bool isCreateNewAnimation = false;

			// An entry flagged m_waitOneFrame had its clip assigned to a placeholder state last
			// frame and is started this frame.
			int nowWaitOneFrameIndex = m_stackList.FindIndex(x => x.m_waitOneFrame);
			if (nowParam != null && nowWaitOneFrameIndex < 0)
			{
				AnimatorStateInfo animStateInfo = animator.GetCurrentAnimatorStateInfo(0);
				//Defaultのステートに戻ってたら直接停止状態にしとく。
				if (m_stackList.Count == 1 && animStateInfo.IsName("default"))
				{
					// ResumePlay clears m_isPlaying and the cross-fade, so the final else branch
					// below plays this same entry again from its saved m_normalizedTime.
					ResumePlay();
					nowParam = null;
				}
				else if (animStateInfo.IsName(nowParam.m_stateName))
				{
					// Saved so that a later replay after ResumePlay continues from this point.
					nowParam.m_normalizedTime = animStateInfo.normalizedTime;
				}
			}

			//一旦、現状の再生アニメーションにwaitOneFrameがあったらそこからまたスタート
			if (nowWaitOneFrameIndex >= 0)
			{
				waitOneFrameParam = m_stackList[nowWaitOneFrameIndex];
				// m_isPlaying was already set when this entry was chosen; only the wait flag is
				// cleared before it is started below.
				waitOneFrameParam.m_waitOneFrame = false;
			}
			else if (m_stackList.Count >= 2)
			{
				//一旦、2個以上になったら、最後のキュー以外は全部切る
				if (nowParam != null)
				{
					// The callback is captured before Clear nulls it, and it runs after the
					// removal so that it sees the updated queue.
					Action cancel = nowParam.m_onCancel;
					nowParam.Clear();
					m_stackList.Remove(nowParam);

					cancel.Call();
				}

				isCreateNewAnimation = true;
			}
			else if (nowParam != null)
			{
				AnimatorStateInfo animStateInfo = animator.GetCurrentAnimatorStateInfo(0);

				animator.GetCurrentAnimatorClipInfo(0, m_playingAnimClipInfoList);

				float nowNormalizedTime = animStateInfo.normalizedTime;
				// A non-looping entry finishes once normalizedTime reaches 1 (for example 1.02). A
				// looping entry finishes only through the second test, where its state is current
				// but the Animator reports no clips.
				bool isComplete =
					(nowParam.m_isLoop == false && nowNormalizedTime >= 1f) ||
					(
						animStateInfo.IsName(nowParam.m_stateName) &&
						m_playingAnimClipInfoList.IsNullOrEmpty()
						// ↑この条件入れないと、普通に終わってSpeedを0にした時に、時間がたつと終わってしまう
					);

				if (isComplete)
				{
					// Same pattern as the cancel path: capture the callback, clear and remove the
					// entry, then invoke it.
					Action finish = nowParam.m_onFinish;
					nowParam.Clear();
					m_stackList.Remove(nowParam);

					finish.Call();
				}

				// A loop is counted when normalizedTime drops below last frame's value. The
				// first frame never counts, because m_lastNormalizedTime starts at -1.
				if (nowParam.m_isLoop &&
					nowNormalizedTime < nowParam.m_lastNormalizedTime)
				{
					nowParam.m_loopCount++;
				}
				nowParam.m_lastNormalizedTime = nowNormalizedTime;
			}
			else
			{
				// One entry is queued and none is playing yet.
				isCreateNewAnimation = true;
			}

			if (isCreateNewAnimation)
			{
				// The newest request wins. For a queue of [B, C], C is started, and B gets its
				// onStart and then its onCancel so that it still receives a start and cancel pair.
				waitOneFrameParam = m_stackList[m_stackList.Count - 1];
				waitOneFrameParam.m_isPlaying = true;

				List<Action> enqueueList = null;
				List<Action> cancelList = null;
				for (int i = 0; i < m_stackList.Count - 1; i++)
				{
					// The callbacks are collected first because Clear below nulls them.
					enqueueList = enqueueList.SafeAdd(m_stackList[i].m_onStart);
					cancelList = cancelList.SafeAdd(m_stackList[i].m_onCancel);

					m_stackList[i].Clear();
				}
				// Leaves only the chosen entry in the queue.
				m_stackList.RemoveAll(x => x != waitOneFrameParam);

				if (enqueueList.IsNullOrEmpty() == false)
				{
					for (int i = 0; i < enqueueList.Count; i++)
					{
						enqueueList[i].Call();
					}
				}

				if (cancelList.IsNullOrEmpty() == false)
				{
					for (int i = 0; i < cancelList.Count; i++)
					{
						cancelList[i].Call();
					}
				}

				if (waitOneFrameParam.m_overrideClip != null)
				{
					// Takes the placeholder state that was not used last time.
					waitOneFrameParam.m_stateName = GetEmptyOverrideStateName();

					string clipName = null;
					// If the clip is already bound to one of the placeholder states in the cached
					// clip pairs, that state is played directly and no extra frame is needed.
					for (int i = 0; i < m_clipNames.Length; i++)
					{
						if (m_overrideClips[i].overrideClip == waitOneFrameParam.m_overrideClip)
						{
							if (m_clipNames[i] == ANIM_OVERRIDE_01 || m_clipNames[i] == ANIM_OVERRIDE_02)
							{
								clipName = m_clipNames[i];
								break;
							}
						}
					}

					if (clipName.IsNullOrEmpty())
					{
						// The clip is assigned to the empty state and the entry is flagged;
						// nulling the local skips playback this frame, and the next LateUpdate
						// finds the entry through FindIndex.
						overrideCtrl[waitOneFrameParam.m_stateName] = waitOneFrameParam.m_overrideClip;
						waitOneFrameParam.m_waitOneFrame = true;

						waitOneFrameParam = null;
					}
					else
					{
						waitOneFrameParam.m_stateName = clipName;
					}
				}
			}

			if (waitOneFrameParam != null)
			{
				// The speed applies to the whole Animator, so it also overrides any earlier
				// SetSpeed call.
				animator.speed = waitOneFrameParam.m_animationSpeed;
				waitOneFrameParam.m_onStart.Call();

				if (waitOneFrameParam.m_crossFade && waitOneFrameParam.m_crossFadeDuration > 0f)
				{
					// CrossFadeInFixedTime expects an offset in seconds, so clip length is
					// multiplied by the fraction; a 2 s clip at 0.25 starts 0.5 s in, and an
					// unknown clip length of 0 starts at 0.
					float normalizedTransitionTime =
						GetAnimationClipLength(waitOneFrameParam.m_stateName) *
						waitOneFrameParam.m_normalizedTime;

					animator.CrossFadeInFixedTime(waitOneFrameParam.m_stateName, waitOneFrameParam.m_crossFadeDuration, 0, normalizedTransitionTime);
				}
				else
				{
					animator.Play(waitOneFrameParam.m_stateName, 0, waitOneFrameParam.m_normalizedTime);
				}

				// Updating with a zero delta applies the new state at once without advancing time.
				animator.Update(0f);
			}
		}

		//---------------------------------------------
		// getter
		//---------------------------------------------

		/// <summary>
		/// Animator
		/// </summary>
		private void InitializeAnimator()
		{
			if (m_animator != null)
				return;

			m_animator = GetComponent<Animator>();

		}

		private void InitializeAnimatorOverrideController()
		{
			if (m_overrideCtrl != null)
				return;
			if (animator != null && animator.runtimeAnimatorController != null)
			{
				// A new instance is used so that edits through its indexer change only this
				// Animator's setup and not the controller it started with.
				m_overrideCtrl = new AnimatorOverrideController();
				// When the Animator already uses an override controller, it is unwrapped to its
				// base controller and its clip overrides are copied so they are kept.
				AnimatorOverrideController sourceController = animator.runtimeAnimatorController as AnimatorOverrideController;
				if (sourceController == null)
				{
					m_overrideCtrl.runtimeAnimatorController = animator.runtimeAnimatorController;
				}
				else
				{
					m_overrideCtrl.runtimeAnimatorController = sourceController.runtimeAnimatorController;
					m_overrideCtrl.clips = sourceController.clips;
				}

				// The original name is copied because the caches, AnimatorStateName and the
				// resource paths all look entries up by this name.
				m_overrideCtrl.name = animator.runtimeAnimatorController.name;
				animator.runtimeAnimatorController = m_overrideCtrl;

				m_originalOverrideAnimClip1 = m_overrideCtrl[ANIM_OVERRIDE_01];
				m_originalOverrideAnimClip2 = m_overrideCtrl[ANIM_OVERRIDE_02];

				m_overrideClips = m_overrideCtrl.clips;

				// The first instance with a given name builds the array; later instances reuse it,
				// which assumes the same clip order.
				if (m_clipNamesDic.ContainsKey(m_overrideCtrl.name))
				{
					m_clipNames = m_clipNamesDic[m_overrideCtrl.name];
				}
				else
				{
					m_clipNames = new string[m_overrideClips.Length];
					for (int i = 0; i < m_clipNames.Length; i++)
					{
						m_clipNames[i] = m_overrideClips[i].originalClip.name;
					}
					m_clipNamesDic.Add(m_overrideCtrl.name, m_clipNames);
				}

				m_clipDic = new Dictionary<string, AnimationClipPair>(m_overrideClips.Length);
				for (int i = 0; i < m_clipNames.Length; i++)
				{
					// Dictionary.Add throws if two clips share an original name.
					m_clipDic.Add(m_clipNames[i], m_overrideClips[i]);
				}

				// 名前をキーにしたステート名辞書作成
				if (AnimatorStateName.m_stateNameDic.ContainsKey(m_overrideCtrl.name))
				{
					m_stateNameDic = AnimatorStateName.m_stateNameDic[m_overrideCtrl.name];
				}
			}
		}

		/// <summary>
		/// A name counts as static when it is a state in this controller; any other name is loaded
		/// as a clip through ResourcesManager.
		/// </summary>
		public bool IsStaticClip(string clipName)
		{
			if (overrideCtrl == null)
				return false;

			return HasState(clipName);
		}

		/// <summary>
		/// Static names are looked up in m_clipDic, which is keyed by original clip name, so this
		/// works only where the state and clip names match. Other names are loaded as assets. The
		/// method returns 0 when neither lookup succeeds.
		/// </summary>
		public float GetAnimationClipLength(string clipName)
		{

			if (IsStaticClip(clipName))
			{
				if (m_clipDic.ContainsKey(clipName))
				{
					return m_clipDic[clipName].originalClip.length;
				}
			}
			else
			{
				AnimationClip clip = null;
				string path = ResourcesManager.instance.GetAnimationClipPath(overrideCtrl.name, clipName);
				if (ResourcesManager.instance.GetAsset(path, out clip))
				{
					return clip.length;
				}
			}

			return 0f;
		}

		/// <summary>
		/// 再生中のアニメーションクリップを取得
		/// </summary>
		/// <returns>アニメーションクリップ</returns>
		public AnimationClip GetPlayingAnimationClip()
		{
			if (animator == null || overrideCtrl == null)
			{
				return null;
			}

			// A loaded clip takes priority; otherwise the clip is found by state name among the
			// controller's clip pairs.
			AnimationParam nowAnimationParam = GetPlayingAnimationParam();
			if (nowAnimationParam != null)
			{
				if (nowAnimationParam.m_overrideClip != null)
				{
					return nowAnimationParam.m_overrideClip;
				}
				else if (nowAnimationParam.m_stateName.IsNullOrEmpty() == false &&
					m_clipDic.ContainsKey(nowAnimationParam.m_stateName))
				{
					return m_clipDic[nowAnimationParam.m_stateName].overrideClip;
				}
			}

			return null;
		}

		/// <summary>
		/// 再生中のアニメーション名を取得
		/// </summary>
		/// <returns>アニメーション名</returns>
		public string GetPlayingAnimationClipName()
		{
			AnimationClip clip = GetPlayingAnimationClip();
			return clip == null ? null : clip.name;
		}

		public string GetPlayingAnimationStateName()
		{
			AnimationParam nowAnimationParam = GetPlayingAnimationParam();
			return nowAnimationParam == null ? null : nowAnimationParam.m_stateName;
		}

		/// <summary>
		/// Returns the first entry in queue order that has been handed to the Animator.
		/// </summary>
		private AnimationParam GetPlayingAnimationParam()
		{
			if (m_stackList.IsNullOrEmpty() == false)
			{
				for (int i = 0; i < m_stackList.Count; i++)
				{
					if (m_stackList[i].m_isPlaying)
					{
						return m_stackList[i];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// 再生中のアニメーションの時間カウントを取得する
		/// </summary>
		/// <returns>時間</returns>
		public float GetPlayingAnimationTimeCount()
		{
			if (animator == null || isTransition)
			{
				return 0f;
			}

			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			// Worked example: a 2 s state at normalizedTime 0.5 with m_loopCount 3 gives 1 + 6 = 7
			// s.
			float result = stateInfo.normalizedTime * stateInfo.length;
			AnimationParam nowAnimationParam = GetPlayingAnimationParam();
			if (nowAnimationParam != null)
			{
				result += nowAnimationParam.m_loopCount * stateInfo.length;
			}
			return result;
		}

		public float GetPlayingAnimationNormalizedTime()
		{
			if (animator == null || isTransition)
			{
				return 0f;
			}

			AnimatorStateInfo animStateInfo = animator.GetCurrentAnimatorStateInfo(0);
			return animStateInfo.normalizedTime;
		}

		/// <summary>
		/// 次に使えるからっぽのオーバーライドステート名を取得します
		/// </summary>
		/// <returns>オーバーライドステート名</returns>
		private string GetEmptyOverrideStateName()
		{
			//空ステートを突っ込む時は今、再生中ステートと別の空ステートにクロスフェードで使用中ではく空のステートに繋げる必要がある。
			//→一回でもステートに入れると長さ0でも「完了」条件に合致しなくなり完了の判定にならなくなるため。
			if (m_lastUsedOverrideStateHash == ANIM_OVERRIDE_01_HASH)
			{
				m_lastUsedOverrideStateHash = ANIM_OVERRIDE_02_HASH;
				return ANIM_OVERRIDE_02;
			}
			else
			{
				m_lastUsedOverrideStateHash = ANIM_OVERRIDE_01_HASH;
				return ANIM_OVERRIDE_01;
			}
		}

		/// <summary>
		/// Static names are matched against m_stateName. Loaded clips are matched by clip name
		/// instead, because their m_stateName is replaced by a placeholder name once they play.
		/// </summary>
		public bool IsStackAnimation(string clipName)
		{
			if (m_stackList.IsNullOrEmpty() == false)
			{
				if (IsStaticClip(clipName))
				{
					return m_stackList.Find(param =>
					{
						const bool equalTrue = true;
						return param.m_stateName.Equals(clipName) == equalTrue;
					}) != null;
				}
				else
				{
					return m_stackList.Find(param =>
					{
						const bool equalTrue = true;
						return param.m_overrideClip != null && param.m_overrideClip.name.Equals(clipName) == equalTrue;
					}) != null;
				}
			}

			return false;
		}

		//---------------------------------------------
		// Function
		//---------------------------------------------
		public bool HasState(string stateName)
		{
			if (stateName.IsNullOrEmpty())
			{
				return false;
			}

			if (m_stateNameDic == null)
			{
				return false;
			}

			return m_stateNameDic.ContainsKey(stateName);
		}


		/// <summary>
		/// アニメーション速度を変える
		/// </summary>
		/// <param name="animSpeed">割合</param>
		public void SetSpeed(float animSpeed)
		{
			if (animator == null)
				return;

			// This lasts only until the next request starts, because LateUpdate sets speed from
			// that entry's m_animationSpeed.
			animator.speed = animSpeed;

		}

		public bool PlaySimple(string stateName, bool crossFade = true, float animSpeed = 1f, Action callbackFinishOrCancel = null)
		{
			// The one callback serves as both finish and cancel handler, with no onStart and a 0.1
			// s fade.
			return PlayStaticOrOverride(stateName, crossFade, 0.1f, animSpeed, 0f, null, callbackFinishOrCancel, callbackFinishOrCancel);
		}

		/// <summary>
		/// 静的・動的クリップなら再生
		/// </summary>
		/// <param name="stateName">ステート名</param>
		/// <param name="crossFade">クロスフェードする場合はtrue</param>
		/// <param name="crossFadeDuration">クロスフェード時間</param>
		/// <param name="animSpeed">割合</param>
		/// <param name="normalizedTime">割合</param>
		/// <param name="onStart">始まったときのコールバック</param>
		/// <param name="onFinish">終わったときのコールバック</param>
		/// <param name="onCancel">中断した場合のコールバック</param>
		public bool PlayStaticOrOverride(string stateName,
			bool crossFade = true,
			float crossFadeDuration = 0.1f,
			float animSpeed = 1f,
			float normalizedTime = 0f,
			Action onStart = null,
			Action onFinish = null,
			Action onCancel = null)
		{
			// A known state is queued by name. Otherwise a clip is loaded from a path built from
			// the controller name and stateName. If neither works, onCancel runs at once and the
			// method returns false.
			if (IsStaticClip(stateName))
			{
				PlayOverride(stateName, null, crossFade, crossFadeDuration, animSpeed, normalizedTime, onStart, onFinish, onCancel);

				return true;
			}
			else
			{
				AnimationClip clip = null;
				string path = ResourcesManager.instance.GetAnimationClipPath(overrideCtrl.name, stateName);
				if (ResourcesManager.instance.GetAsset(path, out clip))
				{
					PlayOverride(stateName, clip, crossFade, crossFadeDuration, animSpeed, normalizedTime, onStart, onFinish, onCancel);

					return true;
				}
			}

			onCancel.Call();

			return false;
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="stateName">ステート名</param>
		/// <param name="crossFade">クロスフェードする場合はtrue</param>
		/// <param name="crossFadeDuration">クロスフェード時間</param>
		/// <param name="animSpeed">割合</param>
		/// <param name="normalizedTime">割合</param>
		/// <param name="onStart">始まったときのコールバック</param>
		/// <param name="onFinish">終わったときのコールバック</param>
		/// <param name="onCancel">中断した場合のコールバック</param>
		public void Play(string stateName, bool crossFade = true, float crossFadeDuration = 0.1f, float animSpeed = 1f, float normalizedTime = 0f, Action onStart = null,
			Action onFinish = null, Action onCancel = null)
		{
			// The name is always queued as a state name, with no static or resource check.
			PlayOverride(stateName, null, crossFade, crossFadeDuration, animSpeed, normalizedTime, onStart, onFinish, onCancel);
		}

		/// <summary>
		/// 再生コルーチン
		/// </summary>
		/// <param name="stateName">ステート名</param>
		/// <param name="crossFade">クロスフェードする場合はtrue</param>
		/// <param name="crossFadeDuration">クロスフェード時間</param>
		/// <param name="animSpeed">割合</param>
		/// <param name="normalizedTime">割合</param>
		/// <param name="onStart">始まったときのコールバック</param>
		/// <param name="onFinish">終わったときのコールバック</param>
		/// <param name="onCancel">中断した場合のコールバック</param>
		public IEnumerator PlayCoroutine(string stateName, bool crossFade = true, float crossFadeDuration = 0.1f, float animSpeed = 1f, float normalizedTime = 0f, Action onStart = null,
			Action onFinish = null, Action onCancel = null)
		{
			bool started = false;
			// The coroutine ends once LateUpdate fires onStart; superseded requests also get
			// onStart, so their waiters are released too.
			Play(stateName, crossFade, crossFadeDuration, animSpeed, normalizedTime, () =>
			{
				onStart.Call();
				started = true;
			}, onFinish, onCancel);

			yield return new WaitWhile(() => { return !started; });
		}

		/// <summary>
		/// オーバーライドアニメーション再生
		/// </summary>
		/// <param name="stateName">ステート名</param>
		/// <param name="overrideClip">オーバーライドするアニメーションクリップ</param>
		/// <param name="crossFade">クロスフェードする場合はtrue</param>
		/// <param name="crossFadeDuration">クロスフェード時間</param>
		/// <param name="animSpeed">割合</param>
		/// <param name="normalizedTime">割合</param>
		/// <param name="onStart">始まったときのコールバック</param>
		/// <param name="onFinish">終わったときのコールバック</param>
		/// <param name="onCancel">中断した場合のコールバック</param>
		public void PlayOverride(string stateName, AnimationClip overrideClip, bool crossFade = true, float crossFadeDuration = 0.1f, float animSpeed = 1f,
			float normalizedTime = 0f, Action onStart = null, Action onFinish = null, Action onCancel = null)
		{
			// && binds tighter than ||. A repeat of what is already playing, while at most one
			// entry is queued, gets onStart and onCancel at once and is not queued.
			if (overrideClip == null && GetPlayingAnimationStateName() == stateName ||
				overrideClip != null && GetPlayingAnimationClipName() == stateName)
			{
				if (m_stackList.Count <= 1)
				{
					onStart.Call();
					onCancel.Call();

					return;
				}
			}

			AnimationParam newParam = new AnimationParam(stateName, overrideClip, crossFade, crossFadeDuration, animSpeed, normalizedTime, onStart, onFinish, onCancel);

			//キューの入れ方は普通にAddして一番後ろに。
			m_stackList = m_stackList.SafeAdd(newParam);
		}

		/// <summary>
		/// オーバーライドアニメーション再生コルーチン
		/// </summary>
		/// <param name="stateName">ステート名</param>
		/// <param name="overrideClip">オーバーライドするアニメーションクリップ</param>
		/// <param name="crossFade">クロスフェードする場合はtrue</param>
		/// <param name="crossFadeDuration">クロスフェード時間</param>
		/// <param name="animSpeed">割合</param>
		/// <param name="normalizedTime">割合</param>
		/// <param name="onStart">始まったときのコールバック</param>
		/// <param name="onFinish">終わったときのコールバック</param>
		/// <param name="onCancel">中断した場合のコールバック</param>
		public IEnumerator PlayOverrideCoroutine(string stateName, AnimationClip overrideClip, bool crossFade = true, float crossFadeDuration = 0.1f, float animSpeed = 1f,
			float normalizedTime = 0f, Action onStart = null, Action onFinish = null, Action onCancel = null)
		{
			bool started = false;
			PlayOverride(stateName, overrideClip, crossFade, crossFadeDuration, animSpeed, normalizedTime, () =>
			{
				onStart.Call();
				started = true;
			}, onFinish, onCancel);

			yield return new WaitWhile(() => { return !started; });
		}

		/// <summary>
		/// 再生中のアニメーションを再度再生する（強制2回目のリプレイ）
		/// </summary>
		public void RePlayPlayingAnimation()
		{
			// Clearing m_isPlaying makes LateUpdate start the entry again. With this as the only
			// entry, it restarts from time 0 without a cross-fade and with its loop count reset.
			AnimationParam nowAnimation = GetPlayingAnimationParam();
			if (nowAnimation != null)
			{
				nowAnimation.m_isPlaying = false;
				nowAnimation.m_waitOneFrame = false;
				nowAnimation.m_loopCount = 0;
				nowAnimation.m_lastNormalizedTime = -1f;
				nowAnimation.m_normalizedTime = 0f;
				nowAnimation.m_crossFade = false;
				nowAnimation.m_crossFadeDuration = 0f;
			}
		}

		/// <summary>
		/// 再開準備
		/// </summary>
		private void ResumePlay()
		{
			// Unlike RePlayPlayingAnimation, this keeps m_normalizedTime and m_loopCount, so the
			// replay resumes from the saved point.
			AnimationParam nowAnimation = GetPlayingAnimationParam();
			if (nowAnimation != null)
			{
				nowAnimation.m_isPlaying = false;
				nowAnimation.m_crossFade = false;
				nowAnimation.m_crossFadeDuration = 0f;
			}
		}

		/// <summary>
		/// アニメーションを止める。
		/// </summary>
		public void StopPlayingAnimation()
		{
			if (animator == null)
				return;

			AnimationParam animParam = GetPlayingAnimationParam();
			if (animParam == null)
				return;


			Action cancel = animParam.m_onCancel;
			// The Animator is reset before the entry is cleared and removed; the cancel callback
			// is captured first because Clear nulls it.
			animator.Rebind();
			animParam.Clear();
			m_stackList.Remove(animParam);

			cancel.Call();
		}

		/// <summary>
		/// アニメーションをポーズする
		/// </summary>
		public void Pause()
		{
			if (pausing || animator == null)
				return;

			// Disabling this component also stops LateUpdate, so the queue is frozen while paused.
			enabled = false;
			animator.enabled = false;
		}

		/// <summary>
		/// アニメーションのポーズ解除する
		/// </summary>
		public void Resume()
		{
			if (pausing == false || animator == null)
				return;

			enabled = true;
			animator.enabled = true;
		}

		/// <summary>
		/// オーバーライドクリップのクリア
		/// </summary>
		/// <returns>成功した場合はtrue</returns>
		public bool ClearOverrideState()
		{
			if (overrideCtrl == null)
				return false;

			AnimationParam animParam = GetPlayingAnimationParam();
			if (animParam != null)
			{
				// Resetting the placeholders now would swap the clip out from under the playing
				// entry, so the call is refused.
				if (animParam.m_stateName == ANIM_OVERRIDE_01)
				{
					return false;
				}
				else if (animParam.m_stateName == ANIM_OVERRIDE_02)
				{
					return false;
				}
			}

			if (overrideCtrl[ANIM_OVERRIDE_01] != m_originalOverrideAnimClip1)
			{
				overrideCtrl[ANIM_OVERRIDE_01] = m_originalOverrideAnimClip1;

			}
			if (overrideCtrl[ANIM_OVERRIDE_02] != m_originalOverrideAnimClip2)
			{
				overrideCtrl[ANIM_OVERRIDE_02] = m_originalOverrideAnimClip2;

			}

			// The next LateUpdate is skipped, and after that ResumePlay makes the current entry
			// replay from its saved time.
			m_waitOneFrameClearOverride = true;
			ResumePlay();

			return true;
		}

		//---------------------------------------------
		// inner class
		//---------------------------------------------

		/// <summary>
		/// 再生するアニメーションのパラメータ
		/// </summary>
		private class AnimationParam
		{
			public string m_stateName;
			public AnimationClip m_overrideClip;
			public bool m_crossFade;
			public float m_crossFadeDuration;
			public float m_animationSpeed;
			public float m_normalizedTime;
			public Action m_onStart;
			public Action m_onFinish;
			public Action m_onCancel;
			public bool m_isLoop;//ループアニメーションならTrue

			public bool m_isPlaying;//AnimatorにStateを渡してある
			public bool m_waitOneFrame;//渡す先に有効な1Fを渡してあるがまだ1F次の機会で有効確認してない場合

			//再生完了度合い
			public int m_loopCount;//ループ回数
			/// <summary>
			/// Starts at -1, so the first sampled frame is never counted as a loop.
			/// </summary>
			public float m_lastNormalizedTime;

			public AnimationParam(string stateName,
				AnimationClip overrideClip,
				bool crossFade,
				float crossFadeDuration,
				float animationSpeed,
				float normalizedTime,
				Action onStart,
				Action onFinish,
				Action onCancel)
			{
				m_stateName = stateName;
				m_overrideClip = overrideClip;
				m_crossFade = crossFade;
				m_crossFadeDuration = crossFadeDuration;
				m_animationSpeed = animationSpeed;
				m_normalizedTime = normalizedTime;
				m_onStart = onStart;
				m_onFinish = onFinish;
				m_onCancel = onCancel;

				// Whether the entry loops is decided from its state name alone.
				m_isLoop = Common.IsLoopAnimationName(stateName);

				m_isPlaying = false;
				m_waitOneFrame = false;
				m_loopCount = 0;
				m_lastNormalizedTime = -1f;
			}

			public void Clear()
			{
				m_stateName = null;
				m_overrideClip = null;
				m_crossFade = false;
				m_crossFadeDuration = 0f;
				m_animationSpeed = 1f;
				m_normalizedTime = 0f;

				m_onStart = null;
				m_onFinish = null;
				m_onCancel = null;

				m_isPlaying = false;
				m_waitOneFrame = false;

				m_isLoop = false;
				m_loopCount = 0;
				m_lastNormalizedTime = -1f;
			}
		}
	}
}
