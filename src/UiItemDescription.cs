/*
 * Fills an item help panel with description text, one of two window frames, and a row of
 * party-member face icons for equippable items. SetItem does all of this in one pass. It sets the
 * text and picks the frame by item category, returning early for frames that have no face row. It
 * then filters and sorts party members from SaveDataManager and fills one FaceObjects slot per
 * member with an equipped marker and, in buy mode, a stat up or down arrow. height reads whichever
 * frame is active, and ClearItem resets the stored item so that height drops back to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Garveto.ExcelDefine;

namespace Garveto
{
	// アイテム説明表示処理
	public class UiItemDescription : UiBaseMonoBehaviour
	{
		// 表示用オブジェクト群
		[Serializable]
		class FaceObjects
		{
			[SerializeField] GameObject m_go;									// オブジェクト本体

			[SerializeField] public Image m_imgFace;							// 顔表示のimage
            [SerializeField] public Image m_imgEquiped;                         // 装備含まれるのimage
            [SerializeField] public GameObject m_goUp;                          // 装備時が上昇のオブジェクト
            [SerializeField] public GameObject m_goDown;                        // 装備時が減少のオブジェクト

            /// <summary>
            /// Shows or hides the whole slot through m_go; SetItem sets the face, marker and arrow
            /// children separately.
            /// </summary>
            public void SetActive(bool isActive)
			{
				m_go.SetActive(isActive);
			}
		}

		[SerializeField] RectTransform m_transWindow;                           // ひし形ウィンドウ座標
        [SerializeField] RectTransform m_transWindowEquipment;                  // 合成が可能のウィンドウ座標

        [SerializeField] Text m_txtDescription;									// テキスト

		[SerializeField] FaceObjects[] m_faceObjects;							// 表示用オブジェクト群

        [SerializeField] GameObject m_goWhiteLine;                              // 白線のオブジェクト（合成用）

		/// <summary>
		/// Returns 0 until SetItem has stored an item, and again after ClearItem; otherwise it
		/// returns the Y size of the equipment frame when that frame is active, else the Y size of
		/// the plain frame.
		/// </summary>
		public float height
		{
			get{
                if (m_item == null)
                {
                    return 0;
                }

                return m_transWindowEquipment.gameObject.activeSelf ? m_transWindowEquipment.sizeDelta.y : m_transWindow.sizeDelta.y;
            }
		}

		Item	m_item;					// ヘルプ対象アイテム

		void Awake()
		{
		}

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		// アイテム設定
		public void SetItem(Item item, bool isInheritSrc = false, bool isBuy = false)
		{
			// A null item only blanks the text; the stored item, the frames and the face slots
			// keep their state from the previous call.
			if(item == null)
			{
				m_txtDescription.text = string.Empty;
				return;
			}

			m_item = item;

			//*********************
			// 説明文表示
			m_txtDescription.text = UiCommon.GetItemDescriptionText(m_item.itemId);

            //*********************
            // ウィンドウ表示調整
            if (isInheritSrc)
            {
                // With isInheritSrc the plain frame is used whatever the category, and no face
                // slots are updated.
                m_transWindow.gameObject.SetActive(true);
                m_transWindowEquipment.gameObject.SetActive(false);
                if(m_goWhiteLine != null)
                {
                    m_goWhiteLine.SetActive(false);
                }
                return;
            }
            else
            {
                // Frame choice needs both frames; if either is unassigned, the switch is skipped
                // and the method goes on to fill face slots for any category.
                if (m_transWindow != null && m_transWindowEquipment != null)
                {
                    switch (m_item.category)
                    {
                        // Equippable categories use the equipment frame with the white line and
                        // continue to the face row below.
                        case ItemCategory.Spritnite:
                        case ItemCategory.Weapon:
                        case ItemCategory.Guard:
                            m_transWindow.gameObject.SetActive(false);
                            m_transWindowEquipment.gameObject.SetActive(true);
                            if (m_goWhiteLine != null)
                            {
                                m_goWhiteLine.SetActive(true);
                            }
                            break;

                        // Memory and every other category use the plain frame and end here, so the
                        // face slots keep their previous state.
                        case ItemCategory.Memory:
                        default:
                            m_transWindow.gameObject.SetActive(true);
                            m_transWindowEquipment.gameObject.SetActive(false);
                            if (m_goWhiteLine != null)
                            {
                                m_goWhiteLine.SetActive(false);
                            }
                            return;
                    }
                }
            }


			//*********************
			// 表示キャラ選別
			List<PlayerParameter> characterList = new List<PlayerParameter>();
			// Collects party members (isPartyIn) who can equip the item; for categories not listed
			// in the switch, every party member is kept.
			for(int i = 0; i < SaveDataManager.instance.playerParameterList.Count; ++i)
			{
				PlayerParameter p = SaveDataManager.instance.playerParameterList[i];
				// 表示条件を既に満たしているのか？
				if(!p.isPartyIn)		continue;
				switch(m_item.category)
				{
					case ItemCategory.Weapon:
					case ItemCategory.Guard:
						// Weapons and guards are tested against the single slot that
						// GetEquipmentIndex picks for the item.
						EquipmentIndex index = ItemCommon.GetEquipmentIndex(m_item);
						if(!ItemCommon.IsEnableEquipment(p.characterId, index, m_item))
						{
							continue;
						}
						break;
					case ItemCategory.Spritnite:
						// A spritnite passes if any of three slot kinds accepts it: Command/Base,
						// Counter/Base or Setsuna/Setsuna.
						bool isEnableEquipList = ItemCommon.IsEnableEquipment(p.characterId, SpritniteCategory.Command, SpritniteIndex.Base, m_item);
						isEnableEquipList |= ItemCommon.IsEnableEquipment(p.characterId, SpritniteCategory.Counter, SpritniteIndex.Base, m_item);
						isEnableEquipList |= ItemCommon.IsEnableEquipment(p.characterId, SpritniteCategory.Setsuna, SpritniteIndex.Setsuna, m_item);

                        if (!isEnableEquipList)
						{
							continue;
						}
						break;
				}

				characterList.Add(SaveDataManager.instance.playerParameterList[i]);
			}

            // 表示優先順番をキャラＩＤで並び替える
			characterList.Sort(
				delegate(PlayerParameter a, PlayerParameter b)
				{
					// Sorts by ascending characterIndex; the subtraction gives the negative, zero
					// or positive result that Comparison needs, e.g. 2 - 5 = -3 puts index 2
					// first.
					return a.characterIndex - b.characterIndex;
				});

            //*********************
            // 表示キャラによる表示
            for (int i = 0; i < m_faceObjects.Length; ++i)
			{
				// Slots beyond the number of eligible members are hidden, and members beyond the
				// number of slots are not shown.
				if(i >= characterList.Count)
				{
					m_faceObjects[i].SetActive(false);
					continue;
				}

				PlayerParameter p = characterList[i];
	            m_faceObjects[i].SetActive(true);
	            m_faceObjects[i].m_imgFace.sprite = UiCommon.GetFaceIconSprite(p.characterId);

                bool isEquip = false;
                // In buy mode the marker means the member already has an item with the same itemId
                // equipped; otherwise it means the item's own characterId is this member's.
                if (isBuy == true)
                {
                    switch(m_item.category)
                    {
                        case ItemCategory.Weapon:
                        case ItemCategory.Guard:
                            EquipmentIndex index = ItemCommon.GetEquipmentIndex(m_item);
                            Item equipIitem = p.GetEquipmentItem(index);
                            if (equipIitem != null && (equipIitem.itemId == m_item.itemId))
                            {
                                isEquip = true;
                            }
                            break;
                        
                        case ItemCategory.Spritnite:
                            // Only the first GetSpriniteReleaseNumber spritnite rows are checked,
                            // each in its Base and Setsuna slot, and the break leaves the loop at
                            // the first match.
                            for (int j = 0; j < p.GetSpriniteReleaseNumber(); j ++)
                            {
                                Item spritniteItem = p.GetSpritniteItem(j, SpritniteIndex.Base);
                                if(spritniteItem != null && (spritniteItem.itemId == m_item.itemId ))
                                {
                                    isEquip = true;
                                    break;
                                }

                                spritniteItem = p.GetSpritniteItem(j, SpritniteIndex.Setsuna);
                                if(spritniteItem != null && (spritniteItem.itemId == m_item.itemId ))
                                {
                                    isEquip = true;
                                    break;
                                }
                            }

                            break;
                    }
                }
                else
                {
                    if (item.characterId == p.characterId)
                    {
                        isEquip = true;
                    }
                }

                m_faceObjects[i].m_imgEquiped.gameObject.SetActive(isEquip);
                // The marker sprite is assigned every time, whether or not the marker is visible.
                m_faceObjects[i].m_imgEquiped.sprite = UiManager.instance.GetSprite("ui_shp_003", ResourcesLoadCategory.Dynamic);

                // 表示装備のステータスの変化量
                if(m_faceObjects[i].m_goUp != null && m_faceObjects[i].m_goDown != null)
                {
                    bool isUp = false;
                    bool isDown = false;
                    if(isBuy == true)
                    {
                        EquipmentIndex index = ItemCommon.GetEquipmentIndex(m_item);
                        Item equipIitem = p.GetEquipmentItem(index);

                        int getAtk = 0;
                        int getDef = 0;
                        int getWis = 0;
                        int getSpd = 0;

                        int equipedAtk = 0;
                        int equipedDef = 0;
                        int equipedWis = 0;
                        int equipedSpd = 0;

                        // Compares the sum of the four status values GetEquipmentStatus fills for
                        // the item with the sum for what is in the same slot now. For example, a
                        // new sum of 10 against an equipped sum of 8 shows the up arrow, and equal
                        // sums show neither arrow.
                        ItemCommon.GetEquipmentStatus(m_item, ref getAtk, ref getDef, ref getWis, ref getSpd);
                        ItemCommon.GetEquipmentStatus(equipIitem, ref equipedAtk, ref equipedDef, ref equipedWis, ref equipedSpd);

                        int getStatusSum = getAtk + getDef + getWis + getSpd;
                        int equipedStatusSum = equipedAtk + equipedDef + equipedWis + equipedSpd;

                        if(getStatusSum > equipedStatusSum)
                        {
                            isUp = true;
                        }
                        else if(getStatusSum < equipedStatusSum)
                        {
                            isDown = true;
                        }
                    }

                    m_faceObjects[i].m_goUp.SetActive(isUp);
                    m_faceObjects[i].m_goDown.SetActive(isDown);

                }


	        }
		}

		// 表示クリア
		public void ClearItem()
		{
			// Only forgets the item so that height returns 0; the text, frames and face slots stay
			// as they are.
			m_item = null;
		}
	}
}
