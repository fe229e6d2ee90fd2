/*
 * Holds motion rows as a Unity asset in one flat m_param list, without the Sheet grouping most
 * tables here use. Each Param names a motion and attaches an effect, a sound, a collision number
 * and a voice, each with its own frame values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstMotionData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_motionName;

			public string m_effectId;

			public float m_effectStartFrame;

			public float m_effectStopFrame;

			public string m_sePack;

			public string m_seId;

			public float m_seStartFrame;

			public float m_seStopFrame;

			public int m_collisionNo;

			public float m_collisionStartFrame;

			public string m_voiceId;

			public float m_voiceStartFrame;

			public float m_voiceStopFrame;
		}

		public List<Param> m_param = new List<Param>();
	}
}
