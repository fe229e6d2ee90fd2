/*
 * Fills a fixed array of character cards each time Open runs, taking the camp menu's party list
 * followed by its sub list, and hides any cards left over. Update moves the selection to the last
 * shown card on up and to the first on down when base navigation left it unchanged. Every two
 * seconds of game time, Update also steps each card's debuff icon. Callers set click handlers for
 * the cards and the all-select button, toggle selectability, refresh status or debuffs, and play
 * effects on a card. Open and Close do nothing while an animation plays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampCharacterInformationWindow : UiBaseWindow
	{
		[SerializeField]
		private UiCampCharacterInformation[] m_uiCampCharacterInformation;

		[SerializeField]
		private UiCampMenuWindow m_uiCampMenuWindow = null;

		/// <summary>
		/// Number of cards filled by the last Open, capped at the array length.
		/// </summary>
		private int m_dispCharacterNum = 0;
		private float m_secondCnt = 0f;
		readonly private float STATUS_UPDATE_TIME = 2f;	// デバフ表示の切り替え時間.

		[SerializeField]
		private Image[] m_imgAllSelect;		// キャンプコンテキスト切り替え用

		[SerializeField]
		private UiSelectableController m_btnAllSelect;		// キャンプコンテキスト切り替え用

		[SerializeField]
		private float m_subMemberOffsetX = 100f;

		public override bool showing { get { return gameObject.activeSelf; } }
		public bool playingAnimation { get { return animCtrl.playing; } }
        public float subMemberOffsetX { get { return m_subMemberOffsetX; } }

		protected override void Awake()
		{
			base.Awake();

			SetActive(false);
		}

		protected override void Update()
		{
			// While an animation plays, neither input nor the debuff timer is processed, so the
			// timer pauses.
			if (animCtrl.playing)
			{
				return;
			}

			// Compares the selection before and after base.Update. Only when the base step left a
			// selected card in place do up and down jump to the last or first shown card.
			UiSelectableController oldSelectingUi = selectingUi;
			base.Update();
			if (oldSelectingUi != null && oldSelectingUi == selectingUi)
			{
				if (inputUp)
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(2);
					// m_dispCharacterNum is the number of cards shown at the last Open; it must be at
					// least 1 here.
					SetSelectUi(m_uiCampCharacterInformation[m_dispCharacterNum - 1].button);
				}
				else if (inputDown)
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(2);
					SetSelectUi(m_uiCampCharacterInformation[0].button);
				}
			}

			// デバフアイコンを定期的に切り替え.
			m_secondCnt += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			// Resetting to 0 drops any time beyond 2 seconds. Every card in the array steps,
			// hidden ones too.
			if (STATUS_UPDATE_TIME <= m_secondCnt)
			{
				m_secondCnt = 0f;
				for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
				{
					m_uiCampCharacterInformation[i].NextDebuffIcon();
				}
			}
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open(bool allSelect = false)
		{
			if (showing || (animCtrl && animCtrl.playing))
			{
				return;
			}

			// Party members come first, then sub members, and card i takes entry i. With 3 party
			// members, 2 sub members and 4 cards, the first four characters are shown, the fifth
			// gets no card, and m_dispCharacterNum becomes 4.
			List<PlayerParameter> playerParameterList = new List<PlayerParameter>();
			playerParameterList.AddRange(m_uiCampMenuWindow.partyCharacterList);
			playerParameterList.AddRange(m_uiCampMenuWindow.subCharacterList);
			for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
			{
				if(i < playerParameterList.Count)
				{
					m_uiCampCharacterInformation[i].SetCharacter(playerParameterList[i], GetPlayerFace(playerParameterList[i]));
					m_uiCampCharacterInformation[i].SetActive(true);
				}
				else
				{
					m_uiCampCharacterInformation[i].SetActive(false);
				}
			}
			m_dispCharacterNum = Mathf.Min(playerParameterList.Count, m_uiCampCharacterInformation.Length);
			SetSelectUi(null);

			// All-select mode turns off the individual card buttons, shows the highlight images
			// and binds the Circle key to the all-select button. Otherwise the highlights are
			// hidden and the binding is removed.
			if (allSelect)
			{
				SetEnableButton(false);
				for (int i = 0; i < m_imgAllSelect.Length; i++)
				{
					m_imgAllSelect[i].enabled = true;
				}
				AddInputToClickUi(KeyConfig.Circle, m_btnAllSelect);
			}
			else
			{
				for (int i = 0; i < m_imgAllSelect.Length; i++)
				{
					m_imgAllSelect[i].enabled = false;
				}
				RemoveInputToClickUi(KeyConfig.Circle);
			}

			SetActive(true);
			PlayAnimation("Status@close", null, 0f);
		}

		public void Close()
		{
			if (!showing || (animCtrl && animCtrl.playing))
			{
				return;
			}

			// The window is deactivated only in the animation callback, so showing stays true
			// until the animation ends.
			PlayAnimation("Status@open", () =>
			{
				SetActive(false);
			}, 0f);
		}

		public PlayerParameter GetPlayerParameter(UiSelectableController button)
		{
			for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
			{
				if(m_uiCampCharacterInformation[i].button == button)
				{
					return m_uiCampCharacterInformation[i].playerParameter;
				}
			}
			return null;
		}

		public Sprite GetPlayerFace(PlayerParameter param)
		{
			Sprite sprite = null;
			// Uses the machinery face for a machinery character in Default, or for a character
			// that has machinery while Boarding. Otherwise it uses the normal face, and always
			// does so when Deplaning. A state not listed here returns null.
			switch(SingletonMonoBehaviour<SaveDataManager>.instance.machineryState)
			{
			case MachineryState.Default:
				sprite = param.isMachinery ? UiCommon.GetMachineryFaceImageSprite(param.characterId) : UiCommon.GetFaceImageSprite(param.characterId);
					break;
			case MachineryState.Boarding:
				sprite = param.isHaveMachinery ? UiCommon.GetMachineryFaceImageSprite(param.characterId) : UiCommon.GetFaceImageSprite(param.characterId);
				break;
			case MachineryState.Deplaning:
				sprite = UiCommon.GetFaceImageSprite(param.characterId);
				break;
			}
			return sprite;
		}

		public void SetEnableButton(bool isEnable)
		{
			for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
			{
				// Only active cards are enabled; hidden cards are always disabled. Enabling then
				// selects card 0, so the array must hold at least one card.
				if (isEnable && m_uiCampCharacterInformation[i].isActiveAndEnabled)
				{
					m_uiCampCharacterInformation[i].button.EnableClick();
					m_uiCampCharacterInformation[i].button.EnableSelect();
				}
				else
				{
					m_uiCampCharacterInformation[i].button.DisableClick();
					m_uiCampCharacterInformation[i].button.DisableSelect();
				}
			}
			if (isEnable)
			{
				SetSelectUi(m_uiCampCharacterInformation[0].button);
			}
			else
			{
				SetSelectUi(null);
			}
		}

		/// <summary>
		/// Removing before adding keeps a single handler per button when this is called again.
		/// </summary>
		public void SetClickAction(System.Action<UiSelectableController> action)
		{
			for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
			{
				RemoveClickUiAction(m_uiCampCharacterInformation[i].button);
				AddClickUiAction(m_uiCampCharacterInformation[i].button, action);
			}
		}

		public void SetAllSelectAction(System.Action<UiSelectableController> action)
		{
			RemoveClickUiAction(m_btnAllSelect);
			AddClickUiAction(m_btnAllSelect, action);
		}

		public void UpdateInformation()
		{
			for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
			{
				m_uiCampCharacterInformation[i].UpdateStatus();
			}
		}

		/// <summary>
		/// デバフアイコンを更新します.
		/// 文字通りデバフの更新を行います.
		/// </summary>
		public void UpdateDebuff()
		{
			for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
			{
				m_uiCampCharacterInformation[i].SetDebuffIcon();
			}
		}

		/// <summary>
		/// HPMPゲージの増減エフェクトを再生します.
		/// </summary>
		/// <param name="effect">再生するエフェクトのID</param>
		/// <param name="param">エフェクトを再生するキャラクターのパラメーター</param>
		public void PlayEffect(UiEffect effect, PlayerParameter param)
		{
			if(param == null)
			{
				return;
			}

			for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
			{
				// Matches by reference, so a card plays the effect only if it holds this same
				// parameter object, and only the first such card does.
				if(ReferenceEquals(m_uiCampCharacterInformation[i].playerParameter, param))
				{
					SingletonMonoBehaviour<UiManager>.instance.uiEffectManager.PlayEffect(effect, m_uiCampCharacterInformation[i].rectTransform, null, null);
					break;
				}
			}
		}

		/// <summary>
		/// 全員に対する一斉HPMPゲージの増減エフェクトを再生します.
		/// </summary>
		/// <param name="effect">再生するエフェクトのID</param>
		public void PlayEffectAll(UiEffect effect)
		{
			for (int i = 0; i < m_uiCampCharacterInformation.Length; i++)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiEffectManager.PlayEffect(effect, m_uiCampCharacterInformation[i].rectTransform, null, null);
			}
		}
	}
}
