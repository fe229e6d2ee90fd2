/*
 * Pairs a spritnite's base item with an optional sub item and derives battle-screen data from
 * them. Every property recomputes its value from the items' parameters and the MasterDataManager
 * singleton on each access; nothing is cached. haveSubSlot is a null check on the sub item, and it
 * gates the properties that read the sub item's sublimation.
 */
namespace Garveto
{
	using System.Collections.Generic;

	/// <summary>
	/// スキルスプリ搭載個数と拡張させたときの独自パラメーター
	/// </summary>
	public class BattleSpritniteParameter
	{
		public Item m_baseSpritnite;
		/// <summary>
		/// May be null; haveSubSlot reports that case.
		/// </summary>
		public Item m_subSpritnite; // メインスプリ or 昇華用スプリ(かもしれない)

		public BattleSpritniteParameter(Item baseSpritnite, Item subSpritnite)
		{
			m_baseSpritnite = baseSpritnite;
			m_subSpritnite = subSpritnite;
		}

		/// <summary>
		/// ベーススロットのパラメータをそのまま返す
		/// </summary>
		public ItemSpritniteParameter baseSpritniteParam
		{
			get
			{
				return m_baseSpritnite.GetParameter<ItemSpritniteParameter>();
			}
		}

		/// <summary>
		/// サブスロットのパラメータをそのまま返す
		/// </summary>
		public ItemSpritniteParameter subSpritniteParam
		{
			get
			{
				return m_subSpritnite.GetParameter<ItemSpritniteParameter>();
			}
		}

		/// <summary>
		/// 選択中のサブスプリから参照できる昇華マスタを返す(サブスロットにスプリがなければnull)
		/// </summary>
		public MstSublimationData.Param subMstSublimationData
		{
			get
			{
				// Returns null without touching the sub item when there is no sub slot. Otherwise
				// it looks up the sublimation ID stored in the sub item's master data.
				return !haveSubSlot ? null : SingletonMonoBehaviour<MasterDataManager>.instance.GetSublimationData(subSpritniteParam.masterData.m_sublimationId);
			}
		}

		/// <summary>
		/// サブスプリ枠があるか（スプリ所持数が1か、2種類の昇華術を持っているスプリで表記が変わるので使い分ける）
		/// </summary>
		public bool haveSubSlot
		{
			get
			{
				return !(m_subSpritnite == null);
			}
		}

		/// <summary>
		/// バトル画面で使用できる昇華術かどうか
		/// </summary>
		public bool sublimationEnable
		{
			get
			{
				// Each check below returns false. The cases are: no sub item, ten or more
				// sublimations already on the base, no master row for the sub's sublimation, or
				// that sublimation already on the base as many times as its m_addLimit. For
				// example, with m_addLimit 2 and the ID listed twice on the base, the result is
				// false.
				if (!haveSubSlot)
				{
					return false;
				}
				if (baseSpritniteParam.sublimationList.Count >= 10)
				{
					return false;
				}
				// Read once into a local so the count lambda and the limit both use the same row.
				MstSublimationData.Param subMstSublimData = subMstSublimationData;
				if (subMstSublimData == null)
				{
					return false;
				}
				if (System.Linq.Enumerable.Count(baseSpritniteParam.sublimationList, (string x) => x == subMstSublimData.m_id) >= subMstSublimData.m_addLimit)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// 昇華スプライト合成済みリストをバトル画面用に表示
		/// </summary>
		public List<MstSublimationData.Param> baseSublimationDataList
		{
			get
			{
				// Returns null for a missing or empty list. Otherwise the result can still be
				// empty, when every entry is blank or has no master row.
				if (baseSpritniteParam.sublimationList.IsNullOrEmpty())
				{
					return null;
				}
				// The capacity of 10 matches the ten-entry cap checked in sublimationEnable.
				List<MstSublimationData.Param> list = new List<MstSublimationData.Param>(10);
				for (int i = 0; i < baseSpritniteParam.sublimationList.Count; i++)
				{
					if (baseSpritniteParam.sublimationList[i].IsNullOrEmpty())
					{
						continue;
					}
					MstSublimationData.Param sublimationData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSublimationData(baseSpritniteParam.sublimationList[i]);
					if (sublimationData != null)
					{
						list.Add(sublimationData);
					}
				}

				return list;
			}
		}

		/// <summary>
		/// ベーススロットのスキルのマスタデータをそのまま返す
		/// </summary>
		public MstSkillData.Param baseMstSkillData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(baseSkillId);
			}
		}

		/// <summary>
		/// ベーススロットのスキルのスキルIDをそのまま返す
		/// </summary>
		public string baseSkillId
		{
			get
			{
				return baseSpritniteParam.masterData.m_skillId;
			}
		}


		/// <summary>
		/// Sec名称：ベーススロットのスキルの名前をそのまま返す
		/// </summary>
		public string baseSkillName
		{
			get
			{
				return BattleCommon.GetSpritniteName(m_baseSpritnite);
			}
		}

		/// <summary>
		/// Sec名称：ベーススロットのスキルの説明をそのまま返す
		/// </summary>
		public string baseSkillDescription
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(baseSpritniteParam.itemId);
			}
		}

		/// <summary>
		/// 節奈適用された効果
		/// </summary>
		public List<MstSetsunaSystemData.Param> setsunaData
		{
			get
			{
				List<MstSetsunaSystemData.Param> setsunaData = null;
				ExcelDefine.SpritniteCategory category = BattleCommon.GetSpritniteCategory(m_baseSpritnite);

				// Command spritnites take setsuna data from the sub item when one is present, or
				// else from the base skill's m_setsunaId if it is set. Counter spritnites take it
				// only from the sub item, and any other category yields null.
				if (category == ExcelDefine.SpritniteCategory.Command)
				{
					if (haveSubSlot)
					{
						setsunaData = BattleCommon.GetSpritniteSetsunaData(m_subSpritnite);
					}
					else if (!baseMstSkillData.m_setsunaId.IsNullOrEmpty())
					{
						setsunaData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSetsunaSystemData(baseMstSkillData.m_setsunaId);
					}
				}
				else if (category == ExcelDefine.SpritniteCategory.Counter)
				{
					if (haveSubSlot)
					{
						setsunaData = BattleCommon.GetSpritniteSetsunaData(m_subSpritnite);
					}
				}

				return setsunaData;
			}
		}

		/// <summary>
		/// カウンター専用の節奈適用された効果
		/// </summary>
		public List<MstSetsunaSystemData.Param> counterSetsunaData
		{
			get
			{
				List<MstSetsunaSystemData.Param> setunaData = null;
				ExcelDefine.SpritniteCategory category = BattleCommon.GetSpritniteCategory(m_baseSpritnite);

				// Only Counter spritnites have counter setsuna data, and it is read from the base
				// item.
				if (category == ExcelDefine.SpritniteCategory.Counter)
				{
					setunaData = BattleCommon.GetSpritniteCounterSetsunaData(m_baseSpritnite);
				}

				return setunaData;
			}
		}
	}
}
