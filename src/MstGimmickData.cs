/*
 * Stores gimmick rows in a Unity asset as named sheets; each row maps a string id to a graphic id
 * and to scale, collision and reaction values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGimmickData : ScriptableObject
	{
		public List<MstGimmickData.Sheet> m_sheets = new List<MstGimmickData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGimmickData.Param> m_list = new List<MstGimmickData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_graphicId;

			public float m_modelScale;

			public float m_effectScale;

			/// <summary>
			/// Collision scale is kept as three floats, one per axis.
			/// </summary>
			public float m_collisionScaleX;

			public float m_collisionScaleY;

			public float m_collisionScaleZ;

			public int m_collisionType;

			public float m_reactionRange;

			public float m_reactionOffsetZ;
		}
	}
}
