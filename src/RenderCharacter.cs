/*
 * Keeps a character's child renderers, materials and particle systems in step with a few
 * high-level values: status color, alpha, facial indices, shadow rate, dissolve fade and albedo
 * texture swaps. Start resolves the draw layer, builds the cached renderer and material lists,
 * then pushes the initial values. LateUpdate rebuilds the caches when they are marked dirty, then
 * reapplies whatever changed since the last write. Most values are set through properties or
 * public methods. They reach the materials only on the next LateUpdate, which compares each one
 * against a stored previous value. Stone and freeze swaps are tracked on a stack so the topmost
 * active swap can be queried.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// All per-frame work happens in LateUpdate, which Unity runs after every Update. Values
	/// written by other components in Update are therefore applied to the materials in the same
	/// frame.
	/// </summary>
	public class RenderCharacter : PauseMonoBehaviour
	{
		/// <summary>
		/// Member names go through Enum.GetName and then LayerMask.NameToLayer in Start, so each
		/// must match a Unity layer name exactly. For example, Enemy resolves the layer called
		/// Enemy. A name with no such layer gives -1, and then no layers are changed.
		/// </summary>
		public enum Layer
		{
			Player,
			Enemy,
			NPC,
			Object,
		}

		public enum ShaderType
		{
			Normal,
			Alpha,
		}

		/// <summary>
		/// StartDissolveFade stores the chosen value, and both ApplyDissolveFade calls map it.
		/// BottomToTop selects the bottom-to-top direction with InOutSine and two InQuad eases. All
		/// selects no direction with linear eases throughout.
		/// </summary>
		public enum DissolveFadeType
		{
			All,		// 全体一律でフェード
			BottomToTop	// 下から順にフェードアウトしていく
		}

		/// <summary>
		/// The shown code pushes only Stone and Freeze onto the replace stack. The numbered swaps
		/// go through ChangeReplaceTexture, which does not touch the stack.
		/// </summary>
		public enum ReplaceTextureType
		{
			None,
			Stone,
			Freeze,
			Replace1,
			Replace2,
			Replace3,
			Replace4,
		}

		/// <summary>
		/// One cached child renderer. As a struct it is copied out of the list on read, so any
		/// change must be written back by index, as UpdateRendererVisible does.
		/// </summary>
		public struct CharacterModel
		{
			public Renderer		m_renderer;
			public GameObject	m_gameObject;
			/// <summary>
			/// m_visible is taken from renderer.enabled when the list is built or when
			/// UpdateRendererVisible runs. m_visibleBounding is set true at build and is not
			/// changed here.
			/// </summary>
			public bool			m_visible;
			public bool			m_visibleBounding;
		};

		/// <summary>
		/// A particle system found under the character, paired with the RenderEffectUnit on its
		/// parent; that unit's alpha follows the character's alpha.
		/// </summary>
		public struct CharacterParticle
		{
			public ParticleSystem	m_particle;
			public RenderEffectUnit	m_effectUnit;
		};
		

		/// <summary>
		/// Pairs a replacement texture with a material-name prefix; the holder is created on first
		/// use and does the replacing and reverting. Because this struct lives in fields, methods
		/// must be called on the field itself. Calling them on a copy would create the holder in
		/// the copy and lose it.
		/// </summary>
		[Serializable]
		private struct ReplaceAlbedoMap
		{
			public Texture			m_replaceTexture;
			public string			m_replaceName;

			/// <summary>
			/// Stays null until the first ReplaceTexture, so a RevertTexture before any replace
			/// does nothing.
			/// </summary>
			private RenderTextureHolder m_holder;

			public bool ReplaceTexture(Material material, Texture texture)
			{
				if(m_holder == null)
				{
					m_holder = new RenderTextureHolder();
					if(m_holder == null)
					{
						return false;
					}
				}

				return m_holder.ReplaceTexture(material, texture);
			}

			public void RevertTexture(Material material)
			{
				if(m_holder == null)
				{
					return;
				}

				m_holder.RevertTexture(material);
			}

			/// <summary>
			/// Matches by prefix only. With m_replaceName Body, a material named Body_Skin matches
			/// and Arm_Body does not. A null or empty prefix or name never matches, so a slot left
			/// blank in the inspector is never applied.
			/// </summary>
			public bool IsReplaceCondition(string name)
			{
				if(m_replaceName == null || m_replaceName.Equals(String.Empty) || name == null || name.Equals(String.Empty))
				{
					return false;
				}

				return name.StartsWith(m_replaceName);
			}
		}


		/// <summary>
		/// Converted to a Unity layer index in Start. That layer is applied to every child object,
		/// and on each renderer rebuild to every renderer's object.
		/// </summary>
		[SerializeField]
		private Layer		m_drawLayer = Layer.Object;
		/// <summary>
		/// Unity layer index resolved from m_drawLayer, or -1 when no layer of that name exists.
		/// Negative values skip all layer assignment.
		/// </summary>
		[System.NonSerialized]
		private int			m_drawLayerIndex;

		/// <summary>
		/// Read only in Start through UpdateUseLightProbes, so changes after Start are not applied
		/// by this class.
		/// </summary>
		[SerializeField]
		private bool		m_useLightProbes = true;

		[SerializeField]
		private Color		m_statusColor = Color.clear;
		/// <summary>
		/// Starts different from the default clear status color, so the first UpdateStatusColor
		/// writes the color to the materials.
		/// </summary>
		[System.NonSerialized]
		private Color		m_statusColorPrev = Color.black;

		[Range(0.0f, 1.0f)]
		[SerializeField]
		private float		m_alpha = 1.0f;
		/// <summary>
		/// Starts at -1, outside the 0 to 1 inspector range of m_alpha, so the first UpdateAlpha
		/// runs for any alpha in that range.
		/// </summary>
		[System.NonSerialized]
		private float		m_alphaPrev = -1.0f;

		/// <summary>
		/// Holds one list per character shader property index. Each list has the distinct materials
		/// on the cached renderers that expose that property. UpdateStatusColor and UpdateAlpha
		/// write only to these lists.
		/// </summary>
		[System.NonSerialized]
		private List<Material>[]			m_materials = null;
		/// <summary>
		/// Bit mask of the Unity layers holding the cached renderers, one bit per layer. Renderers
		/// on layers 8 and 9 give (1 &lt;&lt; 8) | (1 &lt;&lt; 9) = 768.
		/// </summary>
		[System.NonSerialized]
		private int							m_alphaLayer;
		/// <summary>
		/// Snapshot of a material's blending state before alpha overrides it, so UpdateAlpha can
		/// restore that state when alpha returns to 1.
		/// </summary>
		private struct BlendInfoData
		{
			public int	m_blendSrcColor;
			public int	m_blendDstColor;
			public int	m_blendSrcAlpha;
			public int	m_blendDstAlpha;
			public int	m_blendOp;
			public int	m_depthWrite;
			public int	m_renderQueue;
		};
		/// <summary>
		/// Keyed by the materials of the alpha property list. UpdateRendererList gives each such
		/// material an entry, which UpdateAlpha needs because it indexes the dictionary directly.
		/// </summary>
		[System.NonSerialized]
		private Dictionary<Material, BlendInfoData>		m_blendInfoData;

		/// <summary>
		/// Cached child renderers, rebuilt by UpdateRendererList; null until the first rebuild in
		/// Start.
		/// </summary>
		[System.NonSerialized]
		private List<CharacterModel>	m_renderers = null;
		/// <summary>
		/// Set by SetDirtyRendererList and cleared only when UpdateRendererList runs to its end.
		/// LateUpdate calls the rebuild while this is set.
		/// </summary>
		[System.NonSerialized]
		private bool					m_renderersDirty = true;
		/// <summary>
		/// The raw array from GetComponentsInChildren, including inactive objects. The
		/// shader-parameter and dissolve helpers use it.
		/// </summary>
		[System.NonSerialized]
		private	Renderer[]				m_rendererArray = null;

		[System.NonSerialized]
		private List<RenderCharacterFacial>	m_facials = null;
		[System.NonSerialized]
		private int							m_animationDataFacialIndex = -1;
		/// <summary>
		/// Both Prev fields start at -2, so the first UpdateManualFacial pushes the initial -1
		/// indices to every facial component.
		/// </summary>
		[System.NonSerialized]
		private int							m_animationDataFacialIndexPrev = -2;
		[System.NonSerialized]
		private int							m_manualFacialIndex = -1;
		[System.NonSerialized]
		private int							m_manualFacialIndexPrev = -2;

		/// <summary>
		/// Result of RenderUtility.CalcShaderParamBounding on the last rebuild. Each dissolve
		/// method checks it before changing keywords or time.
		/// </summary>
		[System.NonSerialized]
		private bool				m_isUsableDissolveFade = false;
		/// <summary>
		/// Elapsed fade time, or -1 when no fade is running. StartDissolveFade only starts a fade
		/// while this is negative.
		/// </summary>
		[System.NonSerialized]
		private float				m_dissolveFadeTime = -1.0f;
		[System.NonSerialized]
		private float				m_dissolveFadeTimeMax = -1.0f;
		[System.NonSerialized]
		private DissolveFadeType	m_dissolveFadeType;

		/// <summary>
		/// Shadow cast rate tween: the rate moves from From to To over TimeLength. A TimeLength of
		/// 0 means no tween is running.
		/// </summary>
		[System.NonSerialized]
		private float				m_shadowRateFrom		= 0.0f;
		[System.NonSerialized]
		private float				m_shadowRateTo			= 0.0f;
		[System.NonSerialized]
		private float				m_shadowRateTime		= 0.0f;
		[System.NonSerialized]
		private float				m_shadowRateTimeLength	= 0.0f;

		[System.NonSerialized]
		private ShaderType			m_shaderType = ShaderType.Normal;
		/// <summary>
		/// Four general-purpose swaps, applied together by ChangeReplaceTexture and undone by
		/// RevertReplaceTexture.
		/// </summary>
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMap1;
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMap2;
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMap3;
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMap4;
		/// <summary>
		/// Stone and freeze each have a main, a machinery and a weapon slot, all applied to any
		/// material whose name starts with their prefix. A rebuild can overwrite the weapon slots'
		/// textures from the render resource cache.
		/// </summary>
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMapStone;
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMapFreeze;
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMapStoneMachinery;
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMapFreezeMachinery;
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMapStoneWeapon;
		[SerializeField]
		private ReplaceAlbedoMap	m_replaceAlbedoMapFreezeWeapon;

		/// <summary>
		/// Filled during each rebuild; UpdateParticleAlpha walks it whenever alpha is applied.
		/// </summary>
		[System.NonSerialized]
		private List<CharacterParticle> m_particles = new List<CharacterParticle>();

		/// <summary>
		/// Records active stone and freeze swaps in the order they were applied. Each revert pops
		/// the top entry whatever its type, so changes and reverts are expected to nest. For
		/// example: stone, freeze, revert freeze, revert stone.
		/// </summary>
		[System.NonSerialized]
		private Stack<ReplaceTextureType> m_replaceTextureStack = new Stack<ReplaceTextureType>();

		public Layer drawLayer
		{
			get { return m_drawLayer; }
			set { m_drawLayer = value; }
		}

		public Color statusColor
		{
			get { return m_statusColor; }
			set { m_statusColor = value; }
		}

		/// <summary>
		/// The setter only stores the value. Materials pick it up on the next LateUpdate, and
		/// values outside 0 to 1 are not clamped here.
		/// </summary>
		public float alpha
		{
			get { return m_alpha; }
			set { m_alpha = value; }
		}

		public int alphaLayer
		{
			get { return m_alphaLayer; }
		}

		/// <summary>
		/// Returns the live per-property lists, which later rebuilds clear and refill in place.
		/// </summary>
		public List<Material>[] materials
		{
			get { return m_materials; }
		}

		public List<CharacterModel> renderers
		{
			get { return m_renderers; }
		}

		public int animationDataFacialIndex
		{
			get { return m_animationDataFacialIndex; }
			set { m_animationDataFacialIndex = value; }
		}

		public int manualFacialIndex
		{
			get { return m_manualFacialIndex; }
			set { m_manualFacialIndex = value; }
		}

		public ShaderType shaderType
		{
			get { return m_shaderType; }
			set { m_shaderType = value; }
		}

		/// <summary>
		/// Top of the replace stack, or None when nothing is pushed. After stone and then freeze,
		/// it returns Freeze.
		/// </summary>
		public ReplaceTextureType replaceTextureType
		{
			get
			{
				if(m_replaceTextureStack == null)
				{
					return ReplaceTextureType.None;
				}

				if(m_replaceTextureStack.Count <= 0)
				{
					return ReplaceTextureType.None;
				}

				return m_replaceTextureStack.Peek();
			}
		}

		public bool isUsableDissolveFade
		{
			get{ return m_isUsableDissolveFade; }
		}

		/// <summary>
		/// Starts a fade only when the character supports dissolve and no fade is running, so a
		/// second call during a fade keeps the first fade's length and type. It turns on the
		/// dissolve keyword on each renderer's materials. Elapsed time is set to 0, and
		/// UpdateDissolveFade then advances it each LateUpdate.
		/// </summary>
		public void StartDissolveFade(float fadeTime, DissolveFadeType fadeType)
		{
			// 使える時 かつ はじめて消すのか？
			if(m_isUsableDissolveFade == true && m_dissolveFadeTime < 0.0f)
			{
				// Shader.EnableKeyword("ENABLE_DISSOLVE_FADE_OUT");で失敗してしまうため個別に有効にする
				for(int i = 0; i < m_renderers.Count; ++i)
				{
					Renderer renderer = m_renderers[i].m_renderer;
					if(renderer == null)
					{
						continue;
					}

					for(int j = 0; j < renderer.materials.Length; ++j)
					{
						Material material = renderer.materials[j];
						if(material != null)
						{
							material.EnableKeyword("ENABLE_DISSOLVE_FADE_OUT");
						}
					}
				}

				m_dissolveFadeTime = 0.0f;
				// fadeTime is the length the elapsed time is clamped to. A fade of 2 at a delta of
				// 0.016 per frame reaches its end after 125 frames.
				m_dissolveFadeTimeMax = fadeTime;

				m_dissolveFadeType = fadeType;
			}
		}

		/// <summary>
		/// Applies the fade once more at time 0 with the stored type. When dissolve is usable, it
		/// then turns the keyword off and sets both times back to -1 so a new fade can start. The
		/// apply step runs whether or not dissolve is usable.
		/// </summary>
		public void EndDissolveFade()
		{
			RenderUtility.ApplyDissolveFade(m_rendererArray, 
						0.0f, m_dissolveFadeTimeMax,
						RenderUtility.DissolveFadeType.FadeOut,
						(m_dissolveFadeType == DissolveFadeType.BottomToTop) ? RenderUtility.DissolveFadeDirection.BottomToTop : RenderUtility.DissolveFadeDirection.None,
						(m_dissolveFadeType == DissolveFadeType.BottomToTop) ? Ease.InOutSine : Ease.Linear, 
						(m_dissolveFadeType == DissolveFadeType.BottomToTop) ? Ease.InQuad : Ease.Linear, 
						(m_dissolveFadeType == DissolveFadeType.BottomToTop) ? Ease.InQuad : Ease.Linear);

			if(m_isUsableDissolveFade == true)
			{
				// Shader.DisableKeyword("ENABLE_DISSOLVE_FADE_OUT");で失敗してしまうため個別に無効にする
				for(int i = 0; i < m_renderers.Count; ++i)
				{
					Renderer renderer = m_renderers[i].m_renderer;
					if(renderer == null)
					{
						continue;
					}

					for(int j = 0; j < renderer.materials.Length; ++j)
					{
						Material material = renderer.materials[j];
						if(material != null)
						{
							material.DisableKeyword("ENABLE_DISSOLVE_FADE_OUT");
						}
					}
				}

				m_dissolveFadeTime = -1.0f;
				m_dissolveFadeTimeMax = -1.0f;
			}
		}

		/// <summary>
		/// True once a running fade's elapsed time has reached its length. A reset fade at -1, or
		/// one just started at 0, reports false.
		/// </summary>
		public bool IsEndDissolveFade()
		{
			if(m_isUsableDissolveFade == true && m_dissolveFadeTime > 0.0f && m_dissolveFadeTimeMax > 0.0f && m_dissolveFadeTime >= m_dissolveFadeTimeMax)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes a zero vector to the gene edge distortion range on every renderer in the raw
		/// array.
		/// </summary>
		public void DisableGeneDistortion()
		{
			Vector4 geneDistortionRange = Vector4.zero;
			RenderUtility.ApplyShaderParameterTraverse(m_rendererArray, RenderShaderPropertyID.ShaderPropertyID._GeneEdgeDistortionRange, ref geneDistortionRange);
		}

		/// <summary>
		/// Turns a keyword on or off for the materials of the cached renderers. A negative layer
		/// affects all renderers; otherwise only those whose GameObject is on that Unity layer.
		/// Does nothing before the first rebuild.
		/// </summary>
		public void SetKeywordTraverse(string keywordName, bool isEnable, int layer)
		{
			if(m_renderers == null)
			{
				return;
			}

			for(int i = 0; i < m_renderers.Count; ++i)
			{
				Renderer renderer = m_renderers[i].m_renderer;
				if(renderer == null)
				{
					continue;
				}

				if(layer >= 0)
				{
					GameObject gameObject = renderer.gameObject;
					if (gameObject.layer != layer)
					{
						continue;
					}
				}

				for(int j = 0; j < renderer.materials.Length; ++j)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						if(isEnable == true)
						{
							material.EnableKeyword(keywordName);
						}
						else
						{
							material.DisableKeyword(keywordName);
						}
					}
				}
			}
		}

		public void UpdateRendererVisible()
		{
			if(m_renderers == null)
			{
				return;
			}

			for(int i = 0; i < m_renderers.Count; ++i)
			{
				CharacterModel model = m_renderers[i];

				Renderer renderer = model.m_renderer;
				if(renderer == null)
				{
					continue;
				}

				model.m_visible = renderer.enabled;

				// The entry is a struct copy, so it is written back through the renderers
				// property, which returns the same list.
				renderers[i] = model;
			}
		}

		/// <summary>
		/// Rebuilds every cache derived from the child hierarchy: renderers, per-property material
		/// lists, the blend snapshot, facials, weapon replace textures, particles and the dissolve
		/// flag. It first compares the child renderers found now against the cached list. When it
		/// judges them unchanged, it returns early and leaves all caches as they are.
		/// </summary>
		private void UpdateRendererList()
		{
			if(m_renderers == null)
			{
				m_renderers = new List<CharacterModel>();
				if(m_renderers == null)
				{
					return;
				}
			}

			// The true argument includes renderers on inactive children, so disabled parts are
			// cached too.
			Renderer[] rendererArray = gameObject.GetComponentsInChildren<Renderer>(true);
			bool isDirty = false;
			if(rendererArray.Length != m_renderers.Count)
			{
				isDirty = true;
			}
			else
			{
				for(int i = 0; i < rendererArray.Length; ++i)
				{
					Renderer arrayItem = rendererArray[i];

					for(int j = 0; j < m_renderers.Count; ++j)
					{
						CharacterModel model = m_renderers[j];
						if(model.m_renderer != arrayItem)
						{
							isDirty = true;
							break;
						}
					}
				}
			}

			if(isDirty == false)
			{
				return;
			}

			// リストの中身を作り直した場合は強制的にステータス色を再設定する
			m_statusColorPrev = Color.white - m_statusColor;

			// Setting the previous status color to white minus the current one makes the two
			// differ for typical colors. For example, clear (0,0,0,0) gives (1,1,1,1), so the next
			// UpdateStatusColor writes the color to the rebuilt material lists.
			m_renderers.Clear();
			for(int i = 0; i < rendererArray.Length; ++i)
			{
				// Each renderer's object moves to the draw layer before caching, so the alpha
				// layer mask built below reflects that layer.
				if(m_drawLayerIndex >= 0)
				{
					rendererArray[i].gameObject.layer = m_drawLayerIndex;
				}

				if(rendererArray[i] != null)
				{
					CharacterModel model = new CharacterModel();
					model.m_renderer = rendererArray[i];
					model.m_gameObject = rendererArray[i].gameObject;
					model.m_visible = rendererArray[i].enabled;
					model.m_visibleBounding = true;
					m_renderers.Add(model);
				}
			}

			m_rendererArray = rendererArray;

			// シェィダパラメータを適用させたマテリアルリストを作る
			if(m_materials == null)
			{
				// Created once with one slot per character shader property. Later rebuilds clear
				// and refill these lists in place.
				int num = RenderShaderPropertyID.GetCharacterShaderPropertyIDNum();
				m_materials = new List<Material>[num];
				if(m_materials == null)
				{
					return;
				}

				for(int i = 0; i < m_materials.Length; ++i)
				{
					m_materials[i] = null;
					m_materials[i] = new List<Material>();
				}
			}

			// The mask is rebuilt from zero and gains bits only in the pass for the alpha property
			// index.
			m_alphaLayer = 0;

			for(int i = 0; i < m_materials.Length; ++i)
			{
				if(m_materials[i] == null)
				{
					continue;
				}

				// 中身を作り直して追加する
				m_materials[i].Clear();
				for(int j = 0; j < m_renderers.Count; ++j)
				{
					CharacterModel model = m_renderers[j];

					Renderer renderer = model.m_renderer;
					if(renderer == null)
					{
						continue;
					}

					if(i == RenderShaderPropertyID.GetCharacterShaderPropertyIndex(RenderShaderPropertyID.ShaderPropertyID._Alpha))
					{
						m_alphaLayer |= 1 << renderer.gameObject.layer;
					}

					for(int k = 0; k < renderer.materials.Length; ++k)
					{
						Material material = renderer.materials[k];
						int id = RenderShaderPropertyID.GetCharacterShaderPropertyID(i);
						// Contains keeps each material at most once per list. HasProperty keeps
						// out materials whose shader lacks that list's property.
						if(m_materials[i].Contains(material) == false && material.HasProperty(id))
						{
							m_materials[i].Add(material);
						}
					}
				}
			}

			// ブルーム
			if(m_rendererArray != null)
			{
				// Bloom is enabled on every material of every renderer in the raw array, including
				// renderers on inactive children.
				for(int i = 0; i < m_rendererArray.Length; ++i)
				{
					Renderer renderer = m_rendererArray[i];
					if(renderer == null)
					{
						continue;
					}

					for(int j = 0; j < renderer.materials.Length; ++j)
					{
						Material material = renderer.materials[j];
						RenderUtility.EnableBloom(material);
					}
				}
			}

			// ブレンドパラメータはアルファのみ（変更されるのがアルファなので）
			int alphaIndex = RenderShaderPropertyID.GetCharacterShaderPropertyIndex(RenderShaderPropertyID.ShaderPropertyID._Alpha);
			// The blend snapshot covers only materials with the alpha property, because only
			// UpdateAlpha changes blend state. Materials already in the old snapshot keep their
			// entry instead of being re-read. A material currently drawn below alpha 1 holds the
			// overridden values, so re-reading it would lose the originals.
			if(m_materials[alphaIndex] != null && m_materials[alphaIndex].Count > 0)
			{
				Dictionary<Material, BlendInfoData> prevBlendInfoData = m_blendInfoData;

				m_blendInfoData = new Dictionary<Material, BlendInfoData>();
				for(int i = 0; i < m_materials[alphaIndex].Count; ++i)
				{
					if(prevBlendInfoData != null && prevBlendInfoData.ContainsKey(m_materials[alphaIndex][i]) == true)
					{
						BlendInfoData data = prevBlendInfoData[ m_materials[alphaIndex][i] ];
						m_blendInfoData.Add(m_materials[alphaIndex][i], data);
					}
					else
					{
						BlendInfoData data;
						int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendSrcColor);
						data.m_blendSrcColor = m_materials[alphaIndex][i].GetInt(id);

						id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendDstColor);
						data.m_blendDstColor = m_materials[alphaIndex][i].GetInt(id);

						id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendSrcAlpha);
						data.m_blendSrcAlpha = m_materials[alphaIndex][i].GetInt(id);

						id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendDstAlpha);
						data.m_blendDstAlpha = m_materials[alphaIndex][i].GetInt(id);

						id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendOp);
						data.m_blendOp = m_materials[alphaIndex][i].GetInt(id);

						id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._DepthWrite);
						data.m_depthWrite = m_materials[alphaIndex][i].GetInt(id);

						data.m_renderQueue = m_materials[alphaIndex][i].renderQueue;

						m_blendInfoData.Add(m_materials[alphaIndex][i], data);
					}
				}
			}

			// RenderCharacterFacialの再設定
			if(m_facials != null)
			{
				m_facials.Clear();
				RenderCharacterFacial[] facialArray = gameObject.GetComponentsInChildren<RenderCharacterFacial>(true);
				if(facialArray != null)
				{
					for (int i = 0; i < facialArray.Length; ++i)
					{
						if (m_facials.Contains(facialArray[i]) == false)
						{
							m_facials.Add(facialArray[i]);
						}
					}
				}
			}

			// テクスチャ置換
			RenderResourceCache cache = RenderManager.ResourceCache;
			// When the stone or freeze main slot is configured, the weapon slot of the same kind
			// takes its texture from the render resource cache, if the cache returns one.
			// Otherwise the weapon slot keeps its serialized texture.
			if(cache != null)
			{
				if(OtherExtension.IsNullOrEmpty(m_replaceAlbedoMapStone.m_replaceName) == false && m_replaceAlbedoMapStone.m_replaceTexture != null)
				{
					Texture texture = cache.GetTexture(RenderResourceCache.ResourceKind.TextureStone);
					if(texture != null)
					{
						m_replaceAlbedoMapStoneWeapon.m_replaceTexture = texture;
					}
				}

				if(OtherExtension.IsNullOrEmpty(m_replaceAlbedoMapFreeze.m_replaceName) == false && m_replaceAlbedoMapFreeze.m_replaceTexture != null)
				{
					Texture texture = cache.GetTexture(RenderResourceCache.ResourceKind.TextureFreeze);
					if(texture != null)
					{
						m_replaceAlbedoMapFreezeWeapon.m_replaceTexture = texture;
					}
				}
			}

			// パーティクル
			m_particles.Clear();
			ParticleSystem[] particleArray = gameObject.GetComponentsInChildren<ParticleSystem>(true);
			
			// A particle is tracked only when its parent object has a RenderEffectUnit and no
			// NcEffectBehaviour on the parent or its children. The current alpha is pushed to the
			// tracked units at once, since UpdateAlpha only runs when alpha changes.
			if(particleArray != null && particleArray.Length > 0)
			{
				for(int i = 0; i < particleArray.Length; ++i)
				{
					ParticleSystem particle = particleArray[i];
					GameObject parentObject = particle.transform.parent.gameObject;
					RenderEffectUnit effectUnit = parentObject.GetComponent<RenderEffectUnit>();
					NcEffectBehaviour effectBh = parentObject.GetComponentInChildren<NcEffectBehaviour>();

					if(particle != null && effectUnit != null && effectBh == null)
					{
						CharacterParticle item;
						item.m_particle = particle;
						item.m_effectUnit = effectUnit;
						m_particles.SafeAdd(item, 64);
					}
				}

				UpdateParticleAlpha(m_alpha);
			}

			// 消える演出が適用できるか
			m_isUsableDissolveFade = RenderUtility.CalcShaderParamBounding(m_rendererArray);

			// Reached only after a full rebuild; the early return above leaves the dirty flag set.
			m_renderersDirty = false;
		}
		
		/// <summary>
		/// Advances a running fade by the frame delta, clamps it at the fade length, and applies it
		/// with the eases for the stored type. It does nothing when dissolve is unusable or no fade
		/// has started. Once clamped, the same end state is reapplied each frame until
		/// EndDissolveFade resets it.
		/// </summary>
		private void UpdateDissolveFade()
		{
			if(m_isUsableDissolveFade == false)
			{
				return;
			}

			if(m_dissolveFadeTime < 0.0f)
			{
				return;
			}

			if(m_renderers == null)
			{
				return;
			}

			float delta = RenderUtility.GetDeltaTime();
			m_dissolveFadeTime += delta;
			if(m_dissolveFadeTime >= m_dissolveFadeTimeMax)
			{
				// 最大
				m_dissolveFadeTime = m_dissolveFadeTimeMax;
			}

			RenderUtility.ApplyDissolveFade(m_rendererArray, 
						m_dissolveFadeTime, m_dissolveFadeTimeMax, 
						RenderUtility.DissolveFadeType.FadeOut, 
						(m_dissolveFadeType == DissolveFadeType.BottomToTop) ? RenderUtility.DissolveFadeDirection.BottomToTop : RenderUtility.DissolveFadeDirection.None,
						(m_dissolveFadeType == DissolveFadeType.BottomToTop) ? Ease.InOutSine : Ease.Linear, 
						(m_dissolveFadeType == DissolveFadeType.BottomToTop) ? Ease.InQuad : Ease.Linear, 
						(m_dissolveFadeType == DissolveFadeType.BottomToTop) ? Ease.InQuad : Ease.Linear);
		}

		/// <summary>
		/// Writes the status color to every material with that property, but only when it differs
		/// from the last written value; an unchanged color costs one comparison per frame. If the
		/// material lists are not built yet, the previous value stays stale, so the write is tried
		/// again next frame.
		/// </summary>
		private void UpdateStatusColor()
		{
			if(m_statusColor == m_statusColorPrev)
			{
				return;
			}

			int statusColorIndex = RenderShaderPropertyID.GetCharacterShaderPropertyIndex(RenderShaderPropertyID.ShaderPropertyID._StatusColor);
			if(m_materials == null || m_materials[statusColorIndex] == null)
			{
				return;
			}

			int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._StatusColor);
			for (int i = 0; i < m_materials[statusColorIndex].Count; ++i)
			{
				m_materials[statusColorIndex][i].SetColor(id, m_statusColor);
			}

			m_statusColorPrev = m_statusColor;
		}

		/// <summary>
		/// Applies m_alpha only when it changed. Alpha strictly between 0 and 1 registers this
		/// character with RenderCameraTransparent, and any other value unregisters it. For example,
		/// 0.5 registers, while 0 and 1 both unregister.
		/// </summary>
		private void UpdateAlpha()
		{
			if (m_alpha == m_alphaPrev)
			{
				return;
			}

			int alphaIndex = RenderShaderPropertyID.GetCharacterShaderPropertyIndex(RenderShaderPropertyID.ShaderPropertyID._Alpha);
			if(m_materials == null || m_materials[alphaIndex] == null)
			{
				return;
			}

			if(m_alpha > 0.0f && m_alpha < 1.0f)
			{
				RenderCameraTransparent.AddCharacterRenderer(this);
			}
			else
			{
				RenderCameraTransparent.RemoveCharacterRenderer(this);
			}

			// アルファはマテリアルが対応した状態にする
			for(int i = 0; i < m_materials[alphaIndex].Count; ++i)
			{
				// Rewrites each GarvetoAlpha tag that has a slash after its first character: the
				// part before the slash is kept and /True is appended, so A/False becomes A/True.
				// This runs on every alpha change, including a change back to 1.
				Material material = m_materials[alphaIndex][i];
				string alphaTag = material.GetTag("GarvetoAlpha", false);
				if(alphaTag != null)
				{
					int index = alphaTag.IndexOf('/');
					if(index > 0)
					{
						alphaTag = alphaTag.Substring(0, index) + "/True";
						material.SetOverrideTag("GarvetoAlpha", alphaTag);
					}
				}
			}

			int alphaId = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Alpha);
			// Below 1, each alpha material gets the alpha value, the alpha keyword, fixed blend
			// settings, render queue 3000 and depth writing set to 0. At 1 or above, the blend
			// settings, queue and depth writing are restored from the snapshot taken at rebuild.
			if(m_alpha < 1.0f)
			{
				// アルファが変更されるのでシェィダをアルファ用に変更する
				for(int i = 0; i < m_materials[alphaIndex].Count; ++i)
				{
					Material material = m_materials[alphaIndex][i];

					RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._Alpha, m_alpha, alphaId);

					material.EnableKeyword("ENABLE_ALPHA");

					int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendSrcColor);
					material.SetInt(id, 1);

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendDstColor);
					material.SetInt(id, 5);

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendSrcAlpha);
					material.SetInt(id, 0);

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendDstAlpha);
					material.SetInt(id, 1);
					
					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendOp);
					material.SetInt(id, 0);
					material.renderQueue = 3000;

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._DepthWrite);
					material.SetInt(id, 0);
				}

				// At alpha 0 or below, every renderer's materials get the no-draw keyword. Above 0
				// and below 1, the keyword is removed.
				if(m_rendererArray != null)
				{
					for(int i = 0; i < m_rendererArray.Length; ++i)
					{
						Renderer renderer = m_rendererArray[i];
						if(renderer == null)
						{
							continue;
						}

						for(int j = 0; j < renderer.materials.Length; ++j)
						{
							Material material = renderer.materials[j];
							if(m_alpha <= 0.0f)
							{
								material.EnableKeyword("ENABLE_NO_DRAW_TRANSPARENT");
							}
							else
							{
								material.DisableKeyword("ENABLE_NO_DRAW_TRANSPARENT");
							}
						}
					}
				}
			}
			else
			{
				// アルファがつかない
				for(int i = 0; i < m_materials[alphaIndex].Count; ++i)
				{
					// m_blendInfoData is indexed directly, so every material in the alpha list
					// needs a snapshot entry; UpdateRendererList creates one for each.
					Material material = m_materials[alphaIndex][i];

					RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._Alpha, m_alpha, alphaId);
					material.DisableKeyword("ENABLE_ALPHA");

					int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendSrcColor);
					material.SetInt(id, m_blendInfoData[material].m_blendSrcColor);

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendDstColor);
					material.SetInt(id, m_blendInfoData[material].m_blendDstColor);

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendSrcAlpha);
					material.SetInt(id, m_blendInfoData[material].m_blendSrcAlpha);

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendDstAlpha);
					material.SetInt(id, m_blendInfoData[material].m_blendDstAlpha);

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BlendOp);
					material.SetInt(id, m_blendInfoData[material].m_blendOp);
					material.renderQueue = m_blendInfoData[material].m_renderQueue;

					id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._DepthWrite);
					material.SetInt(id, m_blendInfoData[material].m_depthWrite);
				}
			}

			// Particle alpha follows in both branches. The previous value is stored last, so an
			// early return above leaves the change pending for the next frame.
			UpdateParticleAlpha(m_alpha);
			m_alphaPrev = m_alpha;
		}

		/// <summary>
		/// Sets alpha on the effect unit of each tracked particle that is still alive. Particles
		/// that are not alive keep their old alpha until the next change.
		/// </summary>
		private void UpdateParticleAlpha(float alpha)
		{
			if(m_particles != null && m_particles.Count > 0)
			{
				for(int i = 0; i < m_particles.Count; ++i)
				{
					CharacterParticle p = m_particles[i];

					// 動いているかチェックしないとエラー落ちすると思われる
					if(p.m_particle.IsAlive() == false)
					{
						continue;
					}

					m_particles[i].m_effectUnit.alpha = alpha;
				}
			}
		}

		/// <summary>
		/// Turns blended light probes on or off for each cached renderer, according to
		/// m_useLightProbes.
		/// </summary>
		private void UpdateUseLightProbes()
		{
			if(m_renderers == null)
			{
				return;
			}

			for(int i = 0; i < m_renderers.Count; ++i)
			{
				Renderer renderer = m_renderers[i].m_renderer;
				if(renderer != null)
				{
					renderer.lightProbeUsage = m_useLightProbes ? UnityEngine.Rendering.LightProbeUsage.BlendProbes : UnityEngine.Rendering.LightProbeUsage.Off;
				}
			}
		}

		/// <summary>
		/// Pushes the manual and the animation facial index to every facial component, each only
		/// when it changed since the last push, so all facial components share the same indices.
		/// </summary>
		private void UpdateManualFacial()
		{
			if(m_facials == null)
			{
				return;
			}

			// マニュアルの値は他と連動させる必要がある
			if(m_manualFacialIndexPrev != m_manualFacialIndex)
			{
				for(int i = 0; i < m_facials.Count; ++i)
				{
					m_facials[i].manualIndex = m_manualFacialIndex;
				}
				m_manualFacialIndexPrev = m_manualFacialIndex;
			}

			// Animationの値は他と連動させる必要がある
			if (m_animationDataFacialIndexPrev != m_animationDataFacialIndex)
			{
				for (int i = 0; i < m_facials.Count; ++i)
				{
					m_facials[i].animationDataIndex = m_animationDataFacialIndex;
				}
				m_animationDataFacialIndexPrev = m_animationDataFacialIndex;
			}
		}

		/// <summary>
		/// Advances the shadow rate tween and writes the interpolated rate to every renderer.
		/// timeLength is copied first because the end step zeroes m_shadowRateTimeLength, and
		/// dividing by that would break the final lerp. With from 0, to 1 and length 0.5, the rate
		/// is 0.5 after 0.25, and the final frame writes exactly 1.
		/// </summary>
		private void UpdateShadowRate()
		{
			if(m_shadowRateTimeLength <= 0.0f)
			{
				return;
			}

			float timeLength = m_shadowRateTimeLength;
			m_shadowRateTime += RenderUtility.GetDeltaTime();
			if(m_shadowRateTime >= m_shadowRateTimeLength)
			{
				// 最終
				m_shadowRateTime = m_shadowRateTimeLength;
				m_shadowRateTimeLength = 0.0f;
			}

			// shadowRateの更新
			float shadowRate = Mathf.Lerp(m_shadowRateFrom, m_shadowRateTo, m_shadowRateTime / timeLength);
			RenderUtility.ApplyShaderParameterTraverse(m_rendererArray, RenderShaderPropertyID.ShaderPropertyID._ShadowCastRate, shadowRate);
		}

		/// <summary>
		/// Passes every material whose name starts with a general slot's prefix to that slot's
		/// holder. A material matching several prefixes is handed to each matching slot in turn.
		/// </summary>
		public void ChangeReplaceTexture()
		{
			for(int i = 0; i < m_renderers.Count; ++i)
			{
				Renderer renderer = m_renderers[i].m_renderer;
				if(renderer == null)
				{
					continue;
				}

				for(int j = 0; j < renderer.materials.Length; ++j)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						string name = material.name;
						if(name == null || name.Equals(string.Empty))
						{
							continue;
						}

						// 名前にある単語を含んでいたら置き換える
						if(m_replaceAlbedoMap1.IsReplaceCondition(name))
						{
							m_replaceAlbedoMap1.ReplaceTexture(material, m_replaceAlbedoMap1.m_replaceTexture);
						}

						if(m_replaceAlbedoMap2.IsReplaceCondition(name))
						{
							m_replaceAlbedoMap2.ReplaceTexture(material, m_replaceAlbedoMap2.m_replaceTexture);
						}

						if(m_replaceAlbedoMap3.IsReplaceCondition(name))
						{
							m_replaceAlbedoMap3.ReplaceTexture(material, m_replaceAlbedoMap3.m_replaceTexture);
						}

						if(m_replaceAlbedoMap4.IsReplaceCondition(name))
						{
							m_replaceAlbedoMap4.ReplaceTexture(material, m_replaceAlbedoMap4.m_replaceTexture);
						}
					}
				}
			}
		}

		/// <summary>
		/// Undoes the general swaps through each slot's holder. A slot that never replaced anything
		/// has no holder, so its revert is skipped.
		/// </summary>
		public void RevertReplaceTexture()
		{
			for(int i = 0; i < m_renderers.Count; ++i)
			{
				Renderer renderer = m_renderers[i].m_renderer;
				if(renderer == null)
				{
					continue;
				}

				for(int j = 0; j < renderer.materials.Length; ++j)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						string name = material.name;

						// 名前にある単語を含んでいたら置き換える
						if(m_replaceAlbedoMap1.IsReplaceCondition(name))
						{
							m_replaceAlbedoMap1.RevertTexture(material);
						}

						if(m_replaceAlbedoMap2.IsReplaceCondition(name))
						{
							m_replaceAlbedoMap2.RevertTexture(material);
						}

						if(m_replaceAlbedoMap3.IsReplaceCondition(name))
						{
							m_replaceAlbedoMap3.RevertTexture(material);
						}

						if(m_replaceAlbedoMap4.IsReplaceCondition(name))
						{
							m_replaceAlbedoMap4.RevertTexture(material);
						}
					}
				}
			}
		}

		/// <summary>
		/// Forwards a pause request to every facial component; before the facial list exists,
		/// nothing happens.
		/// </summary>
		public void PauseFacial()
		{
			if(m_facials != null)
			{
				for(int i = 0; i < m_facials.Count; ++i)
				{
					m_facials[i].PauseRequest();
				}
			}
		}
		
		public void UnPauseFacial()
		{
			if(m_facials != null)
			{
				for(int i = 0; i < m_facials.Count; ++i)
				{
					m_facials[i].UnPauseRequest();
				}
			}
		}

		/// <summary>
		/// Applies the three stone slots to matching materials, then pushes Stone, so
		/// replaceTextureType reports Stone until a revert pops it. The push happens even when no
		/// material matched; it is skipped only when the renderer list is not built yet.
		/// </summary>
		public void ChangeStoneTexture()
		{
			if(m_renderers == null)
			{
				return;
			}

			for(int i = 0; i < m_renderers.Count; ++i)
			{
				Renderer renderer = m_renderers[i].m_renderer;
				if(renderer == null)
				{
					continue;
				}

				for(int j = 0; j < renderer.materials.Length; ++j)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						string name = material.name;
						if(name == null || name.Equals(string.Empty))
						{
							continue;
						}

						// 名前にある単語を含んでいたら置き換える
						if(m_replaceAlbedoMapStone.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapStone.ReplaceTexture(material, m_replaceAlbedoMapStone.m_replaceTexture);
						}

						if(m_replaceAlbedoMapStoneMachinery.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapStoneMachinery.ReplaceTexture(material, m_replaceAlbedoMapStoneMachinery.m_replaceTexture);
						}

						if(m_replaceAlbedoMapStoneWeapon.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapStoneWeapon.ReplaceTexture(material, m_replaceAlbedoMapStoneWeapon.m_replaceTexture);
						}
					}
				}
			}

			// ストーンの位置を入れる
			if(m_replaceTextureStack != null)
			{
				m_replaceTextureStack.Push(ReplaceTextureType.Stone);
			}
		}

		/// <summary>
		/// Reverts the stone slots and pops the top of the stack. That entry is Stone only when no
		/// freeze was pushed after it.
		/// </summary>
		public void RevertStoneTexture()
		{
			if(m_renderers == null)
			{
				return;
			}

			for(int i = 0; i < m_renderers.Count; ++i)
			{
				Renderer renderer = m_renderers[i].m_renderer;
				if(renderer == null)
				{
					continue;
				}

				for(int j = 0; j < renderer.materials.Length; ++j)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						string name = material.name;

						// 名前にある単語を含んでいたら置き換える
						if(m_replaceAlbedoMapStone.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapStone.RevertTexture(material);
						}

						if(m_replaceAlbedoMapStoneMachinery.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapStoneMachinery.RevertTexture(material);
						}

						if(m_replaceAlbedoMapStoneWeapon.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapStoneWeapon.RevertTexture(material);
						}
					}
				}
			}

			// ストーンの位置を消す
			if(m_replaceTextureStack != null)
			{
				m_replaceTextureStack.Pop();
			}
		}

		/// <summary>
		/// Mirrors ChangeStoneTexture with the freeze slots, then pushes Freeze.
		/// </summary>
		public void ChangeFreezeTexture()
		{
			if(m_renderers == null)
			{
				return;
			}

			for(int i = 0; i < m_renderers.Count; ++i)
			{
				Renderer renderer = m_renderers[i].m_renderer;
				if(renderer == null)
				{
					continue;
				}

				for(int j = 0; j < renderer.materials.Length; ++j)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						string name = material.name;
						if(name == null || name.Equals(string.Empty))
						{
							continue;
						}

						// 名前にある単語を含んでいたら置き換える
						if(m_replaceAlbedoMapFreeze.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapFreeze.ReplaceTexture(material, m_replaceAlbedoMapFreeze.m_replaceTexture);
						}

						if(m_replaceAlbedoMapFreezeMachinery.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapFreezeMachinery.ReplaceTexture(material, m_replaceAlbedoMapFreezeMachinery.m_replaceTexture);
						}

						if(m_replaceAlbedoMapFreezeWeapon.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapFreezeWeapon.ReplaceTexture(material, m_replaceAlbedoMapFreezeWeapon.m_replaceTexture);
						}
					}
				}
			}

			// フリーズの位置を入れる
			if(m_replaceTextureStack != null)
			{
				m_replaceTextureStack.Push(ReplaceTextureType.Freeze);
			}
		}

		/// <summary>
		/// Mirrors RevertStoneTexture with the freeze slots; the pop removes whatever entry is on
		/// top.
		/// </summary>
		public void RevertFreezeTexture()
		{
			if(m_renderers == null)
			{
				return;
			}

			for(int i = 0; i < m_renderers.Count; ++i)
			{
				Renderer renderer = m_renderers[i].m_renderer;
				if(renderer == null)
				{
					continue;
				}

				for(int j = 0; j < renderer.materials.Length; ++j)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						string name = material.name;

						// 名前にある単語を含んでいたら置き換える
						if(m_replaceAlbedoMapFreeze.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapFreeze.RevertTexture(material);
						}

						if(m_replaceAlbedoMapFreezeMachinery.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapFreezeMachinery.RevertTexture(material);
						}

						if(m_replaceAlbedoMapFreezeWeapon.IsReplaceCondition(name))
						{
							m_replaceAlbedoMapFreezeWeapon.RevertTexture(material);
						}
					}
				}
			}

			// フリーズの位置を消す
			if(m_replaceTextureStack != null)
			{
				m_replaceTextureStack.Pop();
			}
		}

		/// <summary>
		/// Starts a new shadow rate tween from zero elapsed time, replacing any tween in progress.
		/// With a time of 0 or less, the values are stored but UpdateShadowRate applies nothing.
		/// </summary>
		public void SetShadowRate(float from, float to, float time)
		{
			m_shadowRateFrom		= from;
			m_shadowRateTo			= to;
			m_shadowRateTime		= 0.0f;
			m_shadowRateTimeLength	= time;
		}

		/// <summary>
		/// Each Awake adds a RenderShadowCaster to this object and sets its m_children to true.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			SetIgnoreAllPauseFlag(true);

			RenderShadowCaster shadowCaster = gameObject.AddComponent<RenderShadowCaster>();
			if(shadowCaster != null)
			{
				shadowCaster.m_children = true;
			}
		}

		/// <summary>
		/// The order matters. Layers are assigned before the first rebuild so the alpha layer mask
		/// sees the final layers. The rebuild fills the material lists the Update methods write to.
		/// The initial status color, alpha, light probes, facial indices and shadow rate are
		/// applied after that.
		/// </summary>
		private void Start()
		{
			// レイヤ番号に変換
			m_drawLayerIndex = LayerMask.NameToLayer(Enum.GetName(typeof(Layer), m_drawLayer));
			if(m_drawLayerIndex >= 0)
			{
				// Every child transform, including inactive ones, moves to the draw layer, not
				// only the ones with renderers.
				Transform[] transformArray = gameObject.GetComponentsInChildren<Transform>(true);
				if(transformArray.IsNullOrEmpty() == false)
				{
					for(int i = 0; i < transformArray.Length; ++i)
					{
						transformArray[i].gameObject.layer = m_drawLayerIndex;
					}
				}
			}

			// 始める前に実施しないとだめ
			UpdateRendererList();

			// facialsは始める前に実施しないと置き換えが効かない
			m_facials = new List<RenderCharacterFacial>();

			UpdateStatusColor();
			UpdateAlpha();
			UpdateUseLightProbes();
			UpdateManualFacial();
			UpdateShadowRate();
		}

		/// <summary>
		/// Rebuilds first when dirty, so this frame's updates write to the current materials, then
		/// applies each value that changed. Light probes are not reapplied here.
		/// </summary>
		private void LateUpdate()
		{
			if(m_renderersDirty == true)
			{
				UpdateRendererList();
			}

			UpdateStatusColor();
			UpdateAlpha();
			UpdateManualFacial();
			UpdateDissolveFade();
			UpdateShadowRate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// 不正な状態で残ってしまうのを避ける
			RenderCameraTransparent.RemoveCharacterRenderer(this);
		}

		/// <summary>
		/// Marks the caches for a rebuild on the next LateUpdate. A rebuild is how added or removed
		/// child renderers, facial components and particle systems get picked up.
		/// </summary>
		public void SetDirtyRendererList()
		{
			m_renderersDirty = true;
		}
	};
}
