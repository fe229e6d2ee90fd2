/*
 * Scrolls a column of symbol controllers downward at a constant speed, moving any symbol that
 * passes the bottom back to the top with the next entry from the reel's param list. Awake records
 * the lowest starting Y as the recycle threshold and the gap between the first two symbols as the
 * spacing, so the symbols must be laid out top to bottom in array order. Play starts the movement,
 * and Stop requests a halt after an extra slide distance. Once that distance is used up, Update
 * picks the nearest symbol at or above center and snaps it onto center when it arrives. ForceStop
 * ends spinning immediately without any alignment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Garveto;

namespace Garveto
{
	/// <summary>
	/// スロットのリールのコントローラ
	/// </summary>
	public class UiBattleSlotReelController : UiBaseMonoBehaviour
	{
		[SerializeField]
		private GameObject m_goMask = null;

		[SerializeField]
		private AnimationController m_animCtrlReelFlash = null;

		[SerializeField]
		private UiBattleSlotSymbolController[] m_symbolCtrls = null;

		[SerializeField]
		private Sprite m_symbolSpritePlain = null;

		[SerializeField]
		private Sprite[] m_symbolSprites = null;

		/// <summary>
		/// Recycle threshold: a symbol at or below this Y is moved to the top.
		/// </summary>
		private float m_symbolSpinEndPositionY = 0f;
		/// <summary>
		/// Vertical gap between neighbouring symbols, measured from symbol 0 down to symbol 1.
		/// </summary>
		private float m_spaceBetweenSymbols = 0f;

		private float m_speed = 0f;
		/// <summary>
		/// Remaining slide distance after a stop request, in anchored-position units. It counts
		/// down each frame until the stop target is chosen.
		/// </summary>
		private float m_slideValueOnStop = 0f;
		/// <summary>
		/// Symbol chosen to come to rest at Y = 0. It stays null until the slide runs out, and its
		/// param is what stoppedSymbolParam reports.
		/// </summary>
		private UiBattleSlotSymbolController m_stopTargetSymbol = null;
		private List<MstOriginalCommand0702Data.Param> m_paramList = null;

		/// <summary>
		/// マスクを表示するか
		/// </summary>
		public bool showMask
		{
			get { return m_goMask.activeSelf; }
			set { m_goMask.SetActive(value); }
		}

		/// <summary>
		/// リールのサイズ
		/// </summary>
		public Vector2 reelSize { get { return rectTransform.sizeDelta; } }

		/// <summary>
		/// シンボルのサイズ
		/// </summary>
		public Vector2 symbolSize { get { return m_symbolCtrls[0].rectTransform.sizeDelta; } }

		/// <summary>
		/// スピン中か
		/// </summary>
		public bool spinning { get; private set; }

		/// <summary>
		/// 停止要求が行われているか
		/// </summary>
		public bool stopRequested { get; private set; }

		/// <summary>選択したシンボルパラメータ</summary>
		public MstOriginalCommand0702Data.Param stoppedSymbolParam { get { return m_stopTargetSymbol != null ? m_stopTargetSymbol.symbolParam : null; } }

		/// <summary>
		/// シンボルのPositionYの最大値
		/// </summary>
		private float symbolCtrlsMaxPositionY
		{
			get
			{
				// Starts at float.MinValue so that the first symbol always replaces it.
				float maxValue = float.MinValue;

				for (int i = 0; i < m_symbolCtrls.Length; i++)
				{
					if (m_symbolCtrls[i].rectTransform.anchoredPosition.y > maxValue)
					{
						maxValue = m_symbolCtrls[i].rectTransform.anchoredPosition.y;
					}
				}

				return maxValue;
			}
		}

		/// <summary>
		/// シンボルのPositionYの最小値
		/// </summary>
		private float symbolCtrlsMinPositionY
		{
			get
			{
				float minValue = float.MaxValue;

				for (int i = 0; i < m_symbolCtrls.Length; i++)
				{
					if (m_symbolCtrls[i].rectTransform.anchoredPosition.y < minValue)
					{
						minValue = m_symbolCtrls[i].rectTransform.anchoredPosition.y;
					}
				}

				return minValue;
			}
		}

		/// <summary>
		/// 起動時に通る
		/// </summary>
		private void Awake()
		{
			// Both values are taken from the startup layout, before any spinning moves the
			// symbols. For example, symbols at Y 160, 0 and -160 give a threshold of -160 and a
			// spacing of 160.
			m_symbolSpinEndPositionY = symbolCtrlsMinPositionY;
			m_spaceBetweenSymbols = m_symbolCtrls[0].rectTransform.anchoredPosition.y - m_symbolCtrls[1].rectTransform.anchoredPosition.y;
		}

		/// <summary>
		/// 更新時に通る
		/// </summary>
		void Update()
		{
			// スピン中でなければ何もしない
			if (!spinning || SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
			{
				// Movement stops entirely while the reel is not spinning or while any pause is
				// active.
				return;
			}

			// 停止要求があった際の処理
			if (stopRequested && m_slideValueOnStop <= 0f)
			{
				// 停止対象が指定されていなかったら、一番中心に近いものを取得
				if (m_stopTargetSymbol == null)
				{
					// The target is the symbol with the smallest Y that is still at or above
					// center, which is the next one to reach center. If no symbol is at or above
					// center, symbol 0 is used.
					float minValue = float.MaxValue;
					m_stopTargetSymbol = m_symbolCtrls[0];
					for (int i = 0; i < m_symbolCtrls.Length; i++)
					{
						if (m_symbolCtrls[i].rectTransform.anchoredPosition.y >= 0f &&
							m_symbolCtrls[i].rectTransform.anchoredPosition.y < minValue)
						{
							m_stopTargetSymbol = m_symbolCtrls[i];
							minValue = m_symbolCtrls[i].rectTransform.anchoredPosition.y;
						}
					}
				}

				// 停止対象の項目が中心近くまで来たら、中心で止まるように調整
				if (m_stopTargetSymbol.rectTransform.anchoredPosition.y <= 0f)
				{
					spinning = false;
					// The target may have passed center by up to one frame's movement. Shifting
					// every symbol by the target's negative Y puts the target exactly at 0 and
					// keeps the spacing. For example, a target at -3 moves every symbol up by 3.
					float correctDistance = -m_stopTargetSymbol.rectTransform.anchoredPosition.y;

					for (int i = 0; i < m_symbolCtrls.Length; i++)
					{
						// 停止時の微調整を適用
						m_symbolCtrls[i].rectTransform.AddAnchoredPositionY(correctDistance);
					}
					// Returning here skips this frame's movement, so the alignment is the final
					// position.
					return;
				}
			}

			// 移動し続ける処理
			for (int i = 0; i < m_symbolCtrls.Length; i++)
			{
				// 最下端を過ぎていれば、最上段に飛ばして、ステータスを変更する
				if (m_symbolCtrls[i].rectTransform.anchoredPosition.y <= m_symbolSpinEndPositionY)
				{
					// The recycled symbol is placed one spacing above the current highest symbol.
					// In the top-to-bottom layout, that highest symbol is the next one in array
					// order, wrapping to symbol 0.
					m_symbolCtrls[i].rectTransform.SetAnchoredPositionY(this.symbolCtrlsMaxPositionY + m_spaceBetweenSymbols);

					UiBattleSlotSymbolController nextImage = (i < m_symbolCtrls.Length - 1) ? m_symbolCtrls[i + 1] : m_symbolCtrls[0];
					// The new param is the entry after that neighbour's param, so list order
					// continues upward, and an index past the end wraps to 0. If the neighbour's
					// param is not found, IndexOf gives -1 and the new index is 0.
					int iBeforeDataIndex = m_paramList.IndexOf(nextImage.symbolParam);
					int iAfter = (iBeforeDataIndex == m_paramList.Count - 1) ? 0 : iBeforeDataIndex + 1;
					SetSymbolParam(m_symbolCtrls[i], m_paramList[iAfter]);
				}
			}

			// Distance per frame is speed times the game manager's deltaTime. It is applied
			// equally to every symbol, so the spacing never changes.
			float distance = m_speed * SingletonMonoBehaviour<GameManager>.instance.deltaTime;

			for (int i = 0; i < m_symbolCtrls.Length; i++)
			{
				// 移動処理
				m_symbolCtrls[i].rectTransform.AddAnchoredPositionY(-distance);
			}

			// The slide counter only decreases while it is positive. Once it reaches zero or
			// below, the stop branch above takes over on the next frame. For example, a slide of
			// 1.5 with 100-unit symbols keeps the reel moving for 150 units after Stop.
			if (m_slideValueOnStop > 0f)
			{
				m_slideValueOnStop -= distance;
			}
		}

		/// <summary>
		/// スロット開始
		/// </summary>
		public void Play(float speed)
		{
			if (spinning)
			{
				return;
			}

			// Play also clears any earlier stop request and target, so a reel that was stopped
			// before can spin again.
			spinning = true;
			stopRequested = false;

			m_speed = speed;
			m_stopTargetSymbol = null;
		}

		/// <summary>
		/// スロット停止
		/// </summary>
		public void Stop(float slideValueOnStop)
		{
			// Only the first Stop during a spin has any effect.
			if (!spinning || stopRequested)
			{
				return;
			}

			stopRequested = true;

			// The slide argument is given in symbol heights and is converted to a distance here.
			m_slideValueOnStop = symbolSize.y * slideValueOnStop;

			// The flash animation plays once, and its completion callback switches it back to the
			// default clip.
			m_animCtrlReelFlash.PlaySimple("ReelFlash@action", false, 1f,
				()=>
				{
					m_animCtrlReelFlash.PlaySimple("ReelFlash@default");
				});
		}

		/// <summary>
		/// スロット強制停止（演出が途中で終わった時等にしか使わない）
		/// </summary>
		public void ForceStop()
		{
			if (!spinning)
			{
				return;
			}

			// Unlike Stop, this does no alignment: the symbols stay where they are, and
			// stoppedSymbolParam reports the last chosen target, or null if none was chosen.
			spinning = false;
			stopRequested = false;
		}

		/// <summary>
		/// リールパラメータを設定
		/// </summary>
		/// <param name="paramList"></param>
		public void SetReelParam(List<MstOriginalCommand0702Data.Param> paramList)
		{
			m_paramList = paramList;

			// Symbol i receives list entry Length-1-i, passed through Common.RepeatInt with
			// Count-1. The top symbol therefore holds the highest index and the indexes descend
			// downward, which is the order Update continues when recycling.
			int firstParamIndex = m_symbolCtrls.Length - 1;

			for (int i = 0; i < m_symbolCtrls.Length; i++)
			{
				SetSymbolParam(m_symbolCtrls[i], m_paramList[Common.RepeatInt(firstParamIndex, m_paramList.Count - 1)]);
				firstParamIndex--;
			}
		}

		/// <summary>
		/// シンボルパラメータを設定
		/// </summary>
		/// <param name="symbolCtrl"></param>
		/// <param name="symbolParam"></param>
		private void SetSymbolParam(UiBattleSlotSymbolController symbolCtrl, MstOriginalCommand0702Data.Param symbolParam)
		{
			// 設定する画像と数値を取得
			Sprite sprSymbol = null;
			string textSymbol = null;

			// A param whose image name matches the plain sprite shows that sprite with its lot
			// value as text. Any other param gets the sprite of the same name from m_symbolSprites
			// and no text, and the sprite stays null if no name matches.
			if (m_symbolSpritePlain.name == symbolParam.m_imgName)
			{
				sprSymbol = m_symbolSpritePlain;
				textSymbol = symbolParam.m_lotValue.ToString();
			}
			else
			{
				for (int i = 0; i < m_symbolSprites.Length; i++)
				{
					if (m_symbolSprites[i].name == symbolParam.m_imgName)
					{
						sprSymbol = m_symbolSprites[i];
						break;
					}
				}
			}
			symbolCtrl.SetSymbolParam(symbolParam, sprSymbol, textSymbol);
		}
	}
}
