/*
 * Drives the game's audio through the CriAtom library, with a parallel set of methods that do the
 * same work on Unity AudioSources and clips. Initialize adds every source as a component,
 * registers the ACF and resident SE cue sheets, and creates the 3D listener, so it must run before
 * any play call. The sources are two crossfading BGM slots, two environment-BGM slots, one
 * one-shot SE source per category, pools of looping and positioned 3D SE sources, and indexed
 * voice sources. Public methods clamp volumes and forward to private Cri methods, which pick a
 * source, start it and record the playback or mark the slot used. Each frame, Update advances BGM
 * volume fades, stops slots whose fade-out finished, and releases their cue sheets. It also purges
 * finished one-shot records and frees pooled SE slots that stopped, while cue sheets stay
 * reference counted so the library copy is dropped only when the last user releases it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Garveto
{
	[DisallowMultipleComponent]
	public sealed class SoundManager : SingletonMonoBehaviour<SoundManager>
	{
		#region Cri
		/// <summary>
		/// Moves a value from startVal to endVal over totalTime seconds, advancing by
		/// Time.deltaTime on each Update call. A fade counts as finished only when currentVal
		/// equals endVal exactly; the clamp branch guarantees this by assigning endVal instead of
		/// interpolating to it. The struct is held by value inside the BGM and Unity param structs,
		/// so its progress persists only because those are updated in place as array elements.
		/// </summary>
		private struct VolumeFadeParam
		{
			private float startVal;
			private float endVal;
			private float totalTime;

			private float currentVal;

			private float countTime;

			public float currentValue => this.currentVal;

			/// <summary>
			/// Exact float equality. It is also true straight after SetParam when start and end are
			/// equal, so such a fade never steps.
			/// </summary>
			public bool isEnd => this.currentVal == this.endVal;

			/// <summary>
			/// Resets the elapsed time and puts the value back at startVal, so a running fade is
			/// replaced rather than continued.
			/// </summary>
			public void SetParam(float startVal, float endVal, float totalTime)
			{
				this.startVal = startVal;
				this.endVal = endVal;
				this.totalTime = totalTime;

				this.currentVal = startVal;
				this.countTime = 0f;
			}

			public void Update()
			{
				// A finished fade is frozen; Time.deltaTime is not accumulated any further.
				if (this.isEnd)
					return;

				// 時間経過
				this.countTime += Time.deltaTime;
				// Example: totalTime 1.0, countTime 0.98, a 0.05 s frame gives 1.03, which is
				// pinned to 1.0 with currentVal set to endVal. A zero totalTime also lands here on
				// the first Update, which is how instant volume changes settle.
				if (this.countTime >= this.totalTime)
				{
					this.countTime = this.totalTime;
					this.currentVal = this.endVal;
					return;
				}
				
				// フェードイン・フェードアウトの音量計算
				this.currentVal = Easing.Get(Ease.Linear, this.countTime, this.totalTime, this.startVal, this.endVal);
			}
		}

		/// <summary>
		/// Pairs one CriAtomSource with a volume fade and a stop-when-faded flag. Every method is
		/// called directly on an element of m_criBgms or m_criEnvironmentBgms, so changes to the
		/// struct persist. Copying an element into a local and updating that copy would lose fade
		/// progress and the stop flag.
		/// </summary>
		private struct BgmParamCri
		{
			public CriAtomSource atomSource;
			private VolumeFadeParam volumeFade;

			private bool stopReserve;

			public void SetVolume(float startVal, float endVal, float fadeTime, bool stopReserve = false)
			{
				if (this.atomSource == null)
					return;

				// An instant change applies endVal now; a timed fade starts audibly from startVal
				// and Update moves it from there.
				if (fadeTime <= 0f)
					this.atomSource.volume = endVal;
				else
					this.atomSource.volume = startVal;

				// The fade is set even for a zero time; the next Update then snaps currentValue to
				// endVal through the clamp branch, matching the volume already applied.
				this.volumeFade.SetParam(startVal, endVal, fadeTime);
				// Only the stop paths pass true. Update then stops the source once the fade
				// reaches endVal, for example after a fade from 0.8 to 0 over one second.
				this.stopReserve = stopReserve;

			}

			public void Play(string cueSheetName, string cueName, bool loop, float startTime = 0f)
			{
				if (this.atomSource == null)
					return;

				this.atomSource.cueSheet = cueSheetName;
				this.atomSource.cueName = cueName;
				this.atomSource.loop = loop;
				// startTime is given in seconds and stored in milliseconds, so 12.5 becomes 12500.
				this.atomSource.startTime = (int)(startTime * 1000f);
				// Stopping first makes Play restart the source even if it was already playing, so
				// the new cue, loop flag and start time take effect.
				this.atomSource.Stop();
				this.atomSource.Play();

				// Clears any pending stop left from an earlier fade-out, so a reused slot is not
				// stopped when its new fade-in ends.
				this.stopReserve = false;
			}

			public void Stop()
			{
				// Has no null guard, unlike SetVolume and Play; callers reach it only on slots
				// created by InitializeCri.
				this.atomSource.Stop();
			}

			public void Pause()
			{
				// Only a playing or preparing source is paused, so idle slots are untouched.
				if (!this.IsPlaying())
					return;

				this.atomSource.Pause(true);
			}

			public void UnPause()
			{
				if (!this.IsPause())
					return;

				this.atomSource.Pause(false);
			}

			/// <summary>
			/// The fade advances only while the source is playing or preparing, so a paused or
			/// stopped slot keeps its fade frozen.
			/// </summary>
			public void Update()
			{
				if (!this.IsPlaying())
					return;

				this.volumeFade.Update();
				this.atomSource.volume = this.volumeFade.currentValue;
				
				// After this stop, the next UpdateCri pass sees the slot neither playing nor
				// paused, so CheckPlayEnd releases its cue sheet.
				if (this.volumeFade.isEnd && this.stopReserve)
				{
					this.Stop();
				}
			}

			/// <summary>
			/// True for any source that is neither playing, preparing nor paused, including one
			/// that never played. UpdateCri relies on IsInvalid to skip slots with no cue sheet.
			/// </summary>
			public bool CheckPlayEnd()
			{
				if (this.IsPlaying() || this.IsPause())
					return false;

				return true;
			}

			public bool IsPlaying()
			{
				// Prep counts as playing, so a cue that has just been started is not treated as
				// ended before it produces sound.
				if (this.atomSource.status != CriAtomSource.Status.Playing &&
					this.atomSource.status != CriAtomSource.Status.Prep)
					return false;

				return true;
			}

			public bool IsPause()
			{
				return this.atomSource.IsPaused();
			}

			/// <summary>
			/// A slot with no cue sheet is empty. UpdateCri clears the cue sheet after releasing
			/// it, so the release happens only once.
			/// </summary>
			public bool IsInvalid()
			{
				return this.atomSource.cueSheet.IsNullOrEmpty();
			}
		}

		/// <summary>
		/// One pooled looping SE source. m_isUsed claims the slot from GetFreeSeLoopSource until
		/// UpdateCri sees it stopped, and m_cueId lets cueId-based stops find it.
		/// </summary>
		private class CriAtomSourceLoop
		{
			public CriAtomSource m_atomSource;

			public CriAtomExPlayback m_playback;

			public int m_cueId;

			public bool m_isUsed;

			/// <summary>
			/// Setting m_cueId to -1 stops later cueId lookups from matching this slot. The
			/// fade-out time is set on each call, so each stop uses its own length. m_isUsed is
			/// left alone; UpdateCri clears it once the status leaves Playing and Prep.
			/// </summary>
			public void Stop(bool ignoresReleaseTime = false, int fadeOutTime = DEFAULT_FADEOUT_TIME)
			{
				this.m_cueId = -1;
				this.m_atomSource.player.SetFadeOutTime(fadeOutTime);
				this.m_atomSource.player.Stop(ignoresReleaseTime);
			}
		}

		/// <summary>
		/// One pooled positioned SE source. It has its own GameObject so each slot can be placed
		/// independently, and its fade-out time is fixed when the pool is built.
		/// </summary>
		private class CriAtomSource3D
		{
			public CriAtomSource m_atomSource;

			public CriAtomExPlayback m_playback;

			public int m_cueId;

			public GameObject m_gameObject;

			public bool m_isUsed;

			/// <summary>
			/// Clears m_cueId like the loop version, but keeps the fade-out time set at setup.
			/// </summary>
			public void Stop(bool ignoresReleaseTime = false)
			{
				this.m_cueId = -1;
				this.m_atomSource.player.Stop(ignoresReleaseTime);
			}

		}

		/// <summary>
		/// Records one one-shot playback so it can be stopped by cue sheet and name or id. Name
		/// plays store cueId -1, and id plays store an empty cueName.
		/// </summary>
		private struct SeParamCri
		{
			public CriAtomExPlayback playback;
			public string cueSheetName;
			public string cueName;
			public int cueId;
		}

		/// <summary>
		/// Same as SeParamCri plus the voice source index, which IsPlayingVoiceCri matches on.
		/// </summary>
		private struct VoiceParamCri
		{
			public CriAtomExPlayback playback;
			public int playIndex;
			public string cueSheetName;
			public string cueName;
			public int cueId;
		}
		#endregion

		#region UnityAudio
		/// <summary>
		/// Unity counterpart of BgmParamCri, used for BGM, SE and voice alike. The assigned clip
		/// doubles as the busy marker: CheckPlayEnd clears it when playback finishes, and
		/// PlaySeUnity only picks slots whose clip is null. isPause is kept by hand because a
		/// paused AudioSource also reports isPlaying false.
		/// </summary>
		private struct AudioParamUnity
		{
			public AudioSource playSource;
			public string clipName;
			public bool isPause;
			private VolumeFadeParam volumeFade;

			private bool stopReserve;

			public void SetVolume(float startVal, float endVal, float fadeTime, bool stopReserve = false)
			{
				if (this.playSource == null)
					return;

				// An instant change applies endVal now; a timed fade starts audibly from startVal
				// and Update moves it from there.
				if (fadeTime <= 0f)
					this.playSource.volume = endVal;
				else
					this.playSource.volume = startVal;

				this.volumeFade.SetParam(startVal, endVal, fadeTime);
				this.stopReserve = stopReserve;

			}

			public void Play(AudioClip clip, string clipName, bool loop, float startTime = 0f)
			{
				if (this.playSource == null)
					return;

				this.clipName = clipName;
				this.isPause = false;

				this.stopReserve = false;
				// A spatialBlend of 0 forces fully 2D playback whatever the source was set to
				// before.
				this.playSource.spatialBlend = 0f;
				this.playSource.clip = clip;
				this.playSource.loop = loop;
				// AudioSource.time is in seconds, so no millisecond conversion is needed here,
				// unlike the CriAtom path.
				this.playSource.time = startTime;
				this.playSource.Play();
			}

			public void Update()
			{
				// Fades advance only while the source is playing; stopped or paused sources keep
				// their fade state.
				if (this.playSource == null || !this.playSource.isPlaying)
					return;

				this.volumeFade.Update();
				this.playSource.volume = this.volumeFade.currentValue;

				if (this.volumeFade.isEnd && this.stopReserve)
				{
					this.playSource.Stop();
				}
			}

			/// <summary>
			/// Returns true once per finished playback, because it clears the clip, so later calls
			/// return false. A paused source is not reported as finished even though isPlaying is
			/// false.
			/// </summary>
			public bool CheckPlayEnd()
			{
				if (this.playSource == null)
					return false;

				if (this.isPause == false &&
					this.playSource.clip != null && 
					!this.playSource.isPlaying)
				{
					this.playSource.clip = null;
					return true;
				}

				return false;
			}

		}
		#endregion

		#region Enum
		/// <summary>
		/// The values index m_atomSourceSe. Initialize creates two category sources, so System (0)
		/// and Normal (1) can play, while Max (2) fails the bounds checks and is dropped.
		/// </summary>
		public enum SeCategory
		{
			System,
			Normal,
			Max,
		}
		#endregion
		/// <summary>
		/// SOURCE_NUM_BGM and SOURCE_NUM_ENVIRONMENT_BGM must stay at 2, because slot switching
		/// flips the index with ~index &amp; 1, which only ever yields 0 or 1.
		/// </summary>
		private const int SOURCE_NUM_BGM = 2;
		private const int SOURCE_NUM_ENVIRONMENT_BGM = 2;
		private const int SOURCE_NUM_SE = 8;
		private const int SOURCE_NUM_SE_LOOP = 8;
		private const int SOURCE_NUM_SE_3D = 16;
		private const int SOURCE_NUM_VOICE = 20;

		/// <summary>
		/// Any index of -1 or below means every source of that kind in the stop, pause and volume
		/// helpers.
		/// </summary>
		private const int SE_INDEX_ALL = -1;
		private const int VOICE_INDEX_ALL = -1;

		/// <summary>
		/// Joined to streamingAssetsPath and the fixed x86_64 segment in Initialize before
		/// RegisterAcf.
		/// </summary>
		private const string ACF_FILENAME = "Garveto.acf";

		public const string CUE_SHEET_SE_SYSTEM = "se_sys";
		public const string CUE_SHEET_SE_ENEMY = "se_en";
		public const string CUE_SHEET_SE_EVENT_01 = "se_event_01";	// イベント固有のCueSheet

		// 最初から含まれているcue_sheetの名前リスト
		private static readonly string[] RESIDENT_CUE_SHEET_LIST =
		{
			CUE_SHEET_SE_SYSTEM,
			CUE_SHEET_SE_ENEMY,
			"se_cp_0001",
			"se_cp_0002",
			"se_cp_0003",
			"se_cp_0004",
			"se_cp_0005",
			"se_cp_0006",
			"se_cp_0008",
		};

		/// <summary>
		/// Clamped to 0..1 by the setters and reset to 1 in Initialize; new BGM fades in to
		/// volumeBgm.
		/// </summary>
		public float volumeBgm { get; private set; }
		public float volumeSe { get; private set; }
		public float volumeVoice { get; private set; }
		public bool disableVoice { get; private set; }

		/// <summary>
		/// Holds the name of the last BGM that started, and is cleared only by StopBgm. A
		/// non-looping BGM that ends on its own keeps its name, so PlayBgm needs replay true to
		/// start it again.
		/// </summary>
		public string playingBgmName => this.playingBgmNameCri;
		public string playingEnvironmentBgmName => this.playingEnvironmentBgmNameCri;

		#region Cri
		/// <summary>
		/// Created in Initialize and disposed in OnDestroy; each 3D play attaches it to the chosen
		/// source's player.
		/// </summary>
		public CriAtomEx3dListener m_3dListener;

		/// <summary>
		/// Reference count per cue sheet name. AddCueSheet increments it, and RemoveCueSheet
		/// decrements it and unregisters the sheet from the library at zero.
		/// </summary>
		private Dictionary<string, int> m_cueSheetDic = new Dictionary<string, int>();

		// BGM
		private const int DEFAULT_FADEOUT_TIME = 1000;
		/// <summary>
		/// Two BGM slots used alternately so a new track can fade in while the old one fades out;
		/// m_criBgmIndex names the slot currently considered active.
		/// </summary>
		private BgmParamCri[] m_criBgms;
		/// <summary>
		/// Last stop position in seconds keyed by cue name, written by StopBgmCri and read when
		/// PlayBgm is asked to resume.
		/// </summary>
		private Dictionary<string, float> m_criBgmLastTimeDic;
		private int m_criBgmIndex;
		private int m_criEnvironmentBgmIndex;
		private BgmParamCri[] m_criEnvironmentBgms;

		// SE
		private List<SeParamCri> m_criSes = new List<SeParamCri>(64);
		/// <summary>
		/// One non-looping source per SeCategory value, shared by every one-shot of that category.
		/// </summary>
		private CriAtomSource[] m_atomSourceSe;
		private CriAtomSourceLoop[] m_atomSourceSeLoop;
		private CriAtomSource3D[] m_atomSourceSe3D;

		// Voice
		private List<VoiceParamCri> m_criVoices = new List<VoiceParamCri>(32);
		private CriAtomSource[] m_atomSourceVoice;

		// BGM
		private string playingBgmNameCri { get; set; }
		private string playingEnvironmentBgmNameCri { get; set; }

		#endregion

		#region UnityAudio
		/// <summary>
		/// Holds the Unity BGM, SE and voice arrays in that order so UpdateUnity can walk them in
		/// one loop.
		/// </summary>
		private List<AudioParamUnity[]> m_unityAudioList;

		// BGM
		private AudioParamUnity[] m_unityBgms;
		private Dictionary<string, float> m_unityBgmLastTimeDic;
		private int m_unityBgmIndex;

		// SE
		private AudioParamUnity[] m_unitySes;

		// Voice
		private AudioParamUnity[] m_unityVoices;

		// BGM
		private string playingBgmNameUnity
		{
			get
			{
				// Reports no BGM when the arrays are missing, the active slot has no clip, or the
				// slot is neither paused nor playing. A paused track still reports its name.
				if (m_unityBgms == null ||
					m_unityBgms[this.m_unityBgmIndex].playSource.clip == null ||
					(!m_unityBgms[this.m_unityBgmIndex].isPause &&
						!m_unityBgms[this.m_unityBgmIndex].playSource.isPlaying))
					return null;

				return m_unityBgms[this.m_unityBgmIndex].clipName;
			}
		}
		#endregion

		protected override void Awake()
		{
			// Only the base singleton setup runs here; audio objects are created later by
			// Initialize.
			base.Awake();
		}

		private void Update()
		{
			// Only the CriAtom path is advanced each frame.
			this.UpdateCri();
		}

		public void Initialize()
		{
			// 音量初期化
			this.volumeBgm = 1.0f;
			this.volumeSe = 1.0f;
			this.volumeVoice = 1.0f;

			// Cri
			StringBuilder builder = new StringBuilder();
			builder.Append(CriWare.streamingAssetsPath);
			builder.Append("/");
			// 強制的にPCパスを利用する
			builder.Append("x86_64");
			builder.Append("/");
			builder.Append(ACF_FILENAME);

			// The positional arguments map to categorySe = 2, polyphonySeLoop = 8, polyphonySe3D =
			// 16 and categoryVoice = 20, because the BGM count is passed where the SE category
			// count is expected.
			this.InitializeCri(builder.ToString(), SOURCE_NUM_BGM, SOURCE_NUM_SE, SOURCE_NUM_SE_3D, SOURCE_NUM_VOICE);

			// Each resident sheet starts with a count of 1 and is not released anywhere shown, so
			// it stays registered.
			for (int i = 0; i < RESIDENT_CUE_SHEET_LIST.Length; ++i)
			{
				this.AddSeCueSheet(RESIDENT_CUE_SHEET_LIST[i]);
			}

			this.m_3dListener = new CriAtomEx3dListener();
		}

		protected override void OnDestroy()
		{
			// The listener is released before base.OnDestroy, and the null assignment makes
			// SetListenerPosition and SetListenerDistanceFactor return early afterwards.
			if (this.m_3dListener != null)
			{
				this.m_3dListener.Dispose();
				this.m_3dListener = null;
			}

			base.OnDestroy();
		}

		// BGMのCueSheet追加
		public void AddBgmCueSheet(string fileName)
		{
			// Builds relative bundled paths; for a file name "field" these are
			// "x86_64/bgm/field.acb" and "x86_64/bgm/field.awb".
			StringBuilder acbPathSb = new StringBuilder();
			StringBuilder awbPathSb = new StringBuilder();
			acbPathSb.Append("x86_64");
			acbPathSb.Append("/bgm/");
			acbPathSb.Append(fileName);
			acbPathSb.Append(".acb");
			awbPathSb.Append("x86_64");
			awbPathSb.Append("/bgm/");
			awbPathSb.Append(fileName);
			awbPathSb.Append(".awb");

			// streamingAssetsに保存されているか
			this.AddCueSheet(fileName, acbPathSb.ToString(), awbPathSb.ToString());

			// ダウンロードデータ内に存在するか
			if (CriAtom.GetCueSheet(fileName) != null)
				return;

			// Runs only when the library still has no sheet under this name after the bundled
			// attempt. The same name is then registered from downloadPath + name + ".acb" and
			// ".awb", which AddCueSheet allows because its guard also requires the library to hold
			// the sheet.
			StringBuilder acbPathSb2 = new StringBuilder();
			StringBuilder awbPathSb2 = new StringBuilder();
			acbPathSb2.Append(ResourcesManager.instance.downloadPath);
			acbPathSb2.Append(fileName);
			acbPathSb2.Append(".acb");
			awbPathSb2.Append(ResourcesManager.instance.downloadPath);
			awbPathSb2.Append(fileName);
			awbPathSb2.Append(".awb");

			this.AddCueSheet(fileName, acbPathSb2.ToString(), awbPathSb2.ToString());
		}

		// SEのCueSheet追加
		public void AddSeCueSheet(string fileName)
		{
			// Uses the file name as the cue sheet name, which is how the resident sheets are
			// registered.
			this.AddSeCueSheet(fileName, fileName);
		}

		public void AddSeCueSheet(string cueSheetName, string fileName)
		{
			// Empty names register nothing, so later plays on that sheet name are dropped by the
			// cue sheet checks.
			if (cueSheetName.IsNullOrEmpty() || fileName.IsNullOrEmpty())
				return;

			StringBuilder acbPathSb = new StringBuilder();
			acbPathSb.Append("x86_64");
			acbPathSb.Append("/se/");
			// The first two underscore parts form a subfolder. "se_cp_0001" gives
			// "x86_64/se/se_cp/se_cp_0001.acb", and "se_sys" gives "x86_64/se/se_sys/se_sys.acb".
			// A name without an underscore stays directly under "x86_64/se/".
			string[] splitStr = fileName.Split('_');
			if (splitStr != null && splitStr.Length >= 2)
			{
				acbPathSb.Append(splitStr[0]);
				acbPathSb.Append("_");
				acbPathSb.Append(splitStr[1]);
				acbPathSb.Append("/");
			}
			acbPathSb.Append(fileName);
			acbPathSb.Append(".acb");

			// streamingAssetsに保存されているか
			this.AddCueSheet(cueSheetName, acbPathSb.ToString(), null);

			// ダウンロードデータ内に存在するか
			if (CriAtom.GetCueSheet(cueSheetName) != null)
				return;

			// The download fallback uses no subfolder and no .awb, only downloadPath + fileName +
			// ".acb".
			StringBuilder acbPathSb2 = new StringBuilder();
			acbPathSb2.Append(ResourcesManager.instance.downloadPath);
			acbPathSb2.Append(fileName);
			acbPathSb2.Append(".acb");

			this.AddCueSheet(cueSheetName, acbPathSb2.ToString(), null);
		}

		// VoiceのCueSheet追加
		public void AddVoiceCueSheet(string fileName)
		{
			// Same bundled-then-download lookup as AddBgmCueSheet, under the voice folder, with
			// the file name as the cue sheet name.
			StringBuilder acbPathSb = new StringBuilder();
			StringBuilder awbPathSb = new StringBuilder();
			acbPathSb.Append("x86_64");
			acbPathSb.Append("/voice/");
			acbPathSb.Append(fileName);
			acbPathSb.Append(".acb");
			awbPathSb.Append("x86_64");
			awbPathSb.Append("/voice/");
			awbPathSb.Append(fileName);
			awbPathSb.Append(".awb");

			// streamingAssetsに保存されているか
			this.AddCueSheet(fileName, acbPathSb.ToString(), awbPathSb.ToString());

			// ダウンロードデータ内に存在するか
			if (CriAtom.GetCueSheet(fileName) != null)
				return;

			StringBuilder acbPathSb2 = new StringBuilder();
			StringBuilder awbPathSb2 = new StringBuilder();
			acbPathSb2.Append(ResourcesManager.instance.downloadPath);
			acbPathSb2.Append(fileName);
			acbPathSb2.Append(".acb");
			awbPathSb2.Append(ResourcesManager.instance.downloadPath);
			awbPathSb2.Append(fileName);
			awbPathSb2.Append(".awb");

			this.AddCueSheet(fileName, acbPathSb2.ToString(), awbPathSb2.ToString());
		}

		// BGM再生
		public void PlayBgm(string bgmName, float fadeTime = 1f,
			bool loop = true, bool replay = false, bool resumeLastTime = false)
		{
			// Requesting the BGM already recorded as playing does nothing unless replay is true.
			// Every call that gets past this check adds a cue sheet reference, which is released
			// when that slot is reused or when the track ends.
			if (!replay &&
				bgmName == this.playingBgmName)
				return;
			
			this.AddBgmCueSheet(bgmName);
			// The cue sheet and the cue share the same name, and the new track fades in to the
			// current volumeBgm.
			this.PlayBgmCri(bgmName, fadeTime, loop, this.volumeBgm, replay, resumeLastTime);
		}

		public void StopBgm(float fadeTime = 0f)
		{
			// Clearing the name lets the next PlayBgm with the same name through, and makes
			// SetVolumeBgmCri ignore the slot.
			this.playingBgmNameCri = string.Empty;

			this.StopBgmCri(fadeTime);
		}

		// BGM一時停止
		public void PauseBgm()
		{
			this.PauseBgmCri();
		}

		// BGM一時停止解除
		public void UnPauseBgm()
		{
			this.UnPauseBgmCri();
		}

		// BGM音量設定
		public void SetVolumeBgm(float volume, float fadeTime = 0f)
		{
			// Out-of-range input is clamped, so 1.4 becomes 1 and -0.2 becomes 0.
			volume = Mathf.Clamp01(volume);

			this.volumeBgm = volume;

			this.SetVolumeBgmCri(this.volumeBgm, fadeTime);
			// BGM and environment BGM share one volume and fade time.
			this.SetVolumeEnvironmentBgmCri(this.volumeBgm, fadeTime);
		}
		
		
		// BGM再生
		public void PlayEnvironmentBgm(string bgmName, float fadeTime, bool loop, bool replay = false)
		{
			// Same skip rule as PlayBgm, checked against the environment track's name.
			if (!replay &&
				bgmName == this.playingEnvironmentBgmName)
				return;
			
			this.AddBgmCueSheet(bgmName);
			// Environment BGM has no resume option; PlayEnvironmentBgmCri always starts from 0.
			this.PlayEnvironmentBgmCri(bgmName, fadeTime, loop, this.volumeBgm, replay);
		}

		public void StopEnvironmentBgm(float fadeTime = 0f)
		{
			// Clearing the name lets the same track be requested again, and makes
			// SetVolumeEnvironmentBgmCri ignore the slot.
			this.playingEnvironmentBgmNameCri = string.Empty;

			this.StopEnvironmentBgmCri(fadeTime);
		}

		// BGM一時停止
		public void PauseEnvironmentBgm()
		{
			this.PauseEnvironmentBgmCri();
		}

		// BGM一時停止解除
		public void UnPauseEnvironmentBgm()
		{
			this.UnPauseEnvironmentBgmCri();
		}
		
		// SE再生
		// 1回のみ再生
		// システムSEのCueSheet
		public void PlaySe(string seName)
		{
			// Plays through the System category source with the system SE cue sheet.
			this.PlaySe(CUE_SHEET_SE_SYSTEM, seName, SeCategory.System);
		}

		// その他のCueSheet
		public void PlaySe(string cueSheetName, string seName, SeCategory category = SeCategory.Normal)
		{
			// The category enum value becomes the index into m_atomSourceSe.
			this.PlaySeCri(cueSheetName, seName, (int)category);
		}

		// システムSEのCueSheet
		public void PlaySe(int cueId)
		{
			this.PlaySe(CUE_SHEET_SE_SYSTEM, cueId, SeCategory.System);
		}

		// その他のCueSheet
		public void PlaySe(string cueSheetName, int cueId, SeCategory category = SeCategory.Normal)
		{
			this.PlaySeCri(cueSheetName, cueId, (int)category);
		}

		// ループ再生
		// システムSEのCueSheet
		public int PlaySeLoop(string seName, Action<CriAtomSource> playCallback = null)
		{
			// The returned loop slot index, or -1, is what StopSeLoop(int) expects.
			return this.PlaySeLoop(CUE_SHEET_SE_SYSTEM, seName, playCallback);
		}

		// その他のCueSheet
		public int PlaySeLoop(string cueSheetName, string seName, Action<CriAtomSource> playCallback = null)
		{
			return this.PlaySeLoopCri(cueSheetName, seName, playCallback);
		}

		// システムSEのCueSheet
		public int PlaySeLoop(int cueId, Action<CriAtomSource> playCallback = null)
		{
			return this.PlaySeLoop(CUE_SHEET_SE_SYSTEM, cueId, playCallback);
		}

		// その他のCueSheet
		public int PlaySeLoop(string cueSheetName, int cueId, Action<CriAtomSource> playCallback = null)
		{
			return this.PlaySeLoopCri(cueSheetName, cueId, playCallback);
		}

		// 3D再生
		// システムSEのCueSheet
		public int PlaySe3D(string seName, ref Vector3 position)
		{
			// The position is only read; it places the pooled source's GameObject before playback.
			return this.PlaySe3D(CUE_SHEET_SE_SYSTEM, seName, ref position);
		}

		// その他のCueSheet
		public int PlaySe3D(string cueSheetName, string seName, ref Vector3 position)
		{
			return this.PlaySe3DCri(cueSheetName, seName, ref position);
		}

		// システムSEのCueSheet
		public int PlaySe3D(int cueId, ref Vector3 position)
		{
			return this.PlaySe3D(CUE_SHEET_SE_SYSTEM, cueId, ref position);
		}

		// その他のCueSheet
		public int PlaySe3D(string cueSheetName, int cueId, ref Vector3 position)
		{
			return this.PlaySe3DCri(cueSheetName, cueId, ref position);
		}

		// SE停止
		// 再生中のもの全て
		// システムSEのCueSheet
		public void StopSe(string seName = null)
		{
			this.StopSe(CUE_SHEET_SE_SYSTEM, seName);
		}

		// その他のCueSheet
		public void StopSe(string cueSheetName, string seName)
		{
			// Stops only recorded one-shot playbacks whose sheet and cue name both match; looping
			// and 3D SE are not affected.
			this.StopSeCri(cueSheetName, seName);
		}

		// システムSEのCueSheet
		public void StopSe(int seId)
		{
			this.StopSe(CUE_SHEET_SE_SYSTEM, seId);
		}

		// その他のCueSheet
		public void StopSe(string cueSheetName, int cueId)
		{
			// Same as the name form, matching on cueId, which only id-based plays record.
			this.StopSeCri(cueSheetName, cueId);
		}

		// SEループ再生停止
		// システムSEのCueSheet
		public void StopSeLoop(string seName, int fadeOutTime = DEFAULT_FADEOUT_TIME)
		{
			this.StopSeLoop(CUE_SHEET_SE_SYSTEM, seName, fadeOutTime);
		}

		// その他のCueSheet
		public void StopSeLoop(string cueSheetName, string seName, int fadeOutTime = DEFAULT_FADEOUT_TIME)
		{
			this.StopSeLoopCri(cueSheetName, seName, fadeOutTime);
		}

		// 指定IDのループ再生中のみ
		public void StopSeLoop(int index, int fadeOutTime = DEFAULT_FADEOUT_TIME)
		{
			// The index returned by PlaySeLoop; out-of-range values are ignored.
			this.StopSeLoopCri(index, fadeOutTime);
		}

		// ループ再生中のもの全て
		public void StopSeLoop()
		{
			// Every loop slot fades out over DEFAULT_FADEOUT_TIME, whether or not it is in use.
			this.StopSeLoopCri();
		}

		// 3D再生したものを停止
		// その他のCueSheet
		public void StopSe3D(string cueSheetName, string seName)
		{
			this.StopSe3DCri(cueSheetName, seName);
		}

		// 指定IDのみ
		public void StopSe3D(int index)
		{
			// The index returned by PlaySe3D; out-of-range values are ignored.
			this.StopSe3DCri(index);
		}

		// 再生中のもの全て
		public void StopSe3D()
		{
			this.StopSe3DCri();
		}

		// SE一時停止
		// 一回のみの再生が対象
		public void PauseSe()
		{
			// Pauses whole sources of all three SE kinds; BGM and voice are not touched.
			this.PauseSeCri(SE_INDEX_ALL);
			this.PauseSeLoopCri();	// ループが対象
			this.PauseSe3DCri();	// 3Dが対象
		}

		// SE一時停止解除
		// 一回のみの再生が対象
		public void UnPauseSe()
		{
			// Resumes every SE source, including ones that were never paused.
			this.UnPauseSeCri(SE_INDEX_ALL);
			this.UnPauseSeLoopCri();	// ループが対象
			this.UnPauseSe3DCri();	// 3Dが対象
		}

		// SE音量設定
		public void SetVolumeSe(float volume)
		{
			volume = Mathf.Clamp01(volume);

			this.volumeSe = volume;

			// 既存SEの全てを更新対象にする(voiceを除く)
			this.SetVolumeSeCri(this.volumeSe, SE_INDEX_ALL);		// 一回のみの再生が対象
			this.SetVolumeSeLoopCri(this.volumeSe);	// ループが対象
			this.SetVolumeSe3DCri(this.volumeSe);	// 3Dが対象
		}

		// Voice再生
		public void PlayVoice(int playIndex, string voiceName)
		{
			// disableVoice only blocks new voices; voices already playing continue until
			// StopVoice.
			if(this.disableVoice)
				return;
			
			// The voice name is used as both cue sheet and cue name.
			this.PlayVoiceCri(playIndex, voiceName, voiceName);
		}

		public void PlayVoice(int playIndex, string cueSheetName, string cueName)
		{
			if(this.disableVoice)
				return;
				
			this.PlayVoiceCri(playIndex, cueSheetName, cueName);
		}

		// Voice発音中の確認
		public bool IsPlayingVoice(int playIndex, string voiceName)
		{
			return this.IsPlayingVoice(playIndex, voiceName, voiceName);
		}

		public bool IsPlayingVoice(int playIndex, string cueSheetName, string cueName)
		{
			// Reports only voices started with a cue name; id plays store an empty name and are
			// not matched by a named query.
			return this.IsPlayingVoiceCri(playIndex, cueSheetName, cueName);
		}

		// Voice停止
		// 再生中のもの全て
		public void StopVoice(int playIndex = VOICE_INDEX_ALL)
		{
			// The default stops every voice source; a valid index stops just that source.
			this.StopVoiceCri(playIndex);
		}

		// Voice一時停止
		public void PauseVoice()
		{
			this.PauseVoiceCri(VOICE_INDEX_ALL);
		}

		// Voice一時停止解除
		public void UnPauseVoice()
		{
			this.UnPauseVoiceCri(VOICE_INDEX_ALL);
		}

		// Voice音量設定
		public void SetVolumeVoice(float volume)
		{
			volume = Mathf.Clamp01(volume);

			this.volumeVoice = volume;
			// Voice volume is applied to every voice source at once, with no fade.
			this.SetVolumeVoiceCri(this.volumeVoice, VOICE_INDEX_ALL);
		}

		// Voice無効
		public void SetDisableVoice(bool disable)
		{
			this.disableVoice = disable;
		}

		public void SetListenerPosition(Vector3 position)
		{
			// Before Initialize or after OnDestroy there is no listener, and the call does
			// nothing.
			if (this.m_3dListener == null)
				return;

			this.m_3dListener.SetPosition(position.x, position.y, position.z);
			// The new position is committed to the listener by its Update call right after setting
			// it.
			this.m_3dListener.Update();
		}

		public void SetListenerDistanceFactor(float distanceFactor)
		{
			if (this.m_3dListener == null)
				return;

			this.m_3dListener.SetDistanceFactor(distanceFactor);
			// The distance factor is committed by the listener Update in the same way as the
			// position.
			this.m_3dListener.Update();
		}

		// Cri
		private void InitializeCri(string acfPath = "",
			int categorySe = 1,
			int polyphonySeLoop = SOURCE_NUM_SE,
			int polyphonySe3D = SOURCE_NUM_SE,
			int categoryVoice = 1)
		{
			// BGM
			this.m_criBgms = new BgmParamCri[SOURCE_NUM_BGM];
			// BGM slots live on the manager's own GameObject with 3D positioning off.
			for (int i = 0; i < this.m_criBgms.Length; ++i)
			{
				this.m_criBgms[i].atomSource = this.gameObject.AddComponent<CriAtomSource>();
				this.m_criBgms[i].atomSource.use3dPositioning = false;
			}

			// The capacity only presizes the dictionary; more cue names can still be stored.
			this.m_criBgmLastTimeDic = new Dictionary<string, float>(128);

			// Environment BGM gets its own two slots, so it plays alongside the main BGM.
			this.m_criEnvironmentBgms = new BgmParamCri[SOURCE_NUM_ENVIRONMENT_BGM];
			for (int i = 0; i < this.m_criEnvironmentBgms.Length; ++i)
			{
				this.m_criEnvironmentBgms[i].atomSource = this.gameObject.AddComponent<CriAtomSource>();
				this.m_criEnvironmentBgms[i].atomSource.use3dPositioning = false;
			}

			// SE
			this.m_atomSourceSe = new CriAtomSource[categorySe];
			// One non-looping, non-3D source per SE category.
			for (int i = 0; i < categorySe; ++i)
			{
				CriAtomSource atomSource = this.gameObject.AddComponent<CriAtomSource>();
				atomSource.use3dPositioning = false;
				atomSource.loop = false;
				this.m_atomSourceSe[i] = atomSource;
			}

			// SE ループ
			this.m_atomSourceSeLoop = new CriAtomSourceLoop[polyphonySeLoop];
			// Loop sources do not auto-play, loop by default, and get a fader attached, which the
			// fade-out set in CriAtomSourceLoop.Stop acts on.
			for (int i = 0; i < polyphonySeLoop; ++i)
			{
				CriAtomSourceLoop atomSourceLoop = new CriAtomSourceLoop();
				atomSourceLoop.m_atomSource = this.gameObject.AddComponent<CriAtomSource>();
				atomSourceLoop.m_atomSource.playOnStart = false;
				atomSourceLoop.m_atomSource.loop = true;
				atomSourceLoop.m_atomSource.player.AttachFader();
				this.m_atomSourceSeLoop[i] = atomSourceLoop;
			}

			this.m_atomSourceSe3D = new CriAtomSource3D[polyphonySe3D];
			for (int i = 0; i < polyphonySe3D; ++i)
			{
				CriAtomSource3D atomSource3D = new CriAtomSource3D();
				// Each 3D source gets its own child GameObject, named with its index, so
				// positioning one slot moves no other.
				atomSource3D.m_gameObject = new GameObject();
				atomSource3D.m_gameObject.name = "CriAtomSource3D_" + i;
				atomSource3D.m_gameObject.transform.SetParent(this.transform);
				atomSource3D.m_atomSource = atomSource3D.m_gameObject.AddComponent<CriAtomSource>();
				atomSource3D.m_atomSource.playOnStart = false;
				atomSource3D.m_atomSource.use3dPositioning = true;
				atomSource3D.m_atomSource.loop = false;
				atomSource3D.m_atomSource.player.AttachFader();
				// 3D stops always fade out over DEFAULT_FADEOUT_TIME milliseconds, because
				// CriAtomSource3D.Stop does not change it.
				atomSource3D.m_atomSource.player.SetFadeOutTime(DEFAULT_FADEOUT_TIME);
				this.m_atomSourceSe3D[i] = atomSource3D;
			}

			// Voice
			this.m_atomSourceVoice = new CriAtomSource[categoryVoice];
			// One non-looping source per voice index, so playIndex selects a source directly.
			for (int i = 0; i < categoryVoice; ++i)
			{
				CriAtomSource atomSource = this.gameObject.AddComponent<CriAtomSource>();
				atomSource.use3dPositioning = false;
				atomSource.loop = false;
				this.m_atomSourceVoice[i] = atomSource;
			}

			// The ACF is registered only when a path is given; Initialize always passes one.
			if (!acfPath.IsNullOrEmpty())
			{
				// Pathオブジェクト
				CriFsBinder binder = null;
				// A null binder is passed as the binder argument.
				CriAtomEx.RegisterAcf(binder, acfPath);
			}
		}

		private void UpdateCri()
		{
			// BGM
			// StopReserveフラグが立っていれば停止させる
			if (!this.m_criBgms.IsNullOrEmpty())
			{
				for (int i = 0; i < this.m_criBgms.Length; ++i)
				{
					// Empty slots and paused slots are skipped, so a paused track is never taken
					// as ended and its sheet is kept.
					if (this.m_criBgms[i].IsInvalid() ||
						this.m_criBgms[i].IsPause())
						continue;

					// The fade runs before the end check, so a slot stopped by its fade-out this
					// frame is released on a later frame, once its status shows it idle.
					this.m_criBgms[i].Update();
					if (this.m_criBgms[i].CheckPlayEnd())
					{
						// Releases this slot's cue sheet reference, and then clears the name so
						// IsInvalid skips the slot and the release is not repeated.
						this.RemoveCueSheet(this.m_criBgms[i].atomSource.cueSheet);
						this.m_criBgms[i].atomSource.cueSheet = string.Empty;
					}
				}
			}

			// BGM
			// StopReserveフラグが立っていれば停止させる
			if (!this.m_criEnvironmentBgms.IsNullOrEmpty())
			{
				// Environment slots follow the same advance, end-check and release steps as the
				// main BGM slots.
				for (int i = 0; i < this.m_criEnvironmentBgms.Length; ++i)
				{
					if (this.m_criEnvironmentBgms[i].IsInvalid() ||
						this.m_criEnvironmentBgms[i].IsPause())
						continue;

					this.m_criEnvironmentBgms[i].Update();
					if (this.m_criEnvironmentBgms[i].CheckPlayEnd())
					{
						this.RemoveCueSheet(this.m_criEnvironmentBgms[i].atomSource.cueSheet);
						this.m_criEnvironmentBgms[i].atomSource.cueSheet = string.Empty;
					}
				}
			}
			
			// SE
			// 再生終了リストから削除
			if (!this.m_criSes.IsNullOrEmpty())
			{
				// Finished one-shots are purged each frame, so name and id stops search mostly
				// live playbacks.
				this.m_criSes.RemoveAll(element => element.playback.GetStatus() == CriAtomExPlayback.Status.Removed);
			}

			// SEループ
			if (!this.m_atomSourceSeLoop.IsNullOrEmpty())
			{
				// A used loop slot is freed as soon as its source is neither playing nor
				// preparing, whether it was stopped or paused. A paused slot can therefore be
				// handed out again by GetFreeSeLoopSource.
				for (int i = 0; i < this.m_atomSourceSeLoop.Length; ++i)
				{
					if (!this.m_atomSourceSeLoop[i].m_isUsed)
						continue;

					// 再生中はスキップ
					if (this.m_atomSourceSeLoop[i].m_atomSource.status == CriAtomSource.Status.Playing ||
						this.m_atomSourceSeLoop[i].m_atomSource.status == CriAtomSource.Status.Prep)
						continue;

					this.m_atomSourceSeLoop[i].m_isUsed = false;
				}
			}
			
			// SE 3D
			if (!this.m_atomSourceSe3D.IsNullOrEmpty())
			{
				// 3D slots are freed by the same status rule as loop slots, so a cue that ends on
				// its own frees its slot too.
				for (int i = 0; i < this.m_atomSourceSe3D.Length; ++i)
				{
					if (!this.m_atomSourceSe3D[i].m_isUsed)
						continue;

					// 再生中はスキップ
					if (this.m_atomSourceSe3D[i].m_atomSource.status == CriAtomSource.Status.Playing ||
						this.m_atomSourceSe3D[i].m_atomSource.status == CriAtomSource.Status.Prep)
						continue;

					this.m_atomSourceSe3D[i].m_isUsed = false;
				}
			}

			// Voiceリストから削除
			if (!this.m_criVoices.IsNullOrEmpty())
			{
				// Finished voice records are purged, so IsPlayingVoiceCri sees mostly live
				// playbacks.
				this.m_criVoices.RemoveAll(element => element.playback.GetStatus() == CriAtomExPlayback.Status.Removed);
			}
		}

		// ルーティングするCueSheetを追加
		// ダウンロードを行った際、ダウンロード前の同じ名前のCueSheetが追加されており
		// 再生成ができないため対応
		public void AddCueSheet(string cueSheetName, string acbPath, string awbPath = null)
		{
			// The count rises only when both the library and the dictionary know the name. If the
			// dictionary has it but the library does not, as after a failed bundled load, the
			// sheet is registered again and its count starts over at 1.
			if (CriAtom.GetCueSheet(cueSheetName) != null &&
				this.m_cueSheetDic.ContainsKey(cueSheetName))
			{
				// 使用数を追加
				this.m_cueSheetDic[cueSheetName]++;
				return;
			}

			// 始まりの/を取る
			acbPath = acbPath.TrimStart('/');
			// SE sheets pass no .awb path, so only a non-empty one is trimmed.
			if (!awbPath.IsNullOrEmpty())
				awbPath = awbPath.TrimStart('/');

			// Pathオブジェクト
			CriFsBinder binder = null;
			// A null binder is passed as the binder argument.
			CriAtom.AddCueSheet(cueSheetName, acbPath, awbPath, binder);
			// Assigning 1 here overwrites any stale count left for the same name.
			this.m_cueSheetDic[cueSheetName] = 1;
		}

		public void RemoveCueSheet(string cueSheetName)
		{
			// Empty names come from cleared or never-used slots, and releasing them is a no-op.
			if (cueSheetName.IsNullOrEmpty())
				return;

			// Names never added through AddCueSheet are ignored, so the library is never asked to
			// remove them from here.
			if (!this.m_cueSheetDic.ContainsKey(cueSheetName))
				return;

			// With a count of 2 the sheet stays registered at 1; with a count of 1 it reaches 0
			// and is unregistered and forgotten.
			this.m_cueSheetDic[cueSheetName]--;
			if (this.m_cueSheetDic[cueSheetName] > 0)
				return;

			CriAtom.RemoveCueSheet(cueSheetName);
			this.m_cueSheetDic.Remove(cueSheetName);
		}

		// BGM再生
		private void PlayBgmCri(string cueName, float fadeTime,
			bool loop, float volume, bool replay, bool resumeLastTime)
		{
			// The BGM cue sheet is named after the cue. If AddBgmCueSheet could not register it,
			// nothing plays and playingBgmNameCri keeps its old value.
			if (this.m_criBgms.IsNullOrEmpty())
				return;

			if (CriAtom.GetCueSheet(cueName) == null)
				return;

			float startTime = 0f;
			// Resume uses the last stop position only when one was recorded for this cue name;
			// otherwise playback starts at 0.
			if (resumeLastTime &&
				this.m_criBgmLastTimeDic.ContainsKey(cueName))
			{
				startTime = this.m_criBgmLastTimeDic[cueName];
			}

			// If the active slot is busy, the other slot is chosen (0 becomes 1 and 1 becomes 0)
			// and the old one fades out. StopBgmCri must run before m_criBgmIndex changes, because
			// it acts on the slot that index still names.
			int index = this.m_criBgmIndex;
			if(this.m_criBgms[index].IsPlaying())
			{
				index = ~this.m_criBgmIndex & 1;
				this.StopBgmCri(fadeTime);
			}

			// The slot's previous sheet is read before Play overwrites it, so its reference can be
			// released afterwards.
			string oldCueSheet = this.m_criBgms[index].atomSource.cueSheet;
			// The new track always fades in from 0 to the requested volume; a fadeTime of 0 or
			// less sets the volume at once.
			this.m_criBgms[index].SetVolume(0f, volume, fadeTime);
			this.m_criBgms[index].Play(cueName, cueName, loop, startTime);
			// Replaying the same BGM on the same slot nets out: AddBgmCueSheet added one reference
			// and this releases one.
			this.RemoveCueSheet(oldCueSheet);
			this.playingBgmNameCri = cueName;
			
			this.m_criBgmIndex = index;
		}

		private void StopBgmCri(float fadeTime)
		{
			// Does nothing if the active slot is idle, so no resume position is recorded for a
			// track that has already ended.
			if (this.m_criBgms.IsNullOrEmpty())
				return;

			if (!this.m_criBgms[this.m_criBgmIndex].IsPlaying())
				return;

			// 停止した場所を判定
			this.m_criBgmLastTimeDic[this.m_criBgms[this.m_criBgmIndex].atomSource.cueName] = this.m_criBgms[this.m_criBgmIndex].atomSource.time / 1000;
					
			// The stop position is recorded before stopping: atomSource.time is divided by 1000 to
			// get seconds, matching the seconds Play takes. A fadeTime of 0 or less then stops at
			// once; otherwise the fade-out below is used.
			if (fadeTime <= 0f)
			{
				this.m_criBgms[this.m_criBgmIndex].atomSource.Stop();
			}
			else
			{
				// The fade starts from the current volume and ends at 0 with stopReserve set, so
				// UpdateCri stops the slot and then releases its sheet.
				this.m_criBgms[this.m_criBgmIndex].SetVolume(this.m_criBgms[this.m_criBgmIndex].atomSource.volume, 0f, fadeTime, true);
			}
		}

		private void PauseBgmCri()
		{
			if (this.m_criBgms.IsNullOrEmpty())
				return;

			// Both slots are paused, so a track still fading out freezes too.
			for (int i = 0; i < this.m_criBgms.Length; ++i)
			{
				this.m_criBgms[i].Pause();
			}
		}

		private void UnPauseBgmCri()
		{
			if (this.m_criBgms.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_criBgms.Length; ++i)
			{
				// Each slot is resumed only if it reports being paused.
				this.m_criBgms[i].UnPause();
			}
		}

		private void SetVolumeBgmCri(float volume, float fadeTime)
		{
			if (this.m_criBgms.IsNullOrEmpty())
				return;

			// Without a recorded BGM name there is nothing to adjust, so the volume is only stored
			// in volumeBgm.
			if (this.playingBgmNameCri.IsNullOrEmpty())
				return;

			// The fade runs from the slot's current volume to the new one, so changing the volume
			// mid-fade continues smoothly.
			this.m_criBgms[this.m_criBgmIndex].SetVolume(this.m_criBgms[this.m_criBgmIndex].atomSource.volume, volume, fadeTime);
		}
		
		// BGM再生
		private void PlayEnvironmentBgmCri(string cueName, float fadeTime,
			bool loop, float volume, bool replay)
		{
			if (this.m_criEnvironmentBgms.IsNullOrEmpty())
				return;

			if (CriAtom.GetCueSheet(cueName) == null)
				return;

			// Environment tracks always start at 0 and have no resume option.
			float startTime = 0f;
			int index = this.m_criEnvironmentBgmIndex;
			if(this.m_criEnvironmentBgms[index].IsPlaying())
			{
				// Same two-slot flip as the main BGM; StopEnvironmentBgmCri must run before the
				// index changes.
				index = ~this.m_criEnvironmentBgmIndex & 1;
				this.StopEnvironmentBgmCri(fadeTime);
			}

			string oldCueSheet = this.m_criEnvironmentBgms[index].atomSource.cueSheet;
			this.m_criEnvironmentBgms[index].SetVolume(0f, volume, fadeTime);
			this.m_criEnvironmentBgms[index].Play(cueName, cueName, loop, startTime);
			// Releases the reference held by whatever sheet this slot played before.
			this.RemoveCueSheet(oldCueSheet);
			this.playingEnvironmentBgmNameCri = cueName;
			
			this.m_criEnvironmentBgmIndex = index;
		}

		private void StopEnvironmentBgmCri(float fadeTime)
		{
			if (this.m_criEnvironmentBgms.IsNullOrEmpty())
				return;

			// Unlike StopBgmCri, no stop position is recorded here.
			if (!this.m_criEnvironmentBgms[this.m_criEnvironmentBgmIndex].IsPlaying())
				return;
					
			// A fadeTime of 0 or less stops at once; otherwise the slot fades to 0 and UpdateCri
			// stops it and releases its sheet.
			if (fadeTime <= 0f)
			{
				this.m_criEnvironmentBgms[this.m_criEnvironmentBgmIndex].atomSource.Stop();
			}
			else
			{
				this.m_criEnvironmentBgms[this.m_criEnvironmentBgmIndex].SetVolume(this.m_criEnvironmentBgms[this.m_criEnvironmentBgmIndex].atomSource.volume, 0f, fadeTime, true);
			}
		}

		private void PauseEnvironmentBgmCri()
		{
			if (this.m_criEnvironmentBgms.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_criEnvironmentBgms.Length; ++i)
			{
				this.m_criEnvironmentBgms[i].Pause();
			}
		}

		private void UnPauseEnvironmentBgmCri()
		{
			if (this.m_criEnvironmentBgms.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_criEnvironmentBgms.Length; ++i)
			{
				this.m_criEnvironmentBgms[i].UnPause();
			}
		}

		private void SetVolumeEnvironmentBgmCri(float volume, float fadeTime)
		{
			// As for the main BGM, only an active environment track with a recorded name fades to
			// the new volume.
			if (this.m_criEnvironmentBgms.IsNullOrEmpty())
				return;

			if (this.playingEnvironmentBgmNameCri.IsNullOrEmpty())
				return;

			this.m_criEnvironmentBgms[this.m_criEnvironmentBgmIndex].SetVolume(this.m_criEnvironmentBgms[this.m_criEnvironmentBgmIndex].atomSource.volume, volume, fadeTime);
		}

		// 一回のみ再生
		private void PlaySeCri(string cueSheetName, string cueName, int category = 0)
		{
			// The sheet must already be registered; unknown sheets or categories drop the sound
			// silently.
			if (this.m_atomSourceSe.IsNullOrEmpty())
				return;

			// CueSheetが登録されていない場合は発音させない
			if (CriAtom.GetCueSheet(cueSheetName) == null)
				return;

			// Only categories with a source play; with two sources created, System and Normal pass
			// and Max is dropped.
			if (category < 0 || m_atomSourceSe.Length <= category)
				return;

			// The category source switches to this sheet on every call, so one source serves cues
			// from many sheets.
			this.m_atomSourceSe[category].cueSheet = cueSheetName;

			// The returned playback is recorded so StopSe by name can stop this sound while
			// leaving others on the same source playing.
			CriAtomExPlayback playback = this.m_atomSourceSe[category].Play(cueName);
			this.AddSeCri(playback, cueSheetName, cueName);
		}

		// 一回のみ再生
		private void PlaySeCri(string cueSheetName, int cueId, int category = 0)
		{
			if (this.m_atomSourceSe.IsNullOrEmpty())
				return;

			// CueSheetが登録されていない場合は発音させない
			if (CriAtom.GetCueSheet(cueSheetName) == null)
				return;

			if (category < 0 || m_atomSourceSe.Length <= category)
				return;

			this.m_atomSourceSe[category].cueSheet = cueSheetName;

			CriAtomExPlayback playback = this.m_atomSourceSe[category].Play(cueId);
			// Id plays record an empty cue name, so only the cueId stop form can find them.
			this.AddSeCri(playback, cueSheetName, string.Empty, cueId);
		}

		// ループ再生
		// 戻り値の int は確保した SE ループのインデックス (失敗時は -1)
		private int PlaySeLoopCri(string cueSheetName, string cueName, Action<CriAtomSource> playCallback = null)
		{
			// CueSheetが登録されていない場合は発音させない
			if (CriAtom.GetCueSheet(cueSheetName) == null)
				return -1;

			// The result is -1 when the sheet is unknown or all loop slots are claimed, for
			// example with all eight in use.
			int seLoopIndex = -1;
			CriAtomSourceLoop atomSourceLoop = this.GetFreeSeLoopSource(out seLoopIndex);
			if (atomSourceLoop == null)
				return -1;

			atomSourceLoop.m_atomSource.cueSheet = cueSheetName;
			// The playback is stored, and the slot is claimed until UpdateCri sees it stopped.
			atomSourceLoop.m_playback = atomSourceLoop.m_atomSource.Play(cueName);
			atomSourceLoop.m_isUsed = true;

			// The started source is handed to the caller's playCallback through Call.
			playCallback.Call(atomSourceLoop.m_atomSource);

			return seLoopIndex;
		}

		// ループ再生
		// 戻り値の int は確保した SE ループのインデックス (失敗時は -1)
		private int PlaySeLoopCri(string cueSheetName, int cueId, Action<CriAtomSource> playCallback = null)
		{
			// CueSheetが登録されていない場合は発音させない
			if (CriAtom.GetCueSheet(cueSheetName) == null)
				return -1;

			int seLoopIndex = -1;
			CriAtomSourceLoop atomSourceLoop = this.GetFreeSeLoopSource(out seLoopIndex);
			if (atomSourceLoop == null)
				return -1;

			atomSourceLoop.m_atomSource.cueSheet = cueSheetName;
			atomSourceLoop.m_playback = atomSourceLoop.m_atomSource.Play(cueId);
			// Storing the cue id lets StopSeLoop by cueId find this slot; the name form does not
			// set it.
			atomSourceLoop.m_cueId = cueId;
			atomSourceLoop.m_isUsed = true;

			playCallback.Call(atomSourceLoop.m_atomSource);

			return seLoopIndex;
		}

		// 3D再生
		// 戻り値の int は確保した SE 3D のインデックス (失敗時は -1)
		private int PlaySe3DCri(string cueSheetName, string cueName, ref Vector3 position)
		{
			// CueSheetが登録されていない場合は発音させない
			if (CriAtom.GetCueSheet(cueSheetName) == null)
				return -1;

			// The result is -1 when the sheet is unknown or all sixteen 3D slots are claimed.
			int sePlayIndex = -1;
			CriAtomSource3D atomSource3D = this.GetFreeSe3DSource(out sePlayIndex);
			if (atomSource3D == null)
				return -1;

			atomSource3D.m_atomSource.cueSheet = cueSheetName;
			// The position goes on the slot's own GameObject before playback starts.
			atomSource3D.m_gameObject.transform.position = position;
			// The listener is attached on every play, so each 3D sound is heard relative to
			// m_3dListener.
			atomSource3D.m_atomSource.player.Set3dListener(this.m_3dListener);
			atomSource3D.m_playback = atomSource3D.m_atomSource.Play(cueName);
			atomSource3D.m_isUsed = true;

			return sePlayIndex;
		}

		// 3D再生
		// 戻り値の int は確保した SE 3D のインデックス (失敗時は -1)
		private int PlaySe3DCri(string cueSheetName, int cueId, ref Vector3 position)
		{
			// CueSheetが登録されていない場合は発音させない
			if (CriAtom.GetCueSheet(cueSheetName) == null)
				return -1;

			int sePlayIndex = -1;
			CriAtomSource3D atomSource3D = this.GetFreeSe3DSource(out sePlayIndex);
			if (atomSource3D == null)
				return -1;

			atomSource3D.m_atomSource.cueSheet = cueSheetName;
			atomSource3D.m_gameObject.transform.position = position;
			atomSource3D.m_atomSource.player.Set3dListener(this.m_3dListener);
			// Storing the cue id lets the cueId stop form match this slot.
			atomSource3D.m_playback = atomSource3D.m_atomSource.Play(cueId);
			atomSource3D.m_cueId = cueId;
			atomSource3D.m_isUsed = true;

			return sePlayIndex;
		}

		private void AddSeCri(CriAtomExPlayback playback, string cueSheetName, string cueName, int cueId = -1)
		{
			// Records are appended without deduplication, so the same cue played twice gives two
			// records, and a stop by name stops both.
			this.m_criSes.Add(new SeParamCri
			{
				playback = playback,
				cueSheetName = cueSheetName,
				cueName = cueName,
				cueId = cueId
			});
		}

		private void StopSeCri(int category = SE_INDEX_ALL)
		{
			if (this.m_atomSourceSe.IsNullOrEmpty())
				return;

			//再生中のものすべて
			if (category <= SE_INDEX_ALL)
			{
				for (int n = 0; n < this.m_atomSourceSe.Length; ++n)
				{
					this.m_atomSourceSe[n].Stop();
				}
			}
			else
			{
				if (this.m_atomSourceSe.Length <= category)
					return;
				//特定カテゴリ
				this.m_atomSourceSe[category].Stop();
			}
		}

		// Cue名による指定
		private void StopSeCri(string cueSheetName, string cueName)
		{
			// An empty record list means there is nothing to stop.
			if (this.m_criSes.IsNullOrEmpty())
				return;

			// 一回の再生のみが対象
			for (int i = 0; i < this.m_criSes.Count; ++i)
			{
				// Both the sheet and the cue name must match, so equal cue names on different
				// sheets are kept apart.
				if (this.m_criSes[i].cueSheetName != cueSheetName ||
					this.m_criSes[i].cueName != cueName)
					continue;
				
				// Only the matching playback is stopped; other sounds on the same category source
				// continue.
				this.m_criSes[i].playback.Stop();
			}

			// 再生終了リストから削除
			this.m_criSes.RemoveAll(element => element.playback.GetStatus() == CriAtomExPlayback.Status.Removed);
		}

		private void StopSeLoopCri()
		{
			if (this.m_atomSourceSeLoop.IsNullOrEmpty())
				return;

			// Stops every loop slot with the default fade, whether or not it is claimed.
			for (int i = 0; i < this.m_atomSourceSeLoop.Length; ++i)
			{
				this.m_atomSourceSeLoop[i].Stop(false, DEFAULT_FADEOUT_TIME);
			}
		}

		private void StopSe3DCri()
		{
			if (this.m_atomSourceSe3D.IsNullOrEmpty())
				return;

			// Stops every 3D slot with the fade-out set at setup.
			for (int i = 0; i < this.m_atomSourceSe3D.Length; ++i)
			{
				this.m_atomSourceSe3D[i].Stop();
			}
		}

		// cueIdによる指定
		private void StopSeCri(string cueSheetName, int cueId)
		{
			if (this.m_criSes.IsNullOrEmpty())
				return;

			// 一回の再生のみが対象
			for (int i = 0; i < this.m_criSes.Count; ++i)
			{
				// Matches only records created by cueId plays, because name plays store cueId -1.
				if (this.m_criSes[i].cueSheetName != cueSheetName ||
					this.m_criSes[i].cueId != cueId)
					continue;

				this.m_criSes[i].playback.Stop();
			}

			// 再生終了リストから削除
			this.m_criSes.RemoveAll(element => element.playback.GetStatus() == CriAtomExPlayback.Status.Removed);
		}

		private void StopSeLoopCri(string cueSheetName, string cueName, int fadeOutTime = DEFAULT_FADEOUT_TIME)
		{
			if (this.m_atomSourceSeLoop.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_atomSourceSeLoop.Length; ++i)
			{
				// Matches on the source's current sheet and cue name, so a slot that last played
				// that cue is stopped again even if it has already ended.
				if (this.m_atomSourceSeLoop[i].m_atomSource.cueSheet != cueSheetName ||
					this.m_atomSourceSeLoop[i].m_atomSource.cueName != cueName)
					continue;

				this.m_atomSourceSeLoop[i].Stop(false, fadeOutTime);
			}
		}

		private void StopSeLoopCri(string cueSheetName, int cueId, int fadeOutTime = DEFAULT_FADEOUT_TIME)
		{
			if (this.m_atomSourceSeLoop.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_atomSourceSeLoop.Length; ++i)
			{
				// Matches on the slot's stored cueId, which Stop resets to -1, so a slot that was
				// already stopped by id no longer matches.
				if (this.m_atomSourceSeLoop[i].m_atomSource.cueSheet != cueSheetName ||
					this.m_atomSourceSeLoop[i].m_cueId != cueId)
					continue;

				this.m_atomSourceSeLoop[i].Stop(false, fadeOutTime);
			}
		}

		private void StopSeLoopCri(int index, int fadeOutTime = DEFAULT_FADEOUT_TIME)
		{
			if (this.m_atomSourceSeLoop.IsNullOrEmpty())
				return;

			// Indices outside the pool, including the -1 failure result of PlaySeLoop, are
			// ignored.
			if (index < 0 || index >= this.m_atomSourceSeLoop.Length)
				return;

			this.m_atomSourceSeLoop[index].Stop(false, fadeOutTime);
		}

		private void StopSe3DCri(string cueSheetName, string cueName)
		{
			if (this.m_atomSourceSe3D.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_atomSourceSe3D.Length; ++i)
			{
				// Matches on the source's current sheet and cue name, as the loop version does.
				if (this.m_atomSourceSe3D[i].m_atomSource.cueSheet != cueSheetName ||
					this.m_atomSourceSe3D[i].m_atomSource.cueName != cueName)
					continue;

				this.m_atomSourceSe3D[i].Stop();
			}
		}

		private void StopSe3DCri(string cueSheetName, int cueId)
		{
			if (this.m_atomSourceSe3D.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_atomSourceSe3D.Length; ++i)
			{
				if (this.m_atomSourceSe3D[i].m_atomSource.cueSheet != cueSheetName ||
					this.m_atomSourceSe3D[i].m_cueId != cueId)
					continue;

				this.m_atomSourceSe3D[i].Stop();
			}
		}

		private void StopSe3DCri(int index)
		{
			if (this.m_atomSourceSe3D.IsNullOrEmpty())
				return;

			// Indices outside the pool, including the -1 failure result of PlaySe3D, are ignored.
			if (index < 0 || index >= this.m_atomSourceSe3D.Length)
				return;

			this.m_atomSourceSe3D[index].Stop();
		}

		// SE Pause
		private void PauseSeCri(int category = SE_INDEX_ALL)
		{
			if (this.m_atomSourceSe.IsNullOrEmpty())
				return;

			//再生中のものすべて
			if (category <= SE_INDEX_ALL)
			{
				for (int n = 0; n < this.m_atomSourceSe.Length; ++n)
				{
					this.m_atomSourceSe[n].Pause(true);
				}
			}
			else
			{
				if (this.m_atomSourceSe.Length <= category)
					return;
				//特定カテゴリ
				this.m_atomSourceSe[category].Pause(true);
			}
		}

		private void PauseSeLoopCri()
		{
			if (this.m_atomSourceSeLoop.IsNullOrEmpty())
				return;

			// Pauses every loop source. UpdateCri then frees the paused slots, because a paused
			// status is neither Playing nor Prep.
			for (int i = 0; i < this.m_atomSourceSeLoop.Length; ++i)
			{
				this.m_atomSourceSeLoop[i].m_atomSource.Pause(true);
			}
		}

		private void PauseSe3DCri()
		{
			if (this.m_atomSourceSe3D.IsNullOrEmpty())
				return;

			// Pauses every 3D source, and these slots are freed by UpdateCri on the same status
			// rule.
			for (int i = 0; i < this.m_atomSourceSe3D.Length; ++i)
			{
				this.m_atomSourceSe3D[i].m_atomSource.Pause(true);
			}
		}


		// SE UnPause
		private void UnPauseSeCri(int category = SE_INDEX_ALL)
		{
			if (this.m_atomSourceSe.IsNullOrEmpty())
				return;

			//再生中のものすべて
			if (category <= SE_INDEX_ALL)
			{
				for (int n = 0; n < this.m_atomSourceSe.Length; ++n)
				{
					this.m_atomSourceSe[n].Pause(false);
				}
			}
			else
			{
				if (this.m_atomSourceSe.Length <= category)
					return;
				//特定カテゴリ
				this.m_atomSourceSe[category].Pause(false);
			}
		}

		private void UnPauseSeLoopCri()
		{
			if (this.m_atomSourceSeLoop.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_atomSourceSeLoop.Length; ++i)
			{
				this.m_atomSourceSeLoop[i].m_atomSource.Pause(false);
			}
		}

		private void UnPauseSe3DCri()
		{
			if (this.m_atomSourceSe3D.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_atomSourceSe3D.Length; ++i)
			{
				this.m_atomSourceSe3D[i].m_atomSource.Pause(false);
			}
		}

		// SE音量設定
		private void SetVolumeSeCri(float volume, int category = SE_INDEX_ALL)
		{
			if (this.m_atomSourceSe.IsNullOrEmpty())
				return;

			// 指定音量を更新対象にする(指定カテゴリ)
			// ただし、すべてのカテゴリが対象のとき
			if (category <= SE_INDEX_ALL)
			{
				for (int j = 0; j < this.m_atomSourceSe.Length; ++j)
				{
					this.m_atomSourceSe[j].volume = volume;
				}
			}
			// 指定カテゴリが対象
			else
			{
				if (this.m_atomSourceSe.Length <= category)
					return;

				this.m_atomSourceSe[category].volume = volume;
			}
		}

		private void SetVolumeSeLoopCri(float volume)
		{
			if (this.m_atomSourceSeLoop.IsNullOrEmpty())
				return;

			// Loop volume is set on every slot, idle ones too, so later loops start at this level.
			for (int i = 0; i < this.m_atomSourceSeLoop.Length; ++i)
			{
				this.m_atomSourceSeLoop[i].m_atomSource.volume = volume;
			}
		}

		private void SetVolumeSe3DCri(float volume)
		{
			if (this.m_atomSourceSe3D.IsNullOrEmpty())
				return;

			// 3D volume is set on every slot in the same way.
			for (int i = 0; i < this.m_atomSourceSe3D.Length; ++i)
			{
				this.m_atomSourceSe3D[i].m_atomSource.volume = volume;
			}
		}

		// 空いているSEループソースを返す
		private CriAtomSourceLoop GetFreeSeLoopSource(out int index)
		{
			// The search returns the lowest-indexed free slot and its index, or null with index -1
			// when every slot is claimed.
			index = -1;
			if (this.m_atomSourceSeLoop.IsNullOrEmpty())
				return null;

			CriAtomSourceLoop atomSourceLoop = null;
			for (int i = 0; i < this.m_atomSourceSeLoop.Length; ++i)
			{
				if (this.m_atomSourceSeLoop[i].m_isUsed)
					continue;

				atomSourceLoop = this.m_atomSourceSeLoop[i];
				index = i;
				break;
			}

			return atomSourceLoop;
		}

		// 空いているSE 3Dソースを返す
		private CriAtomSource3D GetFreeSe3DSource(out int index)
		{
			// Same lowest-index-first search over the 3D pool, returning null with index -1 when
			// all slots are claimed.
			index = -1;
			if (this.m_atomSourceSe3D.IsNullOrEmpty())
				return null;

			CriAtomSource3D atomSource3D = null;
			for (int i = 0; i < this.m_atomSourceSe3D.Length; ++i)
			{
				if (this.m_atomSourceSe3D[i].m_isUsed)
					continue;

				atomSource3D = this.m_atomSourceSe3D[i];
				index = i;
				break;
			}

			return atomSource3D;
		}

		/// <summary>
		/// Each voice index owns one source, so a new voice on an index cuts off the previous one
		/// there.
		/// </summary>
		private void PlayVoiceCri(int playIndex, string cueSheetName, string cueName)
		{
			// CueSheetが登録されていない場合は発音させない
			if (CriAtom.GetCueSheet(cueSheetName) == null)
				return;

			// An index outside the voice sources, such as -1 or 20 with twenty sources, drops the
			// voice.
			if (playIndex < 0 || this.m_atomSourceVoice.Length <= playIndex)
				return;

			//同じケーブのボイスは止める。
			this.StopVoiceCri(playIndex);

			// The source switches to this voice's sheet before Play, and the playback is recorded
			// for IsPlayingVoice.
			this.m_atomSourceVoice[playIndex].cueSheet = cueSheetName;
			CriAtomExPlayback playback = this.m_atomSourceVoice[playIndex].Play(cueName);
			this.AddVoiceCri(playback, playIndex, cueSheetName, cueName);
		}

		private void PlayVoiceCri(int playIndex, string cueSheetName, int cueId)
		{
			// CueSheetが登録されていない場合は発音させない
			if (CriAtom.GetCueSheet(cueSheetName) == null)
				return;

			if (playIndex < 0 || this.m_atomSourceVoice.Length <= playIndex)
				return;

			this.StopVoiceCri(playIndex);

			this.m_atomSourceVoice[playIndex].cueSheet = cueSheetName;
			CriAtomExPlayback playback = this.m_atomSourceVoice[playIndex].Play(cueId);
			// Id plays record an empty cue name, so a named IsPlayingVoice query never matches
			// them.
			this.AddVoiceCri(playback, playIndex, cueSheetName, string.Empty, cueId);
		}

		private bool IsPlayingVoiceCri(int playIndex, string cueSheetName, string cueName)
		{
			// Returns the state of the first record matching index, sheet and name. Since records
			// are purged each frame, a match usually means the voice is still live.
			bool isPlaying = false;

			if (this.m_criVoices.IsNullOrEmpty())
				return isPlaying;

			for (int i = 0; i < this.m_criVoices.Count; ++i)
			{
				if (this.m_criVoices[i].playIndex != playIndex ||
					this.m_criVoices[i].cueSheetName != cueSheetName ||
					this.m_criVoices[i].cueName != cueName)
					continue;

				// Treats every status except Removed as playing, including preparation.
				isPlaying = this.m_criVoices[i].playback.status != CriAtomExPlayback.Status.Removed;
				break;
			}

			return isPlaying;
		}

		private void AddVoiceCri(CriAtomExPlayback playback, int playIndex, string cueSheetName, string cueName, int cueId = -1)
		{
			// Each play appends a record, so replaying the same voice leaves the older one in the
			// list until it is purged.
			this.m_criVoices.Add(new VoiceParamCri
			{
				playback = playback,
				playIndex = playIndex,
				cueSheetName = cueSheetName,
				cueName = cueName,
				cueId = cueId
			});
		}

		private void StopVoiceCri(int playIndex = VOICE_INDEX_ALL)
		{
			// Any value of -1 or below stops every voice source; an index at or past the source
			// count is ignored.
			if (playIndex <= VOICE_INDEX_ALL)
			{
				for (int i = 0; i < this.m_atomSourceVoice.Length; ++i)
				{
					this.m_atomSourceVoice[i].Stop();
				}
			}
			else
			{
				if (this.m_atomSourceVoice.Length <= playIndex)
					return;

				this.m_atomSourceVoice[playIndex].Stop();
			}
		}

		private void StopVoiceCri(string cueSheetName, string cueName)
		{
			if (this.m_criVoices.IsNullOrEmpty())
				return;

			// 一回の再生のみが対象
			for (int i = 0; i < this.m_criVoices.Count; ++i)
			{
				// Both the sheet and the cue name must match, as in the SE name stop.
				if (this.m_criVoices[i].cueSheetName != cueSheetName ||
					this.m_criVoices[i].cueName != cueName)
					continue;

				this.m_criVoices[i].playback.Stop();
			}

			// 再生終了リストから削除
			this.m_criVoices.RemoveAll(element => element.playback.GetStatus() == CriAtomExPlayback.Status.Removed);
		}

		private void StopVoiceCri(string cueSheetName, int cueId)
		{
			if (this.m_criVoices.IsNullOrEmpty())
				return;

			// 一回の再生のみが対象
			for (int i = 0; i < this.m_criVoices.Count; ++i)
			{
				// Matches only voices started by id, because name plays store cueId -1.
				if (this.m_criVoices[i].cueSheetName != cueSheetName ||
					this.m_criVoices[i].cueId != cueId)
					continue;

				this.m_criVoices[i].playback.Stop();
			}

			// 再生終了リストから削除
			this.m_criVoices.RemoveAll(element => element.playback.GetStatus() == CriAtomExPlayback.Status.Removed);
		}

		// Voice Pause
		private void PauseVoiceCri(int playIndex = VOICE_INDEX_ALL)
		{
			if (this.m_atomSourceVoice.IsNullOrEmpty())
				return;

			//再生中のものすべて
			if (playIndex <= VOICE_INDEX_ALL)
			{
				for (int n = 0; n < m_atomSourceVoice.Length; ++n)
				{
					m_atomSourceVoice[n].Pause(true);
				}
			}
			else
			{
				if (this.m_atomSourceVoice.Length <= playIndex)
					return;
				//特定のボイス
				this.m_atomSourceVoice[playIndex].Pause(true);
			}
		}

		// Voice UnPause
		private void UnPauseVoiceCri(int playIndex = VOICE_INDEX_ALL)
		{
			if (this.m_atomSourceVoice.IsNullOrEmpty())
				return;

			//再生中のものすべて
			if (playIndex <= VOICE_INDEX_ALL)
			{
				for (int n = 0; n < m_atomSourceVoice.Length; ++n)
				{
					m_atomSourceVoice[n].Pause(false);
				}
			}
			else
			{
				if (this.m_atomSourceVoice.Length <= playIndex)
					return;
				//特定のボイス
				this.m_atomSourceVoice[playIndex].Pause(false);
			}
		}

		//Voice音量設定
		private void SetVolumeVoiceCri(float volume, int playIndex = VOICE_INDEX_ALL)
		{
			if (this.m_atomSourceVoice.IsNullOrEmpty())
				return;

			//再生中のものすべて
			if (playIndex <= VOICE_INDEX_ALL)
			{
				for (int n = 0; n < m_atomSourceVoice.Length; ++n)
				{
					m_atomSourceVoice[n].volume = volume;
				}
			}
			else
			{
				if (this.m_atomSourceVoice.Length <= playIndex)
					return;
				//特定のボイス
				this.m_atomSourceVoice[playIndex].volume = volume;
			}
		}



		#region UnityAudio
		private void InitializeUnity()
		{
			// An AudioListener is added to this object only when none exists anywhere in the
			// scene.
			var listener = FindObjectOfType<AudioListener>();
			if (listener == null) //サンプルシーンなどの初期化時を想定して
				this.gameObject.AddComponent<AudioListener>();

			// The arrays are added in the order BGM, SE, voice, and UpdateUnity walks them in that
			// order.
			this.m_unityAudioList = new List<AudioParamUnity[]>(3);

			// BGM
			this.m_unityBgms = new AudioParamUnity[SOURCE_NUM_BGM];
			for (int i = 0; i < this.m_unityBgms.Length; ++i)
			{
				// BGM sources are added with playOnAwake off, so they sound only when played
				// explicitly.
				this.m_unityBgms[i].playSource = gameObject.AddComponent<AudioSource>();
				this.m_unityBgms[i].playSource.playOnAwake = false;
			}
			this.m_unityAudioList.Add(this.m_unityBgms);

			// SECategory
			this.m_unitySes = new AudioParamUnity[SOURCE_NUM_SE];
			for (int i = 0; i < this.m_unitySes.Length; ++i)
			{
				// SE sources are added the same way, with playOnAwake off.
				this.m_unitySes[i].playSource = gameObject.AddComponent<AudioSource>();
				this.m_unitySes[i].playSource.playOnAwake = false;
			}
			this.m_unityAudioList.Add(this.m_unitySes);

			// Voice
			this.m_unityVoices = new AudioParamUnity[SOURCE_NUM_VOICE];
			for (int i = 0; i < this.m_unityVoices.Length; ++i)
			{
				// Voice sources are added the same way, with playOnAwake off.
				this.m_unityVoices[i].playSource = gameObject.AddComponent<AudioSource>();
				this.m_unityVoices[i].playSource.playOnAwake = false;
			}
			this.m_unityAudioList.Add(this.m_unityVoices);

			// Resume positions are kept separately from the CriAtom path and keyed by clip name.
			this.m_unityBgmLastTimeDic = new Dictionary<string, float>(128);
		}

		private void UpdateUnity()
		{
			if (this.m_unityAudioList.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_unityAudioList.Count; ++i)
			{
				// The array is a reference, so Update and CheckPlayEnd on audioParams[j] change
				// the stored elements in place.
				AudioParamUnity[] audioParams = this.m_unityAudioList[i];

				// StopReserveフラグが立っていれば停止させる
				for (int j = 0; j < audioParams.Length; ++j)
				{
					// Paused slots are skipped, so their fade and finished state stay untouched.
					if (audioParams[j].isPause)
						continue;

					audioParams[j].Update();
					// The reference comparison limits unloading to the BGM array. Because
					// CheckPlayEnd returns true once per finished track, each clip is unloaded
					// once, with false passed to Unload.
					if (audioParams[j].CheckPlayEnd() && audioParams == this.m_unityBgms)
					{
						// リソースのUnload
						ResourcesManager.instance.Unload(audioParams[j].clipName, false);
					}
				}
			}
		}
		#endregion

		#region BGM
		private void PlayBgmUnity(string clipName, float fadeTime,
			bool loop, float volume, bool replay, bool resumeLastTime)
		{
			if (this.m_unityBgms.IsNullOrEmpty())
				return;

			// Skips a request for the clip already reported as playing, unless replay is true.
			if (!replay && clipName == this.playingBgmNameUnity)
				return;

			AudioClip clip = null;
			// A clip that ResourcesManager cannot provide ends the call, and nothing changes.
			if (!ResourcesManager.instance.GetAsset(clipName, out clip))
				return;

			float startTime = 0;
			// Resumes from the recorded time in seconds when asked to and when one exists;
			// otherwise playback starts at 0.
			if (resumeLastTime &&
				this.m_unityBgmLastTimeDic.ContainsKey(clipName))
				startTime = this.m_unityBgmLastTimeDic[clipName];


			int index = this.m_unityBgmIndex;
			// If the active source is playing, the other slot is chosen and the active one fades
			// out before the index changes, as in the CriAtom version.
			if (this.m_unityBgms[index].playSource.isPlaying)
			{
				index = ~this.m_unityBgmIndex & 1;
				this.StopBgmUnity(fadeTime);
			}

			// The new clip fades in from 0 to the given volume.
			this.m_unityBgms[index].SetVolume(0f, volume, fadeTime);
			this.m_unityBgms[index].Play(clip, clipName, loop, startTime);
			this.m_unityBgmIndex = index;
		}

		private void StopBgmUnity(float fadeTime)
		{
			if (this.m_unityBgms.IsNullOrEmpty())
				return;

			// 停止した場所を判定
			this.m_unityBgmLastTimeDic[this.m_unityBgms[this.m_unityBgmIndex].clipName] = this.m_unityBgms[this.m_unityBgmIndex].playSource.time;

			// A fadeTime of 0 or less stops at once; otherwise the fade-out sets stopReserve so
			// UpdateUnity stops the source.
			if (fadeTime <= 0f)
			{
				this.m_unityBgms[this.m_unityBgmIndex].playSource.Stop();
			}
			else
			{
				this.m_unityBgms[this.m_unityBgmIndex].SetVolume(this.m_unityBgms[this.m_unityBgmIndex].playSource.volume, 0f, fadeTime, true);
			}
		}

		private void PauseBgmUnity()
		{
			if (this.m_unityBgms.IsNullOrEmpty())
				return;

			// Every BGM source is paused and marked, idle ones included, so UpdateUnity skips all
			// of them until they are resumed.
			for (int i = 0; i < this.m_unityBgms.Length; ++i)
			{
				if (!this.m_unityBgms[i].isPause)
				{
					this.m_unityBgms[i].playSource.Pause();
					this.m_unityBgms[i].isPause = true;
				}
			}
		}

		private void UnPauseBgmUnity()
		{
			if (this.m_unityBgms.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_unityBgms.Length; ++i)
			{
				// Only sources marked paused are resumed, and their flag is cleared so UpdateUnity
				// handles them again.
				if (this.m_unityBgms[i].isPause)
				{
					this.m_unityBgms[i].playSource.UnPause();
					this.m_unityBgms[i].isPause = false;
				}
			}
		}

		private void SetVolumeBgmUnity(float volume, float fadeTime)
		{
			if (this.m_unityBgms.IsNullOrEmpty())
				return;

			// The fade runs from the active source's current volume, with no check that a clip is
			// loaded.
			this.m_unityBgms[this.m_unityBgmIndex].SetVolume(this.m_unityBgms[this.m_unityBgmIndex].playSource.volume, volume, fadeTime);
		}
		#endregion

		#region SE
		private void PlaySeUnity(string clipName, float volume)
		{
			if (this.m_unitySes.IsNullOrEmpty())
				return;

			AudioClip clip = null;
			if (!ResourcesManager.instance.GetAsset(clipName, out clip))
				return;

			// 再生中でないリソースを探す
			int index = -1;
			// The loop has no break, so the last free slot wins; with slots 1 and 4 free, slot 4
			// is used. When every slot holds a clip, the sound is dropped.
			for (int i = 0; i < this.m_unitySes.Length; ++i)
			{
				if ((this.m_unitySes[i].playSource.clip == null))
				{
					index = i;
				}
			}

			if (index < 0)
				return;

			// Equal start and end values with zero time set the volume at once, and the fade is
			// already complete.
			this.m_unitySes[index].SetVolume(volume, volume, 0f);
			this.m_unitySes[index].Play(clip, clipName, false);
		}

		private void StopSeUnity(string clipName)
		{
			if (this.m_unitySes.IsNullOrEmpty())
				return;

			// A null or empty clip name stops every SE source; otherwise only sources whose last
			// clip has that name are stopped.
			if (clipName.IsNullOrEmpty())
			{
				for (int i = 0; i < this.m_unitySes.Length; ++i)
				{
					this.m_unitySes[i].playSource.Stop();
				}
			}
			else
			{
				// 一回の再生のみが対象
				for (int i = 0; i < this.m_unitySes.Length; ++i)
				{
					if (this.m_unitySes[i].clipName == clipName)
						this.m_unitySes[i].playSource.Stop();
				}
			}
		}

		private void PauseSeUnity()
		{
			if (this.m_unitySes.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_unitySes.Length; ++i)
			{
				// SE sources are paused and marked like the BGM ones, so finished-clip cleanup
				// waits until they are resumed.
				if (!this.m_unitySes[i].isPause)
				{
					this.m_unitySes[i].playSource.Pause();
					this.m_unitySes[i].isPause = true;
				}
			}
		}

		private void UnPauseSeUnity()
		{
			if (this.m_unitySes.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_unitySes.Length; ++i)
			{
				// Only sources marked paused are resumed, and their flag is cleared.
				if (this.m_unitySes[i].isPause)
				{
					this.m_unitySes[i].playSource.UnPause();
					this.m_unitySes[i].isPause = false;
				}
			}
		}

		private void SetVolumeSeUnity(float volume)
		{
			if (this.m_unitySes.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_unitySes.Length; ++i)
			{
				// The volume is set at once on every SE source, and any running fade is replaced.
				this.m_unitySes[i].SetVolume(volume, volume, 0f);
			}
		}
		#endregion
		#region Voice
		private void PlayVoiceUnity(int playIndex, string clipName, float volume)
		{
			// An index outside the voice array drops the call before any clip is loaded.
			if (this.m_unityVoices.IsNullOrEmpty() ||
				playIndex < 0 || playIndex >= this.m_unityVoices.Length)
				return;

			AudioClip clip = null;
			if (!ResourcesManager.instance.GetAsset(clipName, out clip))
				return;

			// Stopping the slot first means a new voice always replaces the previous one on that
			// index.
			this.StopVoiceUnity(playIndex);
			this.m_unityVoices[playIndex].SetVolume(volume, volume, 0f);
			this.m_unityVoices[playIndex].Play(clip, clipName, false);
		}

		private void StopVoiceUnity(int playIndex)
		{
			if (this.m_unityVoices.IsNullOrEmpty())
				return;

			// Any out-of-range index, including negative ones, stops every voice source.
			if(playIndex < 0 || playIndex >= this.m_unityVoices.Length)
			{
				for(int i = 0; i < this.m_unityVoices.Length; ++i)
				{
					this.m_unityVoices[i].playSource.Stop();
				}
			}
			else
			{
				this.m_unityVoices[playIndex].playSource.Stop();
			}
		}

		private void PauseVoiceUnity()
		{
			if (this.m_unityVoices.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_unityVoices.Length; ++i)
			{
				// Voice sources are paused and marked the same way as BGM and SE.
				if (!this.m_unityVoices[i].isPause)
				{
					this.m_unityVoices[i].playSource.Pause();
					this.m_unityVoices[i].isPause = true;
				}
			}
		}

		private void UnPauseVoiceUnity()
		{
			if (this.m_unityVoices.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_unityVoices.Length; ++i)
			{
				// Only sources marked paused are resumed, and their flag is cleared.
				if (this.m_unityVoices[i].isPause)
				{
					this.m_unityVoices[i].playSource.UnPause();
					this.m_unityVoices[i].isPause = false;
				}
			}
		}

		private void SetVolumeVoiceUnity(float volume)
		{
			if (this.m_unityVoices.IsNullOrEmpty())
				return;

			for (int i = 0; i < this.m_unityVoices.Length; ++i)
			{
				// The volume is set at once on every voice source, and any running fade is
				// replaced.
				this.m_unityVoices[i].SetVolume(volume, volume, 0f);
			}
		}
		#endregion
	}
}
