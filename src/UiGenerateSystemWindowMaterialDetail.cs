/*
 * Popup listing the materials for one generation entry. Each row shows an item name, the required
 * count and the count held, and selecting a row shows that item's description. Open fills the rows
 * from a present list and activates the window directly without an animation; Close clears the
 * list and deactivates it. The enableQuestion flag, set by the generation window, is passed to the
 * name and description lookups.
 */
namespace Garveto
{
	using System.Collections.Generic;
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// アーティファク＆ギミック＆キャラクタースタンプ生成素材説明ウィンドウ.
	/// </summary>
	public class UiGenerateSystemWindowMaterialDetail : UiBaseWindow
	{
		/// <summary>
		/// One row's UI references; this array and m_btnMaterials are both indexed by position in
		/// the present list.
		/// </summary>
		[Serializable]
		public struct MaterialInfo
		{
			public GameObject m_goMaterial;
			public Text m_txtName;
			public Text m_txtNum;
			public Text m_txtPossession;
		}

		[SerializeField] private UiSelectableController m_btnClose;
		[SerializeField] private UiSelectableController[] m_btnMaterials;
		[SerializeField] private Text m_txtDescription;
		[SerializeField] private MaterialInfo[] m_materialInfos;

		/// <summary>
		/// Null while the window is closed; Update and UpdateDescriptionText check for null before
		/// using it.
		/// </summary>
		private List<MstPresentData.Param> m_presentList;

		/// <summary>
		/// アイテム名・説明の取得時に渡すフラグ.
		/// </summary>
		public bool enableQuestion { get; set; }

		/// <summary>
		/// <para>表示中か。</para>
		/// <para>アクティブかどうかで判断するので、アニメーション中でも<c>true</c>になる。</para>
		/// </summary>
		public override bool showing { get { return this.gameObject.activeSelf; } }

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			this.SetActive(false);

			this.AddInputToClickUi(KeyConfig.Cross, m_btnClose);

			this.AddClickUiAction(m_btnClose, this.OnBtnCloseClicked);

			m_btnClose.DisableSelect();

			// Click is disabled on every material button, so the buttons act only as selectable
			// rows that drive the description.
			for (int i = 0; i < m_btnMaterials.Length; ++i)
			{
				m_btnMaterials[i].DisableClick();
			}
			m_btnClose.seIdClicked = 1;
		}

		/// <summary>
		/// 更新.
		/// </summary>
		protected override void Update()
		{
			// Captured so a frame where base navigation did not move the selection can wrap, and a
			// frame where it moved refreshes the description.
			UiSelectableController selectingUiTmp = this.selectingUi;

			base.Update();

			// 素材がないときは無効.
			if (selectingUiTmp == this.selectingUi &&
				this.m_presentList != null &&
				this.m_presentList.Count > 0)
			{
				if (inputUp)
				{
					// An unhandled up press wraps to the last filled row and a down press to the
					// first; for example, 3 materials wrap up to button index 2.
					this.SetSelectUi(m_btnMaterials[this.m_presentList.Count - 1]);
				}
				else if (inputDown)
				{
					this.SetSelectUi(m_btnMaterials[0]);
				}
			}

			if (this.selectingUi != selectingUiTmp)
			{
				this.UpdateDescriptionText();
			}
		}

		/// <summary>
		/// 閉じるボタンが押されたときに呼ばれます.
		/// </summary>
		/// <param name="clickedUi">選択されたUI.</param>
		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			this.Close();
		}

		/// <summary>
		/// セットアクティブ.
		/// </summary>
		/// <param name="active">アクティブ.</param>
		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		/// <summary>
		/// ウィンドウを開く.
		/// </summary>
		public void Open(List<MstPresentData.Param> presentList)
		{
			// 開いている or アニメーション中なので、処理を抜ける.
			if (this.showing ||
				(this.animCtrl != null && this.animCtrl.playing))
			{
				return;
			}
			m_presentList = presentList;

			// 素材
			for (int i = 0; i < m_materialInfos.Length; ++i)
			{
				// Rows past the list length are hidden, so only filled rows are visible.
				if (i < m_presentList.Count && !m_presentList.IsNullOrEmpty())
				{
					m_materialInfos[i].m_goMaterial.SetActive(true);
					this.UpdateMaterial(i);
				}
				else
				{
					m_materialInfos[i].m_goMaterial.SetActive(false);
				}
			}

			// The selection is reset before the description update so the text matches the default
			// selection.
			this.SetSelectUi(m_defaultSelectUi, false);
			this.UpdateDescriptionText();

			this.SetActive(true);
		}

		/// <summary>
		/// ウィンドウを閉じる.
		/// </summary>
		public void Close()
		{
			// 閉じている or アニメーション中なので、処理を抜ける.
			if (this.showing == false ||
				(this.animCtrl != null && this.animCtrl.playing))
			{
				return;
			}

			this.m_presentList = null;
			this.SetActive(false);
			this.SetSelectUi(m_defaultSelectUi, false);
		}

		/// <summary>
		/// 素材情報を更新.
		/// </summary>
		/// <param name="index">インデックス.</param>
		private void UpdateMaterial(int index)
		{
			if (index >= m_presentList.Count ||
				index >= m_materialInfos.Length)
			{
				return;
			}

			// A row whose item ItemManager does not return keeps whatever text it already had.
			var item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(m_presentList[index].m_itemId);
			if (item == null)
			{
				return;
			}

			m_materialInfos[index].m_txtName.text = UiCommon.GetItemNameText(m_presentList[index].m_itemId, this.enableQuestion);

			// The row is grayed when the item is not flagged isNew or more is needed than held:
			// needing 3 with 2 held grays the row, while needing 2 with 2 held keeps it white if
			// isNew.
			if (!item.isNew || m_presentList[index].m_itemNum > item.possessionNumber)
			{
				UiCommon.SetColor(m_materialInfos[index].m_txtName, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_materialInfos[index].m_txtNum, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_materialInfos[index].m_txtPossession, UiCommon.ColorType.Gray);
			}
			else
			{
				UiCommon.SetColor(m_materialInfos[index].m_txtName, UiCommon.ColorType.White);
				UiCommon.SetColor(m_materialInfos[index].m_txtNum, UiCommon.ColorType.White);
				UiCommon.SetColor(m_materialInfos[index].m_txtPossession, UiCommon.ColorType.White);
			}

			m_materialInfos[index].m_txtNum.text = m_presentList[index].m_itemNum.ToString();
			m_materialInfos[index].m_txtPossession.text = item.possessionNumber.ToString();
		}


		/// <summary>
		/// 説明の表示を更新します.
		/// </summary>
		private void UpdateDescriptionText()
		{
			for (int i = 0; i < m_btnMaterials.Length; ++i)
			{
				if (this.selectingUi == m_btnMaterials[i])
				{
					if (m_presentList != null)
					{
						// A selected button past the end of the list leaves the previous
						// description unchanged.
						if (i < m_presentList.Count)
						{
							// 素材UIに何かが選択されている.
							m_txtDescription.text = UiCommon.GetItemDescriptionText(m_presentList[i].m_itemId, this.enableQuestion);
						}
					}
					break;
				}
			}
		}
	}
}
