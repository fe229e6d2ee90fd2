/*
 * Holds one buff or debuff entry parsed from a string array. Item 0 gives the calc type and item 1
 * the target status. The value is read from item 3 for non-enemies and from item 2 for enemies, so
 * a non-enemy array needs at least four items.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ステータスパラメーター
	/// </summary>
	public struct StatusUpDownParameter
	{
		/// <summary>
		/// バフ状態
		/// </summary>
		public enum StatusType
		{
			Up,
			Down,
		}

		public string m_buffDebuffId;
		public StatusType m_statusType;
		public ExcelDefine.StatusCalc m_calcType;
		public ExcelDefine.StatusParam m_targetStatus;
		public float m_calcValue;
		public bool m_isFood;
		public bool m_isEquip;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public StatusUpDownParameter(string buffDebuffId, StatusType statusType, bool isFood, bool isEquip, bool isEnemy, string[] buffDebuffParams)
		{
			m_buffDebuffId = buffDebuffId;
			m_statusType = statusType;
			m_calcType = buffDebuffParams[0].ToEnum<ExcelDefine.StatusCalc>();
			m_targetStatus = buffDebuffParams[1].ToEnum<ExcelDefine.StatusParam>();
			m_calcValue = !isEnemy ? buffDebuffParams[3].ToFloat() : buffDebuffParams[2].ToFloat();
			m_isFood = isFood;
			m_isEquip = isEquip;
		}
	}
}
