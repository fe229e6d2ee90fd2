/*
 * Holds area master data as a Unity ScriptableObject asset: named sheets, each with a list of
 * Param rows. Unity can serialize the nested classes because they are marked Serializable.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
public class MstAreaData : ScriptableObject
{
    /// <summary>
    /// Starts as an empty list, so readers see zero sheets rather than null until sheets are filled
    /// in.
    /// </summary>
    public List<Sheet> m_sheets = new List<Sheet>();

	[Serializable]
	public class Sheet
	{
	    public string             m_name = string.Empty;
	    public List<Param>        m_list = new List<Param>();
	}

	[Serializable]
	public class Param
	{
        public int                m_id;                         //!< ID
        public string             m_placementPosId;             //!< 初期配置ID
        public int                m_shiningPointCompleteBonus;  //!< シャイニングポイント達成分アップ
        public string             m_enableFlag;                 //!< 選択可能とするフラグのキー
        public string             m_textId;                     //!< マジック文字列ID
        public int                m_sortId;                     //!< ソート用ID
    }
}
}
