/*
 * Writes shader parameters into materials. The single-material setters look up a property id from
 * the ShaderPropertyID enum only when the caller passes a negative id, and they write only if the
 * material declares that property; SetMaterialFloat also switches shader keywords for a few
 * properties. The Traverse overloads look up each id once and pass every material instance of
 * every renderer through those setters, so the lookup is not repeated per material. The tag and
 * render-queue helpers walk renderers and then materials in the same way, skipping null entries
 * and returning false only when given a null array or object.
 */
#pragma warning disable 672
using UnityEngine;

namespace Garveto
{
	public partial class RenderUtility
	{
		//--------------
		//	マテリアル変更関数
		//--------------
		public static void SetMaterialInt(Material material, RenderShaderPropertyID.ShaderPropertyID id, int parameter, int shaderParamID=-1)
		{
			if (material == null)
			{
				return;
			}
			
			// A negative id means the caller has not resolved it. Traverse callers pass an id they
			// have already looked up, so this lookup is skipped inside their loops.
			if(shaderParamID < 0)
			{
				shaderParamID = RenderShaderPropertyID.Get(id);
			}
			
			// Materials whose shader lacks the property are skipped silently, so one call can
			// safely cover mixed shaders.
			if (material.HasProperty(shaderParamID))
			{
				material.SetInt(shaderParamID, parameter);
			}
		}
		
		public static void SetMaterialFloat(Material material, RenderShaderPropertyID.ShaderPropertyID id, float parameter, int shaderParamID=-1)
		{
			if (material == null)
			{
				return;
			}
			
			if(shaderParamID < 0)
			{
				shaderParamID = RenderShaderPropertyID.Get(id);
			}
			
			// Keywords are switched only when the material has the property, and the float itself
			// is still written after the switch for every id, including the special cases.
			if (material.HasProperty(shaderParamID))
			{
				switch(id)
				{
					case RenderShaderPropertyID.ShaderPropertyID._RenderQueueOffset:
						// The render queue is offset from the shader's own queue, with 10 meaning
						// no change. The cast truncates toward zero: 12.7 gives +2, and 8.5 gives
						// (int)(-1.5) = -1.
						material.renderQueue = material.shader.renderQueue + (int)(parameter - 10.0f);
						break;
					case RenderShaderPropertyID.ShaderPropertyID._Alpha:
						// An alpha above 0 lets the material draw into bloom. At 0 or below, the
						// no-bloom keyword is turned on.
						if(parameter > 0)
						{
							material.DisableKeyword( "ENABLE_NO_DRAW_BLOOM" );
						}
						else
						{
							material.EnableKeyword( "ENABLE_NO_DRAW_BLOOM" );
						}
						break;
					case RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate:
						// Three cases: 0 or below turns both albedo keywords off, 1 or above keeps
						// only the second-albedo keyword, and anything in between (for example
						// 0.4) enables the blended keyword.
						if(parameter <= 0)
						{
							material.DisableKeyword( "ALBEDO_BOTH" );
							material.DisableKeyword( "ALBEDO_2ND_ONLY" );
						}
						else if(parameter >= 1.0f)
						{
							material.DisableKeyword( "ALBEDO_BOTH" );
							material.EnableKeyword( "ALBEDO_2ND_ONLY" );
						}
						else
						{
							material.EnableKeyword( "ALBEDO_BOTH" );
							material.DisableKeyword( "ALBEDO_2ND_ONLY" );
						}
						break;
					case RenderShaderPropertyID.ShaderPropertyID._MapVextexAnimationVectorRate:
						// Any positive rate turns the contact variant on, and 0 or a negative rate
						// turns it off.
						if(parameter > 0)
						{
							
							material.EnableKeyword( "VERTEX_ANIM_CONTACT" );
						}
						else
						{
							material.DisableKeyword( "VERTEX_ANIM_CONTACT" );
						}
						break;
				}
				material.SetFloat(shaderParamID, parameter);
			}
		}
		
		public static void SetMaterialVector(Material material, RenderShaderPropertyID.ShaderPropertyID id, ref Vector4 parameter, int shaderParamID=-1)
		{
			if (material == null)
			{
				return;
			}
			
			if(shaderParamID < 0)
			{
				shaderParamID = RenderShaderPropertyID.Get(id);
			}
			
			if (material.HasProperty(shaderParamID))
			{
				material.SetVector(shaderParamID, parameter);
			}
		}
		
		public static void SetMaterialTexture(Material material, RenderShaderPropertyID.ShaderPropertyID id, Texture parameter, int shaderParamID=-1)
		{
			if (material == null)
			{
				return;
			}
			
			if(shaderParamID < 0)
			{
				shaderParamID = RenderShaderPropertyID.Get(id);
			}
			
			if (material.HasProperty(shaderParamID))
			{
				material.SetTexture(shaderParamID, parameter);
			}
		}
		
		//マテリアルパラメータをGameObject配下のすべてのカスタムシェーダに設定
		public static bool ApplyShaderParameterTraverse(Renderer[] renderers, RenderShaderPropertyID.ShaderPropertyID id, int parameter)
		{
			if(renderers == null)
			{
				return false;
			}

			// The id is resolved once for the whole call and passed to every SetMaterialInt call
			// below.
			int shaderParamID = RenderShaderPropertyID.Get(id);
			
			for(int i=0; i<renderers.Length; i++)
			{
				if(renderers[i] == null)
				{
					continue;
				}
				// Renderer.materials returns this renderer's own material instances, so the writes
				// change what this renderer draws without editing the shared material assets.
				Material[] materials = renderers[i].materials;

				if(materials != null)
				{
					for(int j=0; j<materials.Length; j++)
					{
						SetMaterialInt(materials[j], id, parameter, shaderParamID);
					}
				}
			}
			return true;
		}
		//マテリアルパラメータをGameObject配下のすべてのカスタムシェーダに設定
		public static bool ApplyShaderParameterTraverse(Renderer[] renderers, RenderShaderPropertyID.ShaderPropertyID id, float parameter)
		{
			if(renderers == null)
			{
				return false;
			}
	
			// The lookup happens once here, so the keyword special cases in SetMaterialFloat still
			// run per material because the enum id is passed along too.
			int shaderParamID = RenderShaderPropertyID.Get(id);
			
			for(int i=0; i<renderers.Length; i++)
			{
				if(renderers[i] == null)
				{
					continue;
				}
				Material[] materials = renderers[i].materials;

				if(materials != null)
				{
					for(int j=0; j<materials.Length; j++)
					{
						SetMaterialFloat(materials[j], id, parameter, shaderParamID);
					}
				}
			}
			return true;
		}
		//マテリアルパラメータをGameObject配下のすべてのカスタムシェーダに設定
		public static bool ApplyShaderParameterTraverse(Renderer[] renderers, RenderShaderPropertyID.ShaderPropertyID id, ref Vector4 parameter)
		{
			if(renderers == null)
			{
				return false;
			}

			int shaderParamID = RenderShaderPropertyID.Get(id);
			
			for(int i=0; i<renderers.Length; i++)
			{
				if(renderers[i] == null)
				{
					continue;
				}
				Material[] materials = renderers[i].materials;

				if(materials != null)
				{
					for(int j=0; j<materials.Length; j++)
					{
						SetMaterialVector(materials[j], id, ref parameter, shaderParamID);
					}
				}
			}
			return true;
		}
		
		//マテリアルパラメータをGameObject配下のすべてのカスタムシェーダに設定
		public static bool ApplyShaderParameterTraverse(Renderer[] renderers, RenderShaderPropertyID.ShaderPropertyID id, Texture parameter)
		{
			if(renderers == null)
			{
				return false;
			}
			
			int shaderParamID = RenderShaderPropertyID.Get(id);
			
			for(int i=0; i<renderers.Length; i++)
			{
				if(renderers[i] == null)
				{
					continue;
				}
				Material[] materials = renderers[i].materials;

				if(materials != null)
				{
					for(int j=0; j<materials.Length; j++)
					{
						SetMaterialTexture(materials[j], id, parameter, shaderParamID);
					}
				}
			}
			return true;
		}

		//マテリアルパラメータをGameObject配下のすべてのカスタムシェーダに設定
		public static bool ApplyShaderParameterTraverse(Renderer[] renderers, RenderShaderPropertyID.ShaderPropertyID id1, float parameter1, RenderShaderPropertyID.ShaderPropertyID id2, float parameter2)
		{
			if(renderers == null)
			{
				return false;
			}
			// Both ids are resolved up front, and each material receives the first float before
			// the second.
			int shaderParamID1 = RenderShaderPropertyID.Get(id1);
			int shaderParamID2 = RenderShaderPropertyID.Get(id2);

			for(int i=0; i<renderers.Length; i++)
			{
				if(renderers[i] == null)
				{
					continue;
				}
				Material[] materials = renderers[i].materials;

				if(materials != null)
				{
					for(int j=0; j<materials.Length; j++)
					{
						SetMaterialFloat(materials[j], id1, parameter1, shaderParamID1);
						SetMaterialFloat(materials[j], id2, parameter2, shaderParamID2);
					}
				}
			}
			return true;
		}

		//マテリアルパラメータをGameObject配下のすべてのカスタムシェーダに設定
		public static bool ApplyShaderParameterTraverse(Renderer[] renderers, RenderShaderPropertyID.ShaderPropertyID id1, int parameter1, RenderShaderPropertyID.ShaderPropertyID id2, float parameter2, RenderShaderPropertyID.ShaderPropertyID id3, float parameter3)
		{
			if(renderers == null)
			{
				return false;
			}
			
			// One int and two floats are written to each material in the order given, so any
			// keyword side effects of the later float ids are applied last.
			int shaderParamID1 = RenderShaderPropertyID.Get(id1);
			int shaderParamID2 = RenderShaderPropertyID.Get(id2);
			int shaderParamID3 = RenderShaderPropertyID.Get(id3);
			
			for(int i=0; i<renderers.Length; i++)
			{
				if(renderers[i] == null)
				{
					continue;
				}
				Material[] materials = renderers[i].materials;

				if(materials != null)
				{
					for(int j=0; j<materials.Length; j++)
					{
						SetMaterialInt(materials[j], id1, parameter1, shaderParamID1);
						SetMaterialFloat(materials[j], id2, parameter2, shaderParamID2);
						SetMaterialFloat(materials[j], id3, parameter3, shaderParamID3);
					}
				}
			}
			return true;
		}

		//Gameobject配下の全マテリアルのタグを書き換える
		//影反映マテリアル切替処理切替用
		public static bool SwitchMaterialTagTrueFalseTraverse(GameObject gameObject, string searchTag, bool isEnable)
		{
			if(gameObject == null)
			{
				return false;
			}

			// GetComponentsInChildren without the include-inactive flag gathers renderers on this
			// object and its active descendants only.
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			return SwitchMaterialTagTrueFalseTraverse( renderers, searchTag, isEnable );
		}
		
		//Gameobject配下の全マテリアルのタグを書き換える
		//影反映マテリアル切替処理切替用
		public static bool SwitchMaterialTagTrueFalseTraverse(Renderer[] renderers, string searchTag, bool isEnable)
		{
			if(renderers == null)
			{
				return false;
			}
			
			for(int i=0; i<renderers.Length; i++)
			{
				if(renderers[i] == null)
				{
					continue;
				}
				Material[] materials = renderers[i].materials;
				if(materials != null)
				{
					for(int j=0; j<materials.Length; j++)
					{
						if(materials[j] == null)
						{
							continue;
						}
						
						// Only tags shaped like "Prefix/Value" are rewritten. The text after the
						// first slash becomes True or False while the prefix is kept, so A/False
						// becomes A/True.
						string tagValue = materials[j].GetTag(searchTag, false);
						if(tagValue != null)
						{
							int indexSlash = tagValue.IndexOf(@"/");
							// A tag with no slash, or with a slash as its first character, is left
							// unchanged.
							if(indexSlash > 0)
							{
								if(isEnable)
								{
									tagValue = tagValue.Substring(0, indexSlash) + "/True";
								}
								else
								{
									tagValue = tagValue.Substring(0, indexSlash) + "/False";
								}

								// SetOverrideTag changes only this material instance, which is why
								// the instances from Renderer.materials are used.
								materials[j].SetOverrideTag(searchTag, tagValue);
							}
						}
					}
				}
			}
			return true;
		}	

		//Gameobject配下の全マテリアルのレンダーキューを書き換える
		public static bool ChangeRenderQueue(GameObject gameObject, int renderQueue, int targetRenderQueue, bool depthWrite)
		{
			if(gameObject == null)
			{
				return false;
			}

			// Only renderers under active objects are collected, so inactive children keep their
			// queue.
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			return ChangeRenderQueue( renderers, renderQueue, targetRenderQueue, depthWrite );
		}
		
		//Gameobject配下の全マテリアルのレンダーキューを書き換える
		public static bool ChangeRenderQueue(Renderer[] renderers, int renderQueue, int targetRenderQueue, bool depthWrite)
		{
			if(renderers == null)
			{
				return false;
			}
			
			// The depth-write property id is resolved once. Below it is written unconditionally,
			// with no HasProperty check.
			int _DepthWriteID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._DepthWrite);

			for(int i=0; i<renderers.Length; i++)
			{
				if(renderers[i] == null)
				{
					continue;
				}
				Material[] materials = renderers[i].materials;
				if(materials != null)
				{
					for(int j=0; j<materials.Length; j++)
					{
						Material material = materials[j];
						if(material == null)
						{
							continue;
						}
						// 現在RenderQueueからそれ以外のRenderQueueに変更しないように注意
						bool isTargetRenderQueue = false;
						// A targetRenderQueue of 0 or more acts as a filter: only materials
						// currently in that queue move. For example, target 2450 with renderQueue
						// 3000 moves only alpha-test materials, while a negative target moves
						// every material.
						if(targetRenderQueue >= 0)
						{
							if(material.renderQueue == targetRenderQueue)
								isTargetRenderQueue = true;
						}
						else
						{
							isTargetRenderQueue = true;
						}
						if(isTargetRenderQueue)
						{
							material.renderQueue = renderQueue;
							// Depth write is stored as a float, 1 when enabled and 0 when
							// disabled.
							material.SetFloat(_DepthWriteID, (depthWrite==false)?0.0f:1.0f);
						}
					}
				}
			}
			return true;
		}

		public static GameObject SearchGameObjectFromStaticObjectGroups(string name)
		{
			// Groups are searched in array order, and the first child found by name wins. The
			// result is null when the group list is null or no group contains the name.
			RenderStaticObjectGroup[] groups = RenderManager.staticObjectGroups;
			if(groups != null)
			{
				for(int i=0; i<groups.Length; i++)
				{
					RenderStaticObjectGroup group = groups[i];
					GameObject childObject = group.gameObject.FindInChildren(name);
					if(childObject != null)
					{
						return childObject;
					}
				}
			}
			return null;
		}
	}
}
