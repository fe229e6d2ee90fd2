/*
 * Shows one party member on the battle result screen and animates the experience gain.
 * SetCharacter stores the player and the experience still to be granted. Repeated UpdateGetExp
 * calls then hand that experience out in chunks, updating the gauge and playing level-up effects.
 * isExpFinished tells the caller when the planned amount is used up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// バトルのリザルトのキャラステータス.
	/// </summary>
	public class UiBattleResultCharaStatus : UiBaseMonoBehaviour
	{
		[SerializeField]
		private UiBattleResultWindow m_resultWindow;
		[SerializeField]
		private Image m_imgFaceIcon;
		[SerializeField]
		private Text m_txtLv;
		[SerializeField]
		private UiGaugeController m_gaugeExp;
		[SerializeField]
		private AnimationController m_animCtrlLvUpCall;

		/// <summary>
		/// Experience not yet granted; it reaches 0 when the gain is finished.
		/// </summary>
		private int m_planGetExp; // 現在の獲得予定
		private PlayerParameter m_playerParam;

		/// <summary>
		/// Expゲージの更新完了.
		/// </summary>
		public bool isExpFinished
		{
			get { return m_planGetExp <= 0; }
		}

		/// <summary>
		/// キャラ情報のセット.
		/// </summary>
		/// <param name="playerParam">プレイヤーパラメータ.</param>
		/// <param name="planGetExp">獲得予定exp.</param>
		/// <param name="isSubMember">サブメンバーか.</param>
		public void SetCharacter(PlayerParameter playerParam, int planGetExp, bool isSubMember)
		{
			// A missing player hides this slot, and the other members are unaffected.
			if (playerParam == null) {
				gameObject.SetActive(false);
				return;
			}

			m_playerParam = playerParam;
			m_planGetExp = planGetExp;
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.SetFaceSprite(m_imgFaceIcon, playerParam.characterId, isSubMember);
			m_txtLv.text = playerParam.level.ToString();
			UpdateExpGauge();
			// Starts the level-up effect in its default state before any level-ups play.
			m_animCtrlLvUpCall.PlaySimple("LevelUp_Effect@default", false, 1f, null);
			gameObject.SetActive(true);
		}

		/// <summary>
		/// ゲット経験値の更新.
		/// </summary>
		/// <param name="getValue">ゲットできる値.</param>
		public void UpdateGetExp(int getValue)
		{
			if (isExpFinished) { return; }

			// Example: with 50 planned, getValue 30 grants 30 and leaves 20; the next call with 30
			// grants 20 and leaves 0, so isExpFinished becomes true.
			getValue = (getValue > m_planGetExp) ? m_planGetExp : getValue;
			m_planGetExp -= getValue;
			// The callback receives a LevelupResult, and it updates the display: sound, voice
			// request, flash animation followed by the level default state, and the new level
			// text.
			m_playerParam.AddExperiencePoint(getValue,
				(PlayerParameter.LevelupResult lvUpResult) => {
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(856);
					m_resultWindow.AddLvUpVoiceRequest(m_playerParam);
					m_animCtrlLvUpCall.PlaySimple("LevelUp_Effect@flash", false, 1f, delegate () {
						m_animCtrlLvUpCall.PlaySimple("LevelUp_Effect@LvDefault", false, 1f, null);
					});
					m_txtLv.text = m_playerParam.level.ToString();
					// スプリナイト開放数が上がったら記録しておく
					if (m_playerParam.GetSpriniteReleaseNumber() > lvUpResult.spritniteReleaseNo && !SingletonMonoBehaviour<BattleManager>.instance.spritniteSlotUpCharaNameList.Contains(m_playerParam.name)) {
						SingletonMonoBehaviour<BattleManager>.instance.spritniteSlotUpCharaNameList.Add(m_playerParam.name);
					}
					// レベル 99 チェック
					if (m_playerParam.level >= 99) {
						SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.CheckLevelMaxTutorial();
					}
				}
			);
			UpdateExpGauge();
		}

		/// <summary>
		/// expゲージの更新.
		/// </summary>
		public void UpdateExpGauge()
		{
			var playerGrowthData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerGrowthData(m_playerParam.characterId);
			// The gauge updates only for growth data with exactly 99 entries; otherwise it keeps
			// its previous value.
			if (playerGrowthData.IsNullOrEmpty() || playerGrowthData.Count != 99) {
				return;
			}
			int levelIndex = m_playerParam.level - 1;
			// Example: at level 5, entry 4 holds 200, and with 50 still needed the gauge shows 150
			// of 200. A level outside 1..99 gives a maximum of 0.
			int maxExp = (levelIndex < 0 || levelIndex >= playerGrowthData.Count) ? 0 : playerGrowthData[levelIndex].m_experiencePoint;
			int currentExp = maxExp - m_playerParam.experiencePointNext;
			m_gaugeExp.SetValue(currentExp, maxExp, 0f);
		}
	}
}
