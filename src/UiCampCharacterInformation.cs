/*
 * Shows one character's camp status card: name, level, experience to next level, HP, MP, face, a
 * frame that warns at low HP, and one debuff icon at a time. SetCharacter stores the
 * PlayerParameter, then runs UpdateStatus, SetDebuffIcon(0) and, when a parent window is linked,
 * UpdatePosition. All of these read that stored parameter, and UpdateStatus and SetDebuffIcon
 * return early while it is null. Later, NextDebuffIcon steps through the debuffs and UpdateStatus
 * refreshes the numbers. EnableSelect and DisableSelect recolor the listed images and texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampCharacterInformation : UiBaseMonoBehaviour
	{
		[System.Serializable]
		private class HpObjects
		{
			[SerializeField]
			public GameObject m_go;
			[SerializeField]
			public Text m_txt;
			[SerializeField]
			public Text m_txtMax;
		}

		/// <summary>
		/// Images and texts that are recolored together. EnableSelect sets each one to white and
		/// DisableSelect sets each one to gray; an empty list is simply skipped.
		/// </summary>
		[System.Serializable]
		private class ChangeColorComponents
		{
			[SerializeField]
			public List<Image> m_imgChangeColorComponents;
			[SerializeField]
			public List<Text> m_txtChangeColorComponents;


			public void EnableSelect()
			{
				for (int i = 0; i < m_imgChangeColorComponents.Count; i++)
				{
					UiCommon.SetColor(m_imgChangeColorComponents[i], UiCommon.ColorType.White);
				}

				for (int i = 0; i < m_txtChangeColorComponents.Count; i++)
				{
					UiCommon.SetColor(m_txtChangeColorComponents[i], UiCommon.ColorType.White);
				}
			}

			public void DisableSelect()
			{
				for (int i = 0; i < m_imgChangeColorComponents.Count; i++)
				{
					UiCommon.SetColor(m_imgChangeColorComponents[i], UiCommon.ColorType.Gray);
				}

				for (int i = 0; i < m_txtChangeColorComponents.Count; i++)
				{
					UiCommon.SetColor(m_txtChangeColorComponents[i], UiCommon.ColorType.Gray);
				}
			}
		}


		/// <summary>
		/// Sprite names for the status frame, loaded in UpdateStatus. The first is used for HP at
		/// or below half, the second for HP at or below a quarter.
		/// </summary>
		private readonly static string TEXTURE_CHARACTER_STATUS_FRAME_50_PERCENT = "ui_cmp_057";
		private readonly static string TEXTURE_CHARACTER_STATUS_FRAME_25_PERCENT = "ui_cmp_053";

		/// <summary>
		/// キャラクターのHPが50%を下回る閾値
		/// </summary>
		private const float CHARACTER_HP_THRESHOLD_50_PERCENT = 0.5f;
		/// <summary>
		/// キャラクターのHPが25%を下回る閾値
		/// </summary>
		private const float CHARACTER_HP_THRESHOLD_25_PERCENT = 0.25f;


		[SerializeField]
		private Text m_txtName = null;
		[SerializeField]
		private Text m_txtLevel = null;
		[SerializeField]
		private Text m_txtExp = null;
		[SerializeField]
		private HpObjects m_hp = null;
		[SerializeField]
		private HpObjects m_hpOverThousand = null;
		[SerializeField]
		private Text m_txtMp = null;
		[SerializeField]
		private Text m_txtMpMax = null;
		[SerializeField]
		private Image m_imageFace = null;
		[SerializeField]
		private Image m_imageDebuff = null;
		[SerializeField]
		private UiSelectableController m_button = null;
		[SerializeField]
		private Image m_imageStatusFrame = null;
		[SerializeField]
		private ChangeColorComponents m_changeColorComponents = null;
		[SerializeField]
		private RectTransform m_transWindow = null;
		[SerializeField]
		private UiCampCharacterInformationWindow m_campCharacterInformationWindow = null;

		public PlayerParameter playerParameter { get; private set; }
		public UiSelectableController button { get { return m_button; } }
		/// <summary>
		/// Position in buffDebuffParamList of the entry shown last. NextDebuffIcon advances it by
		/// one, and it wraps back to 0.
		/// </summary>
		private int m_debuffIndex = 0;


		private void Awake()
		{
			// NOP.
		}

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		public void SetCharacter(string characterId, Sprite face)
		{
			PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(characterId);
			SetCharacter(param, face);
		}

		public void SetCharacter(PlayerParameter param, Sprite face)
		{
			if (param == null)
			{
				return;
			}

			// Must be stored before the refresh calls below, because each of them reads this
			// property rather than the argument.
			playerParameter = param;

			m_imageFace.sprite = face;
			UpdateStatus();
			SetDebuffIcon(0);

			// UpdatePosition reads subMemberOffsetX from the linked window, so it runs only when
			// that window is set.
			if (m_campCharacterInformationWindow != null)
			{
				UpdatePosition();
			}
		}

		public void SetDebuffIcon()
		{
			SetDebuffIcon(m_debuffIndex);
		}
		
		/// <summary>
		/// Hides the icon first, so an empty list or a buff entry leaves it hidden. An index past
		/// the end wraps to 0: with three entries, index 2 followed by NextDebuffIcon asks for 3
		/// and shows entry 0. The index is stored even when the entry is a buff, so the next step
		/// moves past that entry instead of stopping on it.
		/// </summary>
		public void SetDebuffIcon(int index)
		{
			if(playerParameter == null)
			{
				return;
			}

			m_imageDebuff.gameObject.SetActive(false);
			List<BuffDebuffParameter> debuffParamList = playerParameter.buffDebuffParamList;
			if(debuffParamList.Count <= 0)
			{
				return;
			}

			if (index >= debuffParamList.Count)
			{
				index = 0;
			}
			m_debuffIndex = index;
			BuffDebuffParameter buffDebuffParam = debuffParamList[index];
			if(buffDebuffParam.isBuff)
			{
				return;
			}

			m_imageDebuff.gameObject.SetActive(true);
			m_imageDebuff.sprite = UiCommon.GetBuffDebuffIconSprite(buffDebuffParam.m_id);
		}
		
		public void NextDebuffIcon()
		{
			SetDebuffIcon(m_debuffIndex + 1);
		}

		public void UpdatePosition()
		{
			// A character found in the camp menu's party list sits at x 0. One not found there is
			// moved to x = subMemberOffsetX, which is 100 by default. This call needs
			// playerParameter to be set.
			PlayerParameter playerParam = SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.partyCharacterList.Find((x) => x.characterId == playerParameter.characterId);
			if (playerParam == null)
			{
				RectTransformExtension.SetAnchoredPositionX(m_transWindow, m_campCharacterInformationWindow.subMemberOffsetX);
			}
			else
			{
				m_transWindow.SetAnchoredPositionX(0);
			}
		}

		public void UpdateStatus()
		{
			if (playerParameter == null)
			{
				return;
			}

			// HP.
			float hpRatio = (float)playerParameter.nowHitPoint / (float)playerParameter.maxHitPoint;
			// The quarter threshold is tested first so that it wins. 20/100 gives 0.2 and the
			// quarter frame; 30/100 gives 0.3 and the half frame; exactly 50/100 still counts as
			// half; 60/100 hides the frame. With maxHitPoint 0 the float division gives NaN or
			// infinity, both fail these tests, and the frame is hidden.
			if(hpRatio <= CHARACTER_HP_THRESHOLD_25_PERCENT)
			{
				m_imageStatusFrame.gameObject.SetActive(true);
				m_imageStatusFrame.sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_CHARACTER_STATUS_FRAME_25_PERCENT, ResourcesLoadCategory.Dynamic);
			}
			else if(hpRatio <= CHARACTER_HP_THRESHOLD_50_PERCENT)
			{
				m_imageStatusFrame.gameObject.SetActive(true);
				m_imageStatusFrame.sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_CHARACTER_STATUS_FRAME_50_PERCENT, ResourcesLoadCategory.Dynamic);
			}
			else
			{
				m_imageStatusFrame.gameObject.SetActive(false);
			}

			if (m_txtName)
			{
				m_txtName.text = playerParameter.name;
			}

			if (m_txtLevel)
			{
				m_txtLevel.text = playerParameter.level.ToString();
			}

			if (m_txtExp)
			{
				m_txtExp.text = playerParameter.experiencePointNext.ToString();
			}

			// 千の位で桁数変更.
			if (playerParameter.maxHitPoint < 1000)
			{
				// Below 1000 max HP the normal group shows and the wide group is hidden; at 1000
				// or more, for example 1250, the roles swap. The choice depends only on max HP, so
				// current HP always appears in the same group as its maximum.
				if (m_hp != null)
				{
					m_hp.m_go.SetActive(true);
					if (m_hp.m_txt)
					{
						m_hp.m_txt.text = playerParameter.nowHitPoint.ToString();
					}
					if (m_hp.m_txtMax)
					{
						m_hp.m_txtMax.text = playerParameter.maxHitPoint.ToString();
					}
				}
				if (m_hpOverThousand != null)
				{
					m_hpOverThousand.m_go.SetActive(false);
				}
			}
			else
			{
				if (m_hp != null)
				{
					m_hp.m_go.SetActive(false);
				}
				if (m_hpOverThousand != null)
				{
					m_hpOverThousand.m_go.SetActive(true);
					if (m_hpOverThousand.m_txt)
					{
						m_hpOverThousand.m_txt.text = playerParameter.nowHitPoint.ToString();
					}
					if (m_hpOverThousand.m_txtMax)
					{
						m_hpOverThousand.m_txtMax.text = playerParameter.maxHitPoint.ToString();
					}
				}
			}

			if (m_txtMp)
			{
				m_txtMp.text = playerParameter.nowMagicPoint.ToString();
			}

			if (m_txtMpMax)
			{
				m_txtMpMax.text = playerParameter.maxMagicPoint.ToString();
			}
		}

		/// <summary>
		/// 選択できることを表示.
		/// </summary>
		public void EnableSelect()
		{
			m_changeColorComponents.EnableSelect();
		}

		/// <summary>
		/// 選択できないことを表示.
		/// </summary>
		public void DisableSelect()
		{
			m_changeColorComponents.DisableSelect();
		}
	}
}
