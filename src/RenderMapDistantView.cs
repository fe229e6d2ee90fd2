/*
 * Drives a distant-view object kept on the DistantView layer. For the celestial type it shows the
 * sky textures of the previous and current time zone, together with the world map's blend rate, on
 * every material of its renderers. The materials are rewritten only when either texture or the
 * rate changes. Each frame it also lowers or raises the object between its starting height and
 * 2000 units above it, following the airship's height rate.
 */
using UnityEngine;

namespace Garveto
{
	//============================================================
	/** マップ遠景 */

	public class RenderMapDistantView : BaseMonoBehaviour
	{
		public enum DistantViewType
		{
			celestial,	// 天球
			plane,		// 板ポリ
		}

		public DistantViewType		m_type;

		private Texture2D		m_textureCurCache;
		private Texture2D		m_textureOldCache;
		/// <summary>
		/// The caches start as null textures and a rate of -1, so the first frame with both
		/// textures present always writes the materials.
		/// </summary>
		private float			m_textureBlendRateCache = -1.0f;
		[SerializeField]
		private float			m_initPosY;
		
		private void	Awake()
		{
			int	tempViewLayer = LayerMask.NameToLayer("DistantView");
			gameObject.layer = tempViewLayer;

			// The Y recorded at Awake is the base for the airship height correction in Update.
			m_initPosY = this.gameObject.transform.position.y;
		}
		
		private void	Update()
		{
			if( m_type == DistantViewType.celestial )
			{
				RenderWorldMapParameter	worldMapParameter = RenderManager.RenderWorldMapParameter;
				if( worldMapParameter != null )
				{
					RenderWorldMapTimeParameter[]	mapTimeParameter = worldMapParameter.mapTimeParameter;
					int								currentTimeIndex = (int)worldMapParameter.timeZone;
					int								oldTimeIndex = (int)worldMapParameter.timeZoneOld;
				
					// A negative old index means there is no previous zone, so both slots get the
					// current zone's texture.
					if( oldTimeIndex < 0 )
					{
						oldTimeIndex = currentTimeIndex;
					}

					// Indices outside 0..5 skip the texture update, but the height correction
					// below still runs.
					if( mapTimeParameter != null && (0 <= currentTimeIndex) && (currentTimeIndex < 6) )
					{
						RenderWorldMapTimeParameter	curMapTimeParameter = mapTimeParameter[currentTimeIndex];
						RenderWorldMapTimeParameter	oldMapTimeParameter = mapTimeParameter[oldTimeIndex];

						Texture2D					curTexture = curMapTimeParameter.m_celestialTexture;
						Texture2D					oldTexture = oldMapTimeParameter.m_celestialTexture;

						if( curTexture != null && oldTexture != null )
						{
							float	blendRate = worldMapParameter.blendRate;

							// Comparing against the last written values keeps material writes to
							// the frames where something changed.
							if( m_textureCurCache != curTexture ||
								m_textureOldCache != oldTexture ||
								m_textureBlendRateCache != blendRate )
							{
								Renderer[]	renderers = GetComponents<Renderer>();
								if( renderers != null )
								{
									int	mainTexPropertyId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MainTex);
									int	albedo2ndMapPropertyId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Albedo2ndMap);
									int	albedo2ndRatePropertyId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate);

									for( int rendererIndex = 0; rendererIndex < renderers.Length; rendererIndex++ )
									{
										// Renderer.materials returns this renderer's own material
										// instances, so shared materials are not modified.
										foreach( Material material in renderers[rendererIndex].materials )
										{
											// The old zone's texture goes into the main slot and
											// the current one into the second slot, with blendRate
											// as the second slot's rate.
											material.SetTexture(mainTexPropertyId, oldTexture);
											material.SetTexture(albedo2ndMapPropertyId, curTexture);
											RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, blendRate, albedo2ndRatePropertyId);
										}
									}
								}

								m_textureCurCache = curTexture;
								m_textureOldCache = oldTexture;
								m_textureBlendRateCache = blendRate;
							}
						}
					}


					// 遠景のY座標補正
					FieldGimmickAirship	refAirship = FieldGimmickManager.instance.airShip;
					if( refAirship && refAirship.isEnableHeightRate )
					{
						// Mathf.Lerp clamps the rate to 0..1: at rate 0 the object sits at
						// initY+2000, at 0.5 at initY+1000, and at 1 at initY.
						this.gameObject.transform.SetPositionY( Mathf.Lerp(m_initPosY + 2000.0f, m_initPosY, refAirship.GetHeightRate()) );
					}
				}
			}
		}
	}
}
