/*
 * Scene component holding one editor-set parameter set for each of six time-of-day zones.
 * RenderWorldMapParameter.CreateParameter finds one such object in the scene and copies these six
 * fields into an array indexed by RenderWorldMapTime, then blends color grading and fog between
 * two of its entries. Each field must therefore hold the settings for the zone it is copied to.
 */
using System;
using UnityEngine;


namespace Garveto
{
	/// <summary>
	/// 時間ゾーンパラメーターオブジェクト
	/// </summary>
	[Serializable]
	public class RenderWorldMapTimeParameterObject : BaseMonoBehaviour
	{
		/// <summary>
		/// Each field starts with a new instance, so a zone left unset in the editor still has
		/// default values when copied.
		/// </summary>
		[SerializeField]
		[Tooltip("早朝(夜)")]
		public	RenderWorldMapTimeParameter		m_earlyMorningOfNight		= new RenderWorldMapTimeParameter();
		
		[SerializeField]
		[Tooltip("早朝(朝)")]
		public	RenderWorldMapTimeParameter		m_earlyMorningOfMorning	= new RenderWorldMapTimeParameter();

		[SerializeField]
		[ Tooltip( "日中" ) ]
		public	RenderWorldMapTimeParameter		m_dayTime					= new RenderWorldMapTimeParameter();

		[SerializeField]
		[Tooltip("夕方(昼)")]
		public	RenderWorldMapTimeParameter		m_eveningOfNoon			= new RenderWorldMapTimeParameter();

		[SerializeField]
		[Tooltip("夕方(夜)")]
		public	RenderWorldMapTimeParameter		m_eveningOfNight			= new RenderWorldMapTimeParameter();

		[SerializeField]
		[ Tooltip("夜")]
		public	RenderWorldMapTimeParameter		m_night						= new RenderWorldMapTimeParameter();
	}
} // Garveto
