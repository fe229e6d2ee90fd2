/*
 * Drives a three-reel slot display. Initialize builds the reel list once by cloning the serialized
 * reel twice, and Open loads each reel's symbol list and description text. StartSlotSpin launches
 * a coroutine that starts the reels one after another, and each StopSlotSpin call stops the next
 * reel that is still running. When every reel has halted, the coroutine stops the looping sound,
 * waits, clears the spin flags and invokes the finish callback. Close can interrupt at any point
 * by force-stopping the reels and dropping the callback. The stopped symbols are read as left,
 * center and right from reels 0, 1 and 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// スロットのコントローラ
	/// </summary>
	public class UiBattleSlotController : UiBaseMonoBehaviour
	{
		[SerializeField]
		private UiBattleSlotReelController m_orgReelCtrl = null;

		[SerializeField]
		private Text[] m_reelDescriptionTxts = null;

		/// <summary>
		/// Reel order is left, center, right. Index 0 is the serialized reel, and indices 1 and 2
		/// are its clones.
		/// </summary>
		private List<UiBattleSlotReelController> m_reelCtrlList = null;
		/// <summary>
		/// Slide amount in symbol heights, handed to each reel's Stop, which multiplies it by the
		/// symbol height.
		/// </summary>
		private float m_slideValueOnStop = 0f;
		private Action m_finishCallback = null;
		/// <summary>
		/// Handle of the looping spin sound. The coroutine sets it to -1 after stopping the sound,
		/// so Close only stops a sound when the handle is non-negative.
		/// </summary>
		private int m_loopSeIndex = 0;

		/// <summary>
		/// 表示中か
		/// </summary>
		public bool showing { get { return gameObject.activeSelf; } }

		/// <summary>
		/// スピンを開始したか
		/// </summary>
		public bool spinStarted { get; private set; }

		/// <summary>
		/// スピン中か
		/// </summary>
		public bool spinning { get; private set; }

		/// <summary>
		/// リールのサイズ
		/// </summary>
		private Vector2 reelSize { get { return m_orgReelCtrl.reelSize; } }

		/// <summary>
		/// シンボルのサイズ
		/// </summary>
		private Vector2 symbolSize { get { return m_orgReelCtrl.symbolSize; } }

		/// <summary>選択したシンボルパラメータ(左)</summary>
		public MstOriginalCommand0702Data.Param stoppedSymbolParamLeft { get { return m_reelCtrlList[0].stoppedSymbolParam; } }
		/// <summary>選択したシンボルパラメータ(中)</summary>
		public MstOriginalCommand0702Data.Param stoppedSymbolParamCenter { get { return m_reelCtrlList[1].stoppedSymbolParam; } }
		/// <summary>選択したシンボルパラメータ(右)</summary>
		public MstOriginalCommand0702Data.Param stoppedSymbolParamRight { get { return m_reelCtrlList[2].stoppedSymbolParam; } }

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// 3つのリールのみ作成する前提
			if (m_reelCtrlList.IsNullOrEmpty())
			{
				// リール
				m_reelCtrlList = new List<UiBattleSlotReelController>();
				// The serialized reel becomes the left reel, and the loop clones it twice under
				// the same parent to make the center and right reels. The IsNullOrEmpty guard
				// means later Initialize calls reuse the existing three reels.
				m_reelCtrlList.Add(m_orgReelCtrl);
				for (int i = 0; i < 2; i++)
				{
					GameObject goNewSlot = Common.CreateGameObject(m_orgReelCtrl.gameObject, m_orgReelCtrl.transform.parent, false, false, false);
					m_reelCtrlList.Add(goNewSlot.GetComponent<UiBattleSlotReelController>());
				}
			}
		}

		/// <summary>
		/// 表示開始
		/// </summary>
		/// <param name="reelParamLeft"></param>
		/// <param name="reelParamCenter"></param>
		/// <param name="reelParamRight"></param>
		public void Open(List<MstOriginalCommand0702Data.Param> reelParamLeft, List<MstOriginalCommand0702Data.Param> reelParamCenter, List<MstOriginalCommand0702Data.Param> reelParamRight)
		{
			// The reels are loaded and masked before the object is shown.
			m_reelCtrlList[0].SetReelParam(reelParamLeft);
			m_reelCtrlList[1].SetReelParam(reelParamCenter);
			m_reelCtrlList[2].SetReelParam(reelParamRight);

			m_reelCtrlList[0].showMask = true;
			m_reelCtrlList[1].showMask = true;
			m_reelCtrlList[2].showMask = true;

			// Each description is looked up by the lot type of its list's first entry, so every
			// reel list must contain at least one param.
			m_reelDescriptionTxts[0].text = MasterDataManager.instance.GetStaticTextData(UiCommon.TEXT_KEY_SLOT_REEL_DESCRIPTION[(ExcelDefine.LotType)reelParamLeft[0].m_lotType]);
			m_reelDescriptionTxts[1].text = MasterDataManager.instance.GetStaticTextData(UiCommon.TEXT_KEY_SLOT_REEL_DESCRIPTION[(ExcelDefine.LotType)reelParamCenter[0].m_lotType]);
			m_reelDescriptionTxts[2].text = MasterDataManager.instance.GetStaticTextData(UiCommon.TEXT_KEY_SLOT_REEL_DESCRIPTION[(ExcelDefine.LotType)reelParamRight[0].m_lotType]);

			gameObject.SetActive(true);
		}

		/// <summary>
		/// 表示終了
		/// </summary>
		public void Close()
		{
			// Force-stopping the reels and deactivating the object end a spin early. Deactivating
			// the GameObject also halts the running coroutine, so the finish callback is not
			// invoked after Close.
			for (int i = 0; i < m_reelCtrlList.Count; i++)
			{
				m_reelCtrlList[i].ForceStop();
			}

			if (m_loopSeIndex >= 0)
			{
				SoundManager.instance.StopSeLoop(m_loopSeIndex);
			}

			gameObject.SetActive(false);

			m_finishCallback = null;

			spinning = false;
			spinStarted = false;
		}

		/// <summary>
		/// スロットスピンを開始
		/// </summary>
		/// <param name="spinSecAtOneSymbol"></param>
		/// <param name="slideValueOnStop"></param>
		/// <param name="finishCallback"></param>
		public void StartSlotSpin(float spinSecAtOneSymbol, float slideValueOnStop, Action finishCallback)
		{
			// A second start while a spin is running is ignored, which keeps the first callback
			// and slide value.
			if (spinning)
			{
				return;
			}

			spinning = true;
			spinStarted = false;
			m_slideValueOnStop = slideValueOnStop;
			m_finishCallback = finishCallback;
			StartCoroutine(SlotSpinCoroutine(spinSecAtOneSymbol));
		}

		/// <summary>
		/// スロットスピンを開始するコルーチン
		/// </summary>
		/// <param name="spinSecAtOneSymbol"></param>
		/// <returns></returns>
		private IEnumerator SlotSpinCoroutine(float spinSecAtOneSymbol)
		{
			yield return new WaitForSecondsWithPause(0.5f, PauseFlag.All);

			m_loopSeIndex = SoundManager.instance.PlaySeLoop(975);

			// The speed is obtained from Common.GetMoveSpeed, given a distance of one reel height
			// plus one symbol height and the seconds per symbol.
			float distance = reelSize.y + symbolSize.y;
			float spinSpeed = Common.GetMoveSpeed(distance, spinSecAtOneSymbol);
			for (int i = 0; i < m_reelCtrlList.Count; i++)
			{
				m_reelCtrlList[i].Play(spinSpeed);
				// Reels start left to right, 0.3 s apart. The left reel's mask is lifted as it
				// starts while the others stay masked, which marks the left reel as the next one
				// to stop.
				m_reelCtrlList[i].showMask = (i != 0);

				yield return new WaitForSecondsWithPause(0.3f, PauseFlag.All);
			}

			// spinStarted becomes true only once all three reels have been told to play.
			spinStarted = true;

			// Execution resumes when no reel reports spinning. A reel stops spinning when it
			// aligns after a stop request, or when it is forced off.
			yield return new WaitWhile(() => m_reelCtrlList.FindIndex(x => x.spinning) >= 0);

			SoundManager.instance.StopSeLoop(m_loopSeIndex);
			// -1 tells Close that this sound has already been stopped.
			m_loopSeIndex = -1;

			yield return new WaitForSecondsWithPause(0.5f, PauseFlag.All);

			// The flags are cleared before the callback runs, so the callback can start a new spin
			// without being ignored.
			spinning = false;
			spinStarted = false;
			m_finishCallback.Call();
			m_finishCallback = null;
		}

		/// <summary>
		/// スロットスピンを停止
		/// </summary>
		public void StopSlotSpin()
		{
			if (!spinning)
			{
				return;
			}

			// Each call stops only the leftmost reel that is still spinning without a stop
			// request, so three calls stop the left, center and right reels in that order.
			for (int i = 0; i < m_reelCtrlList.Count; i++)
			{
				if (m_reelCtrlList[i].spinning && !m_reelCtrlList[i].stopRequested)
				{
					SoundManager.instance.PlaySe(0);
					m_reelCtrlList[i].Stop(m_slideValueOnStop);
					break;
				}
			}

			// The mask is then lifted on the next reel still waiting for a stop, which highlights
			// it as the following target.
			for (int i = 0; i < m_reelCtrlList.Count; i++)
			{
				if (m_reelCtrlList[i].spinning && !m_reelCtrlList[i].stopRequested)
				{
					m_reelCtrlList[i].showMask = false;
					break;
				}
			}
		}
	}
}
