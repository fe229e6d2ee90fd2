/*
 * Holds per-floor settings as a Unity ScriptableObject made of named sheets of Param rows. Each
 * row is keyed by a string id and carries text, area, progress window, scene type, audio ids,
 * camera placement, ground, fog and record options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstFloorData : ScriptableObject
	{
		public List<MstFloorData.Sheet> m_sheets = new List<MstFloorData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstFloorData.Param> m_list = new List<MstFloorData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_textId;

			public int m_areaId;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public int m_sceneType;

			public int m_machineryCondition;

			public string m_dayBgmId;

			public string m_nightBgmId;

			public string m_environmentBgmId;

			public int m_reverbValue;

			/// <summary>
			/// The camera values are separate floats rather than a Vector3, so each axis is set and
			/// read on its own.
			/// </summary>
			public float m_cameraOffsetX;

			public float m_cameraOffsetY;

			public float m_cameraOffsetZ;

			public float m_cameraAngleX;

			public float m_cameraAngleY;

			public float m_cameraAngleZ;

			public float m_cameraDistance;

			public float m_fieldOfView;

			public float m_farClipPlane;

			public float m_autoShakeTime;

			public float m_autoShakeAmplitude;

			public string m_groundId;

			public string m_fogParameterName;

			public int m_recordReleaseProgress;

			public string m_recordReleaseFlag;

			public string m_recordGraphicId;

			public int m_recordSortId;

			/// <summary>
			/// Like the other bools in this row, false unless set in the data.
			/// </summary>
			public bool m_disableRecord;

			public float m_loadWaitDistance;

			public bool m_excludeRecordRate;

			public bool m_excludeMemoryDataExporter;
		}
	}
}
