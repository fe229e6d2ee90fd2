using System;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ワールドマップ用レンダリングパラメーター
	/// </summary>
	public class RenderWorldMapParameter : BaseMonoBehaviour
	{
		[NonSerialized]
		RenderWorldMapTimeParameterObject		m_mapTimeParameterObject	= null;
		[NonSerialized]
		RenderWorldMapTimeParameter[]			m_mapTimeParameter			= null;
		[NonSerialized]
		float									m_blendRate					= 0.0f;//!< 0.0f ~ 1.0f
		[NonSerialized]
		RenderWorldMapTime						m_timeZone					= RenderWorldMapTime.NONE;
		[NonSerialized]
		RenderWorldMapTime						m_timeZoneOld				= RenderWorldMapTime.NONE;
		[NonSerialized]
		RenderFogParameter						m_fogParameter				= null;
		[NonSerialized]
		RenderColorGradingParameter				m_colorGradingParameter		= null;

		// シャドウ関係
		[SerializeField]
		[Range(0.0f,1.0f)]
		public float							m_shadowColorRateHigh		= 0.0f;//!< ベース影の濃さ

		
		public RenderWorldMapTimeParameter[]	mapTimeParameter			{ get { return m_mapTimeParameter; } }
		public RenderWorldMapTime				timeZone					{ get { return m_timeZone; } }
		public RenderWorldMapTime				timeZoneOld					{ get { return m_timeZoneOld; } }
		public float							blendRate					{ get { return m_blendRate; } }
		public RenderFogParameter				fogParameter				{ get { return m_fogParameter; } }
		public RenderColorGradingParameter		colorGradingParameter		{ get { return m_colorGradingParameter; } }

		public int blendIndexSrc {
			get {
				int blendIndexSrc = (int)m_timeZoneOld;
				if( blendIndexSrc < 0 ) {
					int blendIndexDst = this.blendIndexDst;
					blendIndexSrc = blendIndexDst;
				}
				return blendIndexSrc;
			}
		}

		public int blendIndexDst {
			get {
				return (int)m_timeZone;
			}
		}


		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake()
		{
		}

		void OnDestroy()
		{
		}


		public void CreateParameter()
		{
			m_mapTimeParameterObject = GameObject.FindObjectOfType<RenderWorldMapTimeParameterObject>();
			m_mapTimeParameter = new RenderWorldMapTimeParameter[(int)RenderWorldMapTime.COUNT];

			if(m_mapTimeParameter != null && m_mapTimeParameterObject != null)
			{
				m_mapTimeParameter[(int)RenderWorldMapTime.EARLY_MORNING_OF_NIGHT]	 = m_mapTimeParameterObject.m_earlyMorningOfNight;
				m_mapTimeParameter[(int)RenderWorldMapTime.EARLY_MORNING_OF_MORNING] = m_mapTimeParameterObject.m_earlyMorningOfMorning;
				m_mapTimeParameter[(int)RenderWorldMapTime.DAYTIME]					 = m_mapTimeParameterObject.m_dayTime;
				m_mapTimeParameter[(int)RenderWorldMapTime.EVENING_OF_NOON]			 = m_mapTimeParameterObject.m_eveningOfNoon;
				m_mapTimeParameter[(int)RenderWorldMapTime.EVENING_OF_NIGHT]		 = m_mapTimeParameterObject.m_eveningOfNight;
				m_mapTimeParameter[(int)RenderWorldMapTime.NIGHT]					 = m_mapTimeParameterObject.m_night;
			}

			m_fogParameter = new RenderFogParameter();
			m_colorGradingParameter = new RenderColorGradingParameter();

			WTimeZone timeZone = GameManager.instance.GetWTimeZone();
			UpdateTimeZone(timeZone, -1, false);
		}

		public void DeleteParameter()
		{
		}


		private void Start()
		{
		}

		public void UpdateTimeZone(WTimeZone timeZone, float interporateValue = -1, bool isForceSet = false)
		{
			if (m_mapTimeParameter == null)
			{
				return;
			}

			RenderWorldMapTime wTimeZone = RenderWorldMapTime.NONE;

			if (timeZone == WTimeZone.Early_Morning_Night)  {
				wTimeZone = RenderWorldMapTime.EARLY_MORNING_OF_NIGHT;
			}
			else if (timeZone == WTimeZone.Early_Morning_Noon)  {
				wTimeZone = RenderWorldMapTime.EARLY_MORNING_OF_MORNING;
			}
			else if (timeZone == WTimeZone.Noon) {
				wTimeZone = RenderWorldMapTime.DAYTIME;
			}
			else if (timeZone == WTimeZone.Evening_Noon) {
				wTimeZone = RenderWorldMapTime.EVENING_OF_NOON;
			}
			else if (timeZone == WTimeZone.Evening_Night) {
				wTimeZone = RenderWorldMapTime.EVENING_OF_NIGHT;
			}
			else if (timeZone == WTimeZone.Night) {
				wTimeZone = RenderWorldMapTime.NIGHT;
			}


			// ブレンド対象がかわった場合、ブレンド情報を更新する
			if (m_timeZone != wTimeZone || isForceSet)
			{
				//ブレンド元のデータを保存しておく
				m_timeZoneOld = m_timeZone;

				m_timeZone = wTimeZone;
				m_blendRate = (interporateValue >= 0) ? interporateValue : 0.0f;
			}


			// ブレンド元と先のインデックス
			int blendIndexSrc = this.blendIndexSrc;
			int blendIndexDst = this.blendIndexDst;

#if true
			// ブレンンドパラメーター更新
			if (m_colorGradingParameter != null)
			{
				if (m_colorGradingParameter != null)
				{
					var colorGradingSrc = m_mapTimeParameter[blendIndexSrc].m_colorGradingParam;
					var colorGradingDst = m_mapTimeParameter[blendIndexDst].m_colorGradingParam;
					RenderColorGradingParameter.Lerp(m_colorGradingParameter, colorGradingSrc, colorGradingDst, m_blendRate);
				}

				if (m_fogParameter != null)
				{
					var airShip = FieldGimmickManager.instance.airShip;
					if (airShip != null)
					{
						// 飛行船用のフォグを計算する
						var height = airShip.GetHeightRate();

						var fogSrc1 = new RenderFogParameter();
						RenderFogParameter.Lerp(fogSrc1, m_mapTimeParameter[blendIndexSrc].m_fogParam, m_mapTimeParameter[blendIndexSrc].m_fogParamAirShip, height);

						var fogDst1 = new RenderFogParameter();
						RenderFogParameter.Lerp(fogDst1, m_mapTimeParameter[blendIndexDst].m_fogParam, m_mapTimeParameter[blendIndexDst].m_fogParamAirShip, height);


						// 更新
						RenderFogParameter.Lerp(m_fogParameter, fogSrc1, fogDst1, m_blendRate);
					}
					else
					{
						var fogSrc2 = m_mapTimeParameter[blendIndexSrc].m_fogParam;
						var fogDst2 = m_mapTimeParameter[blendIndexDst].m_fogParam;
						// 更新
						RenderFogParameter.Lerp(m_fogParameter, fogSrc2, fogDst2, m_blendRate);
					}
				}
			}


			// ブレンド動作
			float deltaTime = RenderUtility.GetDeltaTime();
			m_blendRate += 0.2f * deltaTime;
			if (m_blendRate > 1.0f)
			{
				m_blendRate = 1.0f;
			}

#endif
		}
	}
}
