/*
 * Holds artifact master data as a Unity ScriptableObject asset. It uses the same layout as the
 * area data: a list of named sheets, each with a list of serializable Param rows. Reading code
 * picks a sheet and then walks its rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
public class MstArtifactData : ScriptableObject
{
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
        /// <summary>
        /// Unlike the area rows, this ID is a string, so lookups compare text.
        /// </summary>
        public string             m_id;                         //!< ID
        public int                m_sortId;                     //!< ソート用ID
        public string             m_graphicId;                  //!< モデルID
        public string             m_titleGraphicId;             //!< 立ち絵ID
        public float              m_modelScale;                 //!< スケール値(透過値)
        public string             m_keyPresentId;               //!< 紐づく贈呈アイテム
        public string             m_needFlag;                   //!< 条件フラグ
        /// <summary>
        /// Stored as a plain int, so any conversion to an enum happens in the reading code.
        /// </summary>
        public int                m_artifactType;               //!< 種別
        public int                m_overlapMax;                 //!< 重複獲得数
        public string             m_startupFlag;                //!< 発動スイッチ
        public string             m_floorPassiveId;             //!< 地脈ポイントのパッシブスキル
        /// <summary>
        /// Sits beside m_floorPassiveId as a separate column, and reading code chooses between the
        /// two.
        /// </summary>
        public string             m_floorPassiveIdForOriginal03;//!< 地脈ポイントのパッシブスキル（原作第3章の時のみ）
        public float              m_reactionRange;              //!< リアクション範囲
        public float              m_reactionOffsetZ;            //!< リアクション範囲調整：z値
        public string             m_jumpDestinationScene;       //!< リアクション時ワープ場所
        public int                m_floorPassiveArea;           //!< 地脈ポイントのパッシブスキルエリア指定
        public int                m_drawPriority;               //!< 描画優先度
        /// <summary>
        /// Defaults to false when unset.
        /// </summary>
        public bool               m_excludeRecordRate;          //!< 達成率で記録されないか
    }
}
}
