/*
 * Stores effect rows in a Unity ScriptableObject. Unlike the other tables here, it keeps one flat
 * m_param list with no named sheets. Each row names an effect and sets position, angle and scale,
 * each with an int start code, an optional node name and a trace flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstEffectData : ScriptableObject
	{
		public List<MstEffectData.Param> m_param = new List<MstEffectData.Param>();

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_effectName;

			/// <summary>
			/// m_startPosition, m_startAngle and m_startScale are int codes paired with a node-name
			/// string; this type gives no meaning to either.
			/// </summary>
			public int m_startPosition;

			public string m_startPositionNode;

			public bool m_tracePosition;

			public float m_posX;

			public float m_posY;

			public float m_posZ;

			public int m_startAngle;

			public string m_startAngleNode;

			public bool m_traceAngle;

			public float m_angleX;

			public float m_angleY;

			public float m_angleZ;

			public int m_startScale;

			public string m_startScaleNode;

			/// <summary>
			/// m_scale is a single float, while position and angle are stored per axis.
			/// </summary>
			public float m_scale;

			public bool m_traceScale;

			public int m_traceAlphaTarget;
		}
	}
}
