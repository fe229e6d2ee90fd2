/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row links an id to an
 * enemy-placement id and a destination-position id, and carries one camera angle and three camera
 * position floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstColosseumData : ScriptableObject
	{
		public List<MstColosseumData.Sheet> m_sheets = new List<MstColosseumData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstColosseumData.Param> m_list = new List<MstColosseumData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_enemyPlacementId;

			public string m_destinationPosId;

			public float m_cameraAngleX;

			/// <summary>
			/// X, Y and Z are separate floats rather than a Vector3, so each is set on its own.
			/// </summary>
			public float m_cameraPositionX;

			public float m_cameraPositionY;

			public float m_cameraPositionZ;
		}
	}
}
