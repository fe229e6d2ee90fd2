/*
 * Places a cursor over the selected battle character on the pause screen and, for enemies, shows
 * HP and ATB gauges. SetTarget stores the character and its status-bottom transform, sets the
 * gauges, then positions the cursor. UpdatePosition converts that transform's world position into
 * the parent's UI space, clamped to fixed bounds. The cursor object is active only while a target
 * transform exists.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// バトルのポーズ画面のカーソル制御.
	/// </summary>
	public class UiBattlePauseCursorController : UiBaseMonoBehaviour
	{
		[SerializeField]
		private UnityEngine.UI.Image m_imgCursor;
		[SerializeField]
		private UiGaugeController m_gaugeHp;
		[SerializeField]
		private GameObject m_goTxtHp;
		[SerializeField]
		private UiGaugeController m_gaugeAtbp;
		[SerializeField]
		private GameObject m_goTxtAtbp;

		/// <summary>
		/// The anchored position is clamped to x in -900..900 and y in -370..550.
		/// </summary>
		private static readonly Vector2 CURSOR_POS_MIN = new Vector2(-900f, -370f);
		private static readonly Vector2 CURSOR_POS_MAX = new Vector2(900f, 550f);
		private BattleCharacter m_targetBattleChara;
		private Transform m_targetTransform;
		private RectTransform m_rectTransParent;

		/// <summary>
		/// 表示か.
		/// </summary>
		public bool showing
		{
			get { return gameObject.activeSelf; }
		}

		/// <summary>
		/// 選択中のキャラ状態.
		/// </summary>
		public BattleCharacter targetBattleChara
		{
			get { return m_targetBattleChara; }
		}

		/// <summary>
		/// Uiの親のRectTransform.
		/// </summary>
		private RectTransform rectTransParent
		{
			get
			{
				if (m_rectTransParent == null) {
					// The parent RectTransform is looked up once and cached; the result is null if
					// the parent is not a RectTransform.
					m_rectTransParent = transform.parent as RectTransform;
				}
				return m_rectTransParent;
			}
		}

		/// <summary>
		/// ターゲットのクリア.
		/// </summary>
		public void ClearTarget()
		{
			m_targetBattleChara = null;
			m_targetTransform = null;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// ターゲットのセット.
		/// </summary>
		/// <param name="targetBattleChara">ターゲット.</param>
		public void SetTarget(BattleCharacter targetBattleChara)
		{
			m_targetBattleChara = targetBattleChara;
			// The cursor follows the character's transformStatusBottom; when it is missing, the
			// cursor is deactivated.
			m_targetTransform = (m_targetBattleChara != null) ? m_targetBattleChara.transformStatusBottom : null;
			gameObject.SetActive(m_targetTransform != null);

			// Only enemies fill the gauges, with values but no numeric text.
			if (m_targetBattleChara != null && m_targetBattleChara.isEnemy) {
				m_gaugeHp.SetValue(m_targetBattleChara.charaStatus.nowHitPoint, m_targetBattleChara.charaStatus.maxHitPoint, 0f);
				// ATB is floored and shown out of a fixed maximum of 100.
				m_gaugeAtbp.SetValue(Mathf.FloorToInt(m_targetBattleChara.battlePoint.atbPoint), 100f, 0f);
				// Both enemy gauges are visible only while the battle manager's
				// status-visualization artifact flag is enabled.
				bool isEnableOtherInfo = SingletonMonoBehaviour<BattleManager>.instance.IsEnableArtifactFlag(EventValue.BATTLE_STATUS_VISUALIZATION_ENABLE, false);
				m_gaugeHp.gameObject.SetActive(isEnableOtherInfo);
				m_gaugeAtbp.gameObject.SetActive(isEnableOtherInfo);
				m_goTxtAtbp.SetActive(false); // テキスト（数値表示）は非表示
				m_goTxtHp.SetActive(false); // テキスト（数値表示）は非表示
			} else {
				// Players and a null target hide both gauges.
				m_gaugeHp.gameObject.SetActive(false);
				m_gaugeAtbp.gameObject.SetActive(false);
			}

			UpdatePosition();
		}

		/// <summary>
		/// 位置の更新.
		/// </summary>
		public void UpdatePosition()
		{
			// A hidden cursor is not moved; this also covers SetTarget having deactivated it.
			if (!showing) { return; }

			if (m_targetTransform == null) {
				gameObject.SetActive(false);
				return;
			}

			var targetSp = m_targetTransform.position;

			// The world position is mapped into the parent's space for this UI root type, then
			// clamped so the cursor stays on screen.
			rectTransform.anchoredPosition = UiCommon.GetUiPosFromWorldPos(targetSp, rectTransParent, uiRootCtrl.uiRootType);
			rectTransform.ClampAnchoredPosition(CURSOR_POS_MIN, CURSOR_POS_MAX);
		}
	}
}
