/*
 * Holds one inventory item as a category-specific ItemParameter picked from the item ID. Its
 * properties forward to that parameter and return defaults such as 0, false, an empty string or
 * Invalid when no parameter exists. Initialize builds the parameter, then caches sortId from the
 * category's master data and phonetic from MasterDataManager; Clear drops all three. Category-only
 * fields such as characterId and sortIndex are reached only for the categories that have them.
 */
using System;
using UnityEngine;

using Garveto;

namespace Garveto
{
/// <summary>アイテムのデータ</summary>
public class Item 
{
//============================================================================
//	データメンバ変数
//============================================================================
	/// <summary>アイテムパラメータ</summary>
	Garveto.ItemParameter m_itemParameter;
//============================================================================
//	初期化・解放
//============================================================================
	/// <summary>コンストラクタ</summary>
	public Item ()
	{

	}
	/// <summary>初期化する</summary>
	public void Initialize(string itemId)
	{
		//作成
		Garveto.ItemParameter l_itemParameter = null;
		// A category other than the eight listed leaves l_itemParameter null, and the method
		// returns before touching any field, so an earlier parameter, sortId and phonetic stay in
		// place.
		Garveto.ItemCategory l_category = Garveto.ItemCommon.GetCategory(itemId);
		switch(l_category)
		{
		//霊子
		case ItemCategory.Spritnite:
			l_itemParameter = new Garveto.ItemSpritniteParameter();
			break;
		//メモリ
		case ItemCategory.Memory:
			l_itemParameter = new Garveto.ItemMemoryParameter();
			break;
		//武器
		case ItemCategory.Weapon:
			l_itemParameter = new Garveto.ItemWeaponParameter();
			break;
		//ガード
		case ItemCategory.Guard:
			l_itemParameter = new Garveto.ItemGuardParameter();
			break;
		//消費アイテム
		case ItemCategory.Consumption:
			l_itemParameter = new Garveto.ItemConsumptionParameter();
			break;
		//素材
		case ItemCategory.Material:
			l_itemParameter = new Garveto.ItemMaterialParameter();
			break;
		//食材
		case ItemCategory.Ingredient:
			l_itemParameter = new Garveto.ItemIngredientParameter();
			break;
		//貴重品
		case ItemCategory.Valuable:
			l_itemParameter = new Garveto.ItemValuableParameter();
			break;
		}
		if(l_itemParameter == null)
		{
			return;
		}
		//初期化
		l_itemParameter.Initialize(itemId);
		//データ
		m_itemParameter = l_itemParameter;

		{
			// ソート用IDを保持しておく
			ItemCategory l_category2 = Garveto.ItemCommon.GetCategory( itemId);
			// Each case casts back to the type created for the same category above; a missing
			// master record leaves sortId at its previous value.
			switch( l_category2)
			{
				// 霊子
				case ItemCategory.Spritnite:
					Garveto.ItemSpritniteParameter l_parameter = m_itemParameter as Garveto.ItemSpritniteParameter;
					Garveto.MstItemSpritniteData.Param l_param = l_parameter.masterData;
					if( l_param == null) {
						break;
					}
					this.sortId = l_param.m_sortId;
					break;
				//メモリ
				case Garveto.ItemCategory.Memory:
					Garveto.ItemMemoryParameter l_parameter2 = m_itemParameter as Garveto.ItemMemoryParameter;
					Garveto.MstItemMemoryData.Param l_param2 = l_parameter2.masterData;
					if( l_param2 == null) {
						break;
					}
					this.sortId = l_param2.m_sortId;
					break;
				//武器
				case ItemCategory.Weapon:
					Garveto.ItemWeaponParameter l_parameter3 = m_itemParameter as Garveto.ItemWeaponParameter;
					Garveto.MstItemWeaponData.Param l_param3 = l_parameter3.masterData;
					if( l_param3 == null) {
						break;
					}
					this.sortId = l_param3.m_sortId;
					break;
				//ガード
				case Garveto.ItemCategory.Guard:
					Garveto.ItemGuardParameter l_parameter4 = m_itemParameter as Garveto.ItemGuardParameter;
					Garveto.MstItemGuardData.Param l_param4 = l_parameter4.masterData;
					if( l_param4 == null) {
						break;
					}
					this.sortId = l_param4.m_sortId;
					break;
				// 消費アイテム
				case Garveto.ItemCategory.Consumption:
					Garveto.ItemConsumptionParameter l_parameter7 = m_itemParameter as Garveto.ItemConsumptionParameter;
					Garveto.MstItemConsumptionData.Param l_param7 = l_parameter7.masterData;	
					if( l_param7 == null) {
						break;
					}
					this.sortId = l_param7.m_sortId;	
					break;	
				// 素材
				case Garveto.ItemCategory.Material:
					Garveto.ItemMaterialParameter l_parameter5 = m_itemParameter as Garveto.ItemMaterialParameter;
					Garveto.MstItemMaterialData.Param l_param5 = l_parameter5.masterData;	
					if( l_param5 == null) {
						break;
					}
					this.sortId = l_param5.m_sortId;	
					break;	
				// 食材
				case Garveto.ItemCategory.Ingredient:
					Garveto.ItemIngredientParameter l_parameter6 = m_itemParameter as Garveto.ItemIngredientParameter;
					Garveto.MstItemMaterialData.Param l_param6 = l_parameter6.masterData;	
					if( l_param6 == null) {
						break;
					}
					this.sortId = l_param6.m_sortId;	
					break;	
				// 貴重品
				case Garveto.ItemCategory.Valuable:
					Garveto.ItemValuableParameter l_parameter8 = m_itemParameter as Garveto.ItemValuableParameter;
					Garveto.MstItemValuableData.Param l_param8 = l_parameter8.masterData;	
					if( l_param8 == null) {
						break;
					}
					this.sortId = l_param8.m_sortId;	
					break;

			}		
			 
			// phonetic is set for every recognized category, even when the master data lookup
			// above found nothing.
			phonetic = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextPhonetic(itemId);
		}

	}
	/// <summary>クリアする</summary>
	public void Clear()
	{
		// After Clear, every forwarding property falls back to its default, and category reports
		// Invalid.
		m_itemParameter = null;
		sortId = 0;
		phonetic = null;
	}

//============================================================================
//	メソッド
//============================================================================
	/// <summary>パラメータを取得する</summary>
	public T GetParameter<T>() where T: Garveto.ItemParameter
	{
		// Returns null both when no parameter exists and when T does not match the stored type, so
		// callers must check the result.
		if (m_itemParameter == null || (!(m_itemParameter is T)))
		{
			return null;
		}
        return (T)m_itemParameter;
	}
//============================================================================
//	プロパティ
//============================================================================
	/// <summary>ユニークID</summary>
    public int uniqueId { get; set;}
    /// <summary>ソートID</summary>
    public int sortId { get; set; }
    /// <summary>読み仮名</summary>
    public string phonetic { get; private set; }
	/// <summary>アイテムID</summary>
    public string itemId 
    { 
        get 
        {
            if(m_itemParameter == null)
            {
                // Returns an empty string rather than null when no parameter exists.
                return string.Empty;
            }
            return m_itemParameter.itemId;
        }
    }
    /// <summary>カテゴリ</summary>
    public Garveto.ItemCategory category { get {
            if(m_itemParameter == null)
            {
                return Garveto.ItemCategory.Invalid;
            }
            // The category comes from the stored parameter object, not from a fresh GetCategory
            // lookup on the ID.
            return m_itemParameter.GetCategory();
        }}
	/// <summary>キャラID</summary>
	public string characterId 
	{ 
        get 
		{ 
			// Only Weapon, Guard and Spritnite carry a character ID; every other category, Invalid
			// included, reads null.
			string l_val = null;
			Garveto.ItemCategory l_category = this.category;
			switch(l_category)
			{
			case Garveto.ItemCategory.Weapon:
				{
					var l_parameter = this.GetParameter<Garveto.ItemWeaponParameter>();
					l_val = l_parameter.characterId;
				}
				break;

			case Garveto.ItemCategory.Guard:
				{
					var l_parameter = this.GetParameter<Garveto.ItemGuardParameter>();
					l_val = l_parameter.characterId;
				}
				break;

			case Garveto.ItemCategory.Spritnite:
				{
					var l_parameter = this.GetParameter<Garveto.ItemSpritniteParameter>();
					l_val = l_parameter.characterId;
				}
				break;
			}
			return l_val; 
		}
        set 
		{ 
			// Setting it on any other category is silently ignored.
			Garveto.ItemCategory l_category = this.category;
			switch(l_category)
			{
			case Garveto.ItemCategory.Weapon:
				{
					var l_parameter = this.GetParameter<Garveto.ItemWeaponParameter>();
					l_parameter.characterId = value;
				}
				break;

			case Garveto.ItemCategory.Guard:
				{
					var l_parameter = this.GetParameter<Garveto.ItemGuardParameter>();
					l_parameter.characterId = value;
				}
				break;

			case Garveto.ItemCategory.Spritnite:
				{
					var l_parameter = this.GetParameter<Garveto.ItemSpritniteParameter>();
					l_parameter.characterId = value;
				}
				break;
			}
		}
	}
	/// <summary>所持数</summary>
	public int possessionNumber 
	{
		get 
		{
			if(m_itemParameter == null)
			{
				// A missing parameter reads as zero owned.
				return 0;
			}
			return m_itemParameter.possessionNumber;
		}
		set 
		{
			if(m_itemParameter == null)
			{
				// Writes are dropped when no parameter exists.
				return;
			}
			m_itemParameter.possessionNumber = value;
		}
	}
	/// <summary>所持数上限</summary>
	public int possessionMax 
	{
		get 
		{
			if(m_itemParameter == null)
			{
				return 0;
			}
			// Zero when there is no parameter, so a missing item reads as having no capacity.
			return m_itemParameter.possessionMax;
		}
	}
	/// <summary>ソートインデックス</summary>
	public int sortIndex 
	{ 
		get 
		{ 
			// Every category other than Weapon and Guard reads -1.
			int l_val = -1;
			Garveto.ItemCategory l_category = this.category;
			switch(l_category)
			{
			case Garveto.ItemCategory.Weapon:
				{
					var l_parameter = this.GetParameter<Garveto.ItemWeaponParameter>();
					l_val = l_parameter.sortIndex;
				}
				break;

			case Garveto.ItemCategory.Guard:
				{
					var l_parameter = this.GetParameter<Garveto.ItemGuardParameter>();
					l_val = l_parameter.sortIndex;
				}
				break;
			}
			return l_val; 
		}
		set 
		{ 
			// Writes for categories other than Weapon and Guard are dropped.
			Garveto.ItemCategory l_category = this.category;
			switch(l_category)
			{
			case Garveto.ItemCategory.Weapon:
				{
					var l_parameter = this.GetParameter<Garveto.ItemWeaponParameter>();
					l_parameter.sortIndex = value;
				}
				break;

			case Garveto.ItemCategory.Guard:
				{
					var l_parameter = this.GetParameter<Garveto.ItemGuardParameter>();
					l_parameter.sortIndex = value;
				}
				break;
			}
		}
	}
	/// <summary>新着か</summary>
	public bool isNew 
	{
		get 
		{
			if(m_itemParameter == null)
			{
				return false;
			}
			// New and browsed are separate flags on the parameter; without a parameter both read
			// false.
			return m_itemParameter.isNew;
		}
	}
	/// <summary>既読</summary>
	public bool isBrowsed
	{
		get 
		{
			if(m_itemParameter == null)
			{
				return false;
			}
			return m_itemParameter.isBrowsed;
		}
		set 
		{
			if(m_itemParameter == null)
			{
				// Without a parameter the browsed mark cannot be stored and is lost.
				return;
			}
			m_itemParameter.isBrowsed = value;
		}
	}
	/// <summary>取得時刻</summary>
	public long getTime
	{
		get 
		{
			if(m_itemParameter == null)
			{
				// A missing parameter reads as acquisition time 0.
				return 0;
			}
			return m_itemParameter.getTime;
		}
		set 
		{
			if(m_itemParameter == null)
			{
				// Writes of the acquisition time are dropped when no parameter exists.
				return;
			}
			m_itemParameter.getTime = value;
		}
	}
	/// <summary>ユニークか</summary>
	public bool isUnique { get { return Garveto.ItemCommon.IsUnique(category); }}
	/// <summary>装備品か</summary>
	public bool isEquipmentItem { get { return Garveto.ItemCommon.IsEquipmentItem(category); }}
}
}
