/*
 * Runtime visual-effect controls built on the shared render managers: world bend, vignette,
 * colour, sepia and monochrome tone filters, rain, fog sub-parameters, ripples, post-colour masks,
 * bloom tags, and the gene and dissolve shader effects on renderer materials. The material effects
 * walk each renderer's material instances and act only where RenderShaderDefine flags or existing
 * tags say the effect applies. Timed changes are coroutines that move a value linearly by a
 * per-second rate, clamp it between the start and target values, snap to the target once the
 * elapsed time reaches the duration, and then invoke the finish callback. Most of them take their
 * time step from GetDeltaTime, so they hold still while any pause is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

namespace Garveto
{
	public partial class RenderUtility
	{

		// ベンド設定
		public static void SetBendPivot(Transform pivot, float bendRate=1.0f)
		{
			// Nothing is set when there is no world map manager, so the previous global bend
			// values stay in effect.
			RenderWorldMapManager worldMapManager = RenderManager.WorldMapManager;
			if(worldMapManager == null)
			{
				return;
			}
			// Bend and bias are both scaled by bendRate. With bendRate 0.5, a bend of (0,2,0,0)
			// becomes (0,1,0,0), and 0 flattens the bend.
			Vector4 bend = worldMapManager.bend * bendRate;
			Vector4 bendBias = worldMapManager.bendBias * bendRate;
			// The pivot's world position widens to a Vector4 with w = 0. All three values are set
			// as globals, so every shader reading them bends around this one pivot.
			Vector4 pivotPoint = pivot.position;
			
			int _gBendValueID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gBendValue);
			Shader.SetGlobalVector(_gBendValueID, bend);

			int _gBendBiasID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gBendBias);
			Shader.SetGlobalVector(_gBendBiasID, bendBias);

			int _gBendPivotPointID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gBendPivotPoint);
			Shader.SetGlobalVector(_gBendPivotPointID, pivotPoint);
		}

		public static Color NormalizeColor(Color color)
		{
			// The colour is divided by the mean of its RGB channels, which keeps hue and ratios
			// while making the mean 1. For example, (0.2,0.4,0.6) has mean 0.4 and becomes
			// (0.5,1,1.5). Channels can exceed 1, and alpha is always forced to 1.
			float grayscale = (color.r + color.g + color.b ) / 3.0f;
			// A black or near-black colour would divide by zero, so white is returned instead.
			if ( Mathf.Approximately( grayscale, 0.0f ) )
			{
				return new Color( 1f,1f,1f,1f );
			}
			return new Color
			{
				r = color.r / grayscale
				, g = color.g / grayscale
				, b = color.b / grayscale
				, a = 1f
			};
		}

		// UV調整
		public static float NormalizeUV(float uv)
		{
			// Only values outside [-1,1] are wrapped, and they wrap into [0,1). For example, -2.25
			// uses floor -3 and gives 0.75, while 2.25 gives 0.25. Values already inside the
			// range, such as -0.5 or exactly 1, are returned unchanged.
			if(uv < -1.0f)
			{
				float floorValue = Mathf.Floor(uv);
				uv = -floorValue + uv;
			}
			else if(uv > 1.0f)
			{
				uv = uv - Mathf.Floor(uv) ;
			}
			return uv;
		}

		//パーティクルシステムEmission.rate.constantの設定
		public static void SetEmissionRate(ParticleSystem particleSystem, float emissionRate)
		{
			if(particleSystem == null)
			{
				return;
			}
			// EmissionModule is a view onto the live particle system, but MinMaxCurve is a struct
			// copy. The modified curve must therefore be assigned back to rateOverTime to take
			// effect.
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			ParticleSystem.MinMaxCurve curve = emission.rateOverTime;
			curve.constant = emissionRate;
			emission.rateOverTime = curve;
		}

		//パーティクルシステムEmission.rateの取得
		public static ParticleSystem.MinMaxCurve GetEmissionRate(ParticleSystem particleSystem)
		{
			if(particleSystem == null)
			{
				// A null system yields a curve built from the constant 0 through the implicit
				// float conversion.
				return 0.0f;
			}
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			ParticleSystem.MinMaxCurve curve = emission.rateOverTime;
			return curve;
		}


        public static int GetMeshInputMask( Mesh mesh )
        {
            int mask = 0;

            // Each non-empty mesh array sets the bit at its MeshInputIndex position. A mesh whose
            // only non-empty arrays are vertices, normals and uv gives 1|4|16 = 21.
            if ( mesh.vertices != null && mesh.vertices.Length > 0 ) mask |= (1<<(int)RenderUtility.MeshInputIndex.Vertex);
            if ( mesh.colors != null && mesh.colors.Length > 0 ) mask |= (1<<(int)RenderUtility.MeshInputIndex.Color);
            if ( mesh.normals != null && mesh.normals.Length > 0 ) mask |= (1<<(int)RenderUtility.MeshInputIndex.Normal);
            if ( mesh.triangles != null && mesh.triangles.Length > 0 ) mask |= (1<<(int)RenderUtility.MeshInputIndex.Tangent);
			if ( mesh.uv != null && mesh.uv.Length > 0 ) mask |= (1<<(int)RenderUtility.MeshInputIndex.Uv);
			if ( mesh.uv2 != null && mesh.uv2.Length > 0 ) mask |= (1<<(int)RenderUtility.MeshInputIndex.Uv2);
			if ( mesh.uv3 != null && mesh.uv3.Length > 0 ) mask |= (1<<(int)RenderUtility.MeshInputIndex.Uv3);
			if ( mesh.uv4 != null && mesh.uv4.Length > 0 ) mask |= (1<<(int)RenderUtility.MeshInputIndex.Uv4);

			return mask;
        }

        public static int GetMeshInputMask( Renderer renderer, Mesh mesh )
        {
            // Starts from what the mesh supplies, then clears the Color, Tangent and Normal bits
            // when the renderer's shader defines lack them, so the result holds only inputs that
            // both sides have.
            int mask = GetMeshInputMask( mesh );
        
            // compare with shader params if mesh have no mask elements
            if ( ! RenderShaderDefine.HasColor( renderer ) )
            {
                mask &= ~(1<<(int)RenderUtility.MeshInputIndex.Color);
            }
            if ( ! RenderShaderDefine.HasTangent( renderer ) )
            {
                mask &= ~(1<<(int)RenderUtility.MeshInputIndex.Tangent);
            }
            if ( ! RenderShaderDefine.HasNormal( renderer ) )
            {
                mask &= ~(1<<(int)RenderUtility.MeshInputIndex.Normal);
            }

            return mask;
        }


		/// <summary>
		/// ぼかし用関数
		/// </summary>
		/// <param name="originalTexture">元のレンダーターゲット</param>
		/// <param name="blurTexture1st">ぼかし1回目の結果。最終的に結果が入るテクスチャ。ぼかし結果はこのテクスチャを参照</param>
		/// <param name="blurTexture2nd">ぼかし2回目の結果。</param>
		/// <param name="blurMaterial">ぼかし用マテリアル</param>
		/// <param name="downSampleCount">縮小回数</param>
		/// <param name="blurIteration">ぼかし反復回数</param>
		/// <param name="passNumberShrink">縮小用シェーダパス番号</param>
		/// <param name="passNumberBlurHorizontal">横ぼかし用シェーダパス番号</param>
		/// <param name="passNumberBlurVertical">縦ぼかし用シェーダパス番号</param>
		public static void BlurRenderTexture(RenderTexture originalTexture, RenderTexture blurTexture1st, RenderTexture blurTexture2nd, Material blurMaterial, int downSampleCount, int blurIteration, float blurSize, int passNumberShrink, int passNumberBlurHorizontal, int passNumberBlurVertical)
		{
			// Nothing here is null-checked, so every texture and the material must exist. The
			// first blit runs the shrink pass from the original into blurTexture1st, and the
			// output size is whatever the caller allocated.
			originalTexture.filterMode = FilterMode.Bilinear;
			Graphics.Blit(originalTexture, blurTexture1st, blurMaterial, passNumberShrink);
			
			// downSampleCount only scales the sample offset here. For example, downSampleCount 2
			// gives 1/4, so blurSize 4 gives a base offset of 1.
			float baseUnit = 1.0f / (1.0f*(1<<downSampleCount));


			for(int index = 0; index < blurIteration; ++index)
			{
				// Each pass widens the offset by one more unit. With the base offset of 1 above,
				// iteration 0 samples at 1 and iteration 1 at 2.
				float iterationOffs = index * (1.0f);
				Vector4 parameter = new Vector4(blurSize * baseUnit + iterationOffs, 0f, 0f, 0f);
				blurMaterial.SetVector("_Parameter", parameter);
				//横ぼかし
				Graphics.Blit( blurTexture1st, blurTexture2nd, blurMaterial, passNumberBlurHorizontal);
				//縦ぼかし
				Graphics.Blit( blurTexture2nd, blurTexture1st, blurMaterial, passNumberBlurVertical);
			}
		}

		public static bool IsGeneGroundMeshShader(Renderer[] renderers)
		{
			if(renderers == null)
			{
				return false;
			}
			
			for(int i=0; i<renderers.Length; i++)
			{
				Renderer renderer = renderers[i];
				if(renderer == null)
				{
					continue;
				}
				
				// Returns on the first material whose shader defines carry the gene ground-mesh
				// flag. Null renderers and null materials are skipped, and an empty array gives
				// false.
				for(int j=0; j<renderer.materials.Length; j++)
				{
					Material material = renderer.materials[j];
					if(material != null && RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneGroundMeshShader))
					{
						return true;
					}
				}
			}
			return false;
		}


		//--------------
		//	ビネット設定
		//--------------

		public static void SetVignetteRate(float rate)
		{
			// Silently does nothing when either the camera manager or its blend buffer is missing.
			RenderCameraManager cameraManager = RenderManager.CameraManager;
			if(cameraManager != null)
			{
				RenderCameraBlendBuffer cameraBlendBuffer = cameraManager.blendBuffer;
				if(cameraBlendBuffer != null)
				{
					cameraBlendBuffer.vignetteRate = rate;
				}
			}
		}

		//ビネット時間指定
		public static IEnumerator SetVignetteRateCoroutine(float fromRate, float toRate, float time, System.Action finish = null)
		{
			RenderCameraManager cameraManager = RenderManager.CameraManager;
			if(cameraManager != null)
			{
				RenderCameraBlendBuffer cameraBlendBuffer = cameraManager.blendBuffer;
				if(cameraBlendBuffer != null)
				{
					// A zero or negative duration jumps straight to toRate and finishes without
					// waiting a frame.
					if(time <= 0.0f)
					{
						cameraBlendBuffer.vignetteRate = toRate;
						finish.Call();
						yield break;
					}

					float timeCount = 0.0f;
					// The rate is per second of paused-aware time. Going from 0 to 1 over 2
					// seconds adds 0.5 per second, so a 0.1 s frame adds 0.05.
					float addRate = (toRate - fromRate) / time;
					float currentRate = fromRate;
					float min = (fromRate < toRate) ? fromRate : toRate;
					float max = (fromRate < toRate) ? toRate : fromRate;
					while(timeCount < time)
					{
						float deltaTime = GetDeltaTime();
						// Clamping keeps a long frame from overshooting the target in either
						// direction.
						currentRate = Mathf.Clamp(currentRate + (addRate * deltaTime), min, max);
						cameraBlendBuffer.vignetteRate = currentRate;
						timeCount += deltaTime;
						yield return null;
					}
					// The loop can end between frames with the value short of the target, so the
					// exact target is set here.
					cameraBlendBuffer.vignetteRate = toRate;
				}
			}
			// Reached both after the ramp and when the manager or blend buffer is missing, so
			// finish is invoked in every case except the early zero-time return, which invokes it
			// itself.
			finish.Call();
		}
        //デルタ時間を取る
        public static float GetDeltaTime()
        {
            float deltaTime = GameManager.instance.deltaTime;
            // While any pause is active the step is 0, so coroutines using it stop advancing both
            // their value and their elapsed time until the pause ends.
            if (PauseManager.instance.isAnyPause)
            {
                deltaTime = 0.0f;
            }
            return deltaTime;
        }
        //デルタ時間を取る(Timescale非依存)
        public static float GetUnscaledDeltaTime()
        {
            // Like GetDeltaTime, but based on the game manager's unscaled time, so time scale
            // changes do not affect it, while pauses still zero it.
            float unscaledDeltaTime = GameManager.instance.unscaledDeltaTime;
            if (PauseManager.instance.isAnyPause)
            {
                unscaledDeltaTime = 0.0f;
            }
            return unscaledDeltaTime;
        }    

		public static bool IsPS4Pro()
		{
			// Always reports false.
			return false;
		}

		public static bool IsEmptyGameObject(GameObject gameObject)
		{
			if(gameObject == null)
			{
				return false;
			}

			// The search includes inactive children, but only components on the object itself are
			// counted below. Its Transform always counts as one.
			Component[] components = gameObject.GetComponentsInChildren<Component>(true);

			int num = 0;
			for(int i=0; i<components.Length; i++)
			{
				if(components[i] == null)
				{
					continue;
				}
				if(components[i].gameObject == gameObject)
				{
					++num;
				}
			}

			// A count of 1 or less means the object has nothing but its Transform, so it counts as
			// empty even if it has children. A null object is not empty.
			if(num <= 1)
			{
				return true;
			}

			return false;
		}

		public static void RemoveEmptyGameObject(GameObject go)
		{
			if(go == null)
			{
				return;
			}

			// The root object is included, so a childless root with no other components is
			// destroyed as well.
			Transform[] allDescendants = go.GetComponentsInChildren<Transform>(true);
			List<Transform> transforms = new List<Transform>(allDescendants);
			if(transforms == null)
			{
				return;
			}
			if(transforms.Count <= 0)
			{
				return;
			}

			bool repeat = true;
			while(repeat)
			{
				repeat = false;
				foreach (var item in transforms)
				{
					// Only leaves are candidates, because an object with children is never
					// destroyed here.
					if(item.childCount > 0)
					{
						continue;
					}

					if(RenderUtility.IsEmptyGameObject(item.gameObject))
					{
						// Destroy is deferred until the end of the frame, so a parent whose last
						// child is removed here still reports that child in childCount during this
						// call.
						GameObject.Destroy(item.gameObject);
						transforms.Remove(item);
						repeat = true;
						// The scan restarts after each removal because the list was changed during
						// the foreach, and continuing that enumeration would throw.
						break;
					}
				}
			}
		}

		public static string GetCurrentSceneAssetPath()
		{
			Scene scene = SceneManager.GetActiveScene();
			string path = scene.path;
			// The directory part of the scene path is joined to the scene name. For example,
			// Assets/Maps/Town.unity becomes Assets/Maps/Town.
			path = System.IO.Path.GetDirectoryName(path);
			string name = scene.name;
			string assetPath = path + "/" + name;

			return assetPath;
		}

		public static string GetRenderParameterAssetFolderPath()
		{
			return "Assets\\Garveto\\Graphics\\Map_Field\\RenderParameter";
		}

		public static string GetRenderParameterAssetPath()
		{
			Scene scene = SceneManager.GetActiveScene();
			string path = GetRenderParameterAssetFolderPath();
			string name = scene.name;
			// The fixed folder is joined with a forward slash to the active scene's name, with no
			// extension added.
			string assetPath = path + "/" + name;

			return assetPath;
		}


		//--------------
		//	ブルーム関連
		//--------------

		// マテリアルのブルームを有効にする
		public static void EnableBloom( Material material )
		{
			if(material == null)
			{
				return;
			}

			// The tag is read without shader fallbacks, and a missing or empty tag leaves the
			// material unchanged.
			string tagValue = material.GetTag("GarvetoBloom", false);
			if(OtherExtension.IsNullOrEmpty(tagValue))
				return;

			int indexSlash = tagValue.IndexOf(@"/");
			// Only the text after the first slash is replaced, keeping the prefix. A slash at
			// position 0 or no slash means no change.
			if(indexSlash > 0)
			{
				tagValue = tagValue.Substring(0, indexSlash) + "/True";
				material.SetOverrideTag("GarvetoBloom", tagValue);
			}
		}

		// マテリアルのブルームを無効にする
		public static void DisableBloom( Material material )
		{
			if(material == null)
			{
				return;
			}

			// The mirror of EnableBloom: the suffix after the first slash becomes False, under the
			// same tag-shape rules.
			string tagValue = material.GetTag("GarvetoBloom", false);
			if(OtherExtension.IsNullOrEmpty(tagValue))
				return;

			int indexSlash = tagValue.IndexOf(@"/");
			if(indexSlash > 0)
			{
				tagValue = tagValue.Substring(0, indexSlash) + "/False";
				material.SetOverrideTag("GarvetoBloom", tagValue);
			}


		}
		

		public static void EnableFullGeneGroundMeshShader( Material material )
		{
			if(material == null)
			{
				return;
			}

			// The keyword is enabled only if it is not already on, and nothing ever turns it off
			// here.
			if( ! material.IsKeywordEnabled( "ENABLE_FULL_GENE_GROUND_MESH_SHADER" ) )
				material.EnableKeyword( "ENABLE_FULL_GENE_GROUND_MESH_SHADER" );
		}


		public static bool CalcShaderParamBounding(Renderer[] renderers)
		{
			if(renderers == null)
			{
				return false;
			}
			
			bool ret = false;
			// The three bounding ids are resolved once and reused for every material below.
			int bMinID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BoundingMin);
			int bMaxID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BoundingMax);
			int bCenterID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._BoundingCenter);
			for(int i=0; i<renderers.Length; i++)
			{
				Renderer renderer = renderers[i];
				if(renderer == null)
				{
					continue;
				}
				// Renderers that are neither skinned nor backed by a MeshFilter with a mesh keep 0
				// for all three values.
				float w_bound_min = 0.0f;
				float w_bound_max = 0.0f;
				float center = 0.0f;
				SkinnedMeshRenderer skinnedMeshRenderer = renderer as SkinnedMeshRenderer;
				if(skinnedMeshRenderer != null)
				{
					// Skinned renderers use world-space Renderer.bounds, and the centre is the
					// root bone's world height, so the values follow the current pose.
					w_bound_min = skinnedMeshRenderer.bounds.min.y;
					w_bound_max = skinnedMeshRenderer.bounds.max.y;
					center = skinnedMeshRenderer.rootBone.position.y;
				}
				else
				{
					MeshFilter meshFilter = renderer.GetComponent<MeshFilter>();
					if(meshFilter != null)
					{
						// Mesh.bounds is in the mesh's local space, so the centre is 0 in that
						// same space. Reading MeshFilter.mesh gives this filter its own mesh
						// instance.
						Mesh mesh = meshFilter.mesh;
						if(mesh != null)
						{
							w_bound_min = mesh.bounds.min.y;
							w_bound_max = mesh.bounds.max.y;
							center = 0.0f;
						}
					}
				}
				for(int j=0; j<renderer.materials.Length; j++)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						// Dissolve-fade character materials take priority, and only they make the
						// method return true. Gene and gene ground-mesh materials get the same
						// values but do not change the result.
						if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Character, (ulong)RenderShaderDefine.Character.DissolveFade))
						{
							SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._BoundingMin, w_bound_min, bMinID);
							SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._BoundingMax, w_bound_max, bMaxID);
							SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._BoundingCenter, center, bCenterID);
							ret = true;
						}
						else if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneShader)
						|| RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneGroundMeshShader))
						{
							SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._BoundingMin, w_bound_min, bMinID);
							SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._BoundingMax, w_bound_max, bMaxID);
							SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._BoundingCenter, center, bCenterID);
						}
					}
				}
        	}
			return ret;
		}

		//ジーンシェーダ適用
		public static bool EnableGeneShader(Renderer[] renderers, Color geneColor1st, Color geneColor2nd, float geneColorRate, GameObject rootObj)
		{
			if(renderers == null)
			{
				return false;
			}

			//JointCoreの表示切替
			if(rootObj != null)
			{
				//粒子オブジェクトをすべて取る
				Transform[] childrens = rootObj.GetComponentsInChildren<Transform> (true);
				// The true flag includes inactive objects, so hidden atom children are found and
				// shown. Any descendant whose name contains the substring is affected, not only
				// direct children.
				for (int joint_count = 0; joint_count < childrens.Length; ++joint_count) {
					if (childrens [joint_count].name.Contains ("me_atom_")) {
                        childrens[joint_count].gameObject.SetActive(true);
					}
				}
			}

			// Bounding heights are refreshed before the gene colours are applied, using the
			// renderers' current bounds.
			CalcShaderParamBounding(renderers);

			int _GeneColor1stID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._GeneColor1st);
			int _GeneColor2ndID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._GeneColor2nd);
			int _GeneColorRateID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._GeneColorRate);

			//常用とキャラクター用のどっちか
			bool ret = false;
			for(int i=0; i<renderers.Length; i++)
			{
				foreach (Material material in renderers[i].materials)
				{
					if(material != null)
					{
						// Gene materials get the keyword, both colours, the blend rate and bloom.
						// Gene ground-mesh materials only get bloom, and only gene materials make
						// the result true.
						if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneShader))
						{
							material.EnableKeyword( "ENABLE_GENE_SHADER" );
							material.SetColor(_GeneColor1stID, geneColor1st);
							material.SetColor(_GeneColor2ndID, geneColor2nd);
							material.SetFloat(_GeneColorRateID, geneColorRate);
							EnableBloom(material);
							ret = true;
						}
						else if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneGroundMeshShader))
						{
							EnableBloom(material);
						}
					}
				}
			}
			return ret;
		}

		//ジーンシェーダ削除
		public static bool DisableGeneShader(Renderer[] renderers, GameObject rootObj)
		{
			if(renderers == null)
			{
				return false;
			}

			//JointCoreの表示切替
			if(rootObj != null)
			{
				//粒子オブジェクトをすべて取る
				Transform[] childrens = rootObj.GetComponentsInChildren<Transform> (true);
				// Hides the same atom children that EnableGeneShader showed.
				for (int joint_count = 0; joint_count < childrens.Length; ++joint_count) {
					if (childrens [joint_count].name.Contains ("me_atom_")) {
						childrens[joint_count].gameObject.SetActive(false);
					}
				}
			}

			//常用とキャラクター用のどっちか
			for(int i=0; i<renderers.Length; i++)
			{
				foreach (Material material in renderers[i].materials)
				{
					if(material != null)
					{
						if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneShader))
						{
							// Also turns off the dissolve-blend keyword that ApplyDissolveBlend
							// enables, so a later enable starts without it.
							DisableBloom(material);
							material.DisableKeyword( "ENABLE_GENE_DISSOLVE_BLEND" );
							material.DisableKeyword( "ENABLE_GENE_SHADER" );
						}
						else if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneGroundMeshShader))
						{
							DisableBloom(material);
						}
					}
				}
			}
			// True whenever the renderer array is non-null, whether or not any gene material was
			// found.
			return true;
		}

		//ジーンシェーダパラメータ変更
		public static void UpdateGeneColorRate(Renderer[] renderers, float geneColorRate)
		{
			if(renderers == null)
			{
				return;
			}

			int _GeneColorRateID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._GeneColorRate);

			//常用とキャラクター用のどっちか
			for(int i=0; i<renderers.Length; i++)
			{
				foreach (Material material in renderers[i].materials)
				{
					if(material != null)
					{
						// Only gene shader materials receive the new rate, and gene ground-mesh
						// materials are left alone.
						if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneShader))
						{
							material.SetFloat(_GeneColorRateID, geneColorRate);
						}
					}
				}
			}
		}
		public static void ApplyDissolveFade(Renderer[] renderers, float fadeTime, float fadeTimeMax, DissolveFadeType type, 
			DissolveFadeDirection dir, Ease easeTypeDissolveAlpha, Ease easeTypeDissolveRange, Ease easeTypeAlpha)
		{
			float dissolveAlpha = 0.0f;
			// Three separate eased curves drive the dissolve alpha, the dissolve range and the
			// plain alpha, so each can use its own ease for the same fadeTime.
			dissolveAlpha = Easing.Get(easeTypeDissolveAlpha, fadeTime, fadeTimeMax, 0.0f, 1.0f, 1.0f);
			// The rate starts at 1 and falls as the eased value rises. For example, an eased 0.25
			// gives 0.75.
			float dissolveAlphaRate =  1.0f * (1.0f - dissolveAlpha);

			float dissolveRangeRate = 0.0f;
			if(dir != DissolveFadeDirection.None)
			{
				dissolveRangeRate = Easing.Get(easeTypeDissolveRange, fadeTime, fadeTimeMax, 0.0f, 1.0f, 1.0f);
			}
			// The range goes from 2 down to 0 as its eased value goes from 0 to 1. With direction
			// None the eased value stays 0, so the range is held at 2.
			float dissolveRange =  2 * (1.0f - dissolveRangeRate);

			if(dir == DissolveFadeDirection.TopToBottom)
			{
				// TopToBottom mirrors the range within [0,2], so an eased 0.25 gives 1.5 normally
				// and 0.5 here.
				dissolveRange = 2.0f - dissolveRange;
			}

			float fadeAlpha = 0.0f;
			fadeAlpha = Easing.Get(easeTypeAlpha, fadeTime, fadeTimeMax, 0.0f, 1.0f, 1.0f);
			float fadeAlphaRate =  1.0f * (1.0f - fadeAlpha);

			//FadeIn時には演出効果も反転させる。
			if( type == DissolveFadeType.FadeIn )
			{
				// Fade-in flips both alpha rates, so the eased 0.25 from above gives 0.25 instead
				// of 0.75. The range is not flipped.
				dissolveAlphaRate = 1.0f - dissolveAlphaRate;
				fadeAlphaRate = 1.0f - fadeAlphaRate;
			}

			int _AlphaID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Alpha);
			int _DissolveAlphaID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._DissolveAlpha);
			int _DissolveRangeID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._DissolveRange);
			int _Albedo1stColorID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._AlbedoColor);
			for(int i=0; i<renderers.Length; i++)
			{

				Renderer renderer = renderers[i];
				if(renderer == null)
				{
					continue;
				}	

				for(int j=0; j<renderer.materials.Length; j++)
				{
					Material material = renderer.materials[j];
					
					if(material != null)
					{
                    
						// TopToBottom enables the reversed fade keyword, and every other direction
						// enables the normal one. Neither keyword is ever disabled here.
						if(dir == DissolveFadeDirection.TopToBottom)
						{
							if(!material.IsKeywordEnabled( "ENABLE_DISSOLVE_FADE_OUT_REVERSE" ))
							{
								material.EnableKeyword( "ENABLE_DISSOLVE_FADE_OUT_REVERSE" );
							}
						}
						else
						{
							if(!material.IsKeywordEnabled( "ENABLE_DISSOLVE_FADE_OUT" ))
							{
								material.EnableKeyword( "ENABLE_DISSOLVE_FADE_OUT" );
							}
						}

						// Passing through SetMaterialFloat with the _Alpha id also toggles the
						// no-bloom keyword, so bloom turns off once fadeAlphaRate reaches 0.
						SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._Alpha, fadeAlphaRate, _AlphaID);
						SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._DissolveAlpha, dissolveAlphaRate, _DissolveAlphaID);
						SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._DissolveRange, dissolveRange, _DissolveRangeID);

						//AlbedoColorがある場合はアルファを変更を行う
						//Envelope
						if((type == DissolveFadeType.FadeOut) && RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.Color))
						{
							// On fade-out only, materials that declare an albedo colour also have
							// that colour's alpha set to the fade rate, keeping its RGB.
							Color color = material.GetColor(_Albedo1stColorID);
							color.a = fadeAlphaRate;
							material.SetColor(_Albedo1stColorID, color);
						}
                    
					}
				}
			}
		}
		
		//アトムブレンド用
		public static void ApplyDissolveBlend(Renderer[] renderers, float fadeTime, float fadeTimeMax, DissolveFadeType type, 
			DissolveFadeDirection dir, Ease easeTypeDissolveAlpha, Ease easeTypeDissolveRange)
		{
			float dissolveAlpha = 0.0f;
			// The easing follows ApplyDissolveFade, without the separate plain-alpha curve.
			dissolveAlpha = Easing.Get(easeTypeDissolveAlpha, fadeTime, fadeTimeMax, 0.0f, 1.0f, 1.0f);
			float dissolveAlphaRate =  1.0f * (1.0f - dissolveAlpha);

			float dissolveRangeRate = 0.0f;
			if(dir != DissolveFadeDirection.None)
			{
				dissolveRangeRate = Easing.Get(easeTypeDissolveRange, fadeTime, fadeTimeMax, 0.0f, 1.0f, 1.0f);
			}
			float dissolveRange =  2 * (1.0f - dissolveRangeRate);

			if(dir == DissolveFadeDirection.TopToBottom)
			{
				dissolveRange = 2.0f - dissolveRange;
			}

			//FadeIn時には演出効果も反転させる。
			if( type == DissolveFadeType.FadeIn )
			{
				dissolveAlphaRate =  1.0f - dissolveAlphaRate;
			}

			// The dissolve rate is written into the gene colour-rate property, so it shares that
			// property with UpdateGeneColorRate and EnableGeneShader.
			int _GeneDissolveRateID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._GeneColorRate);
			int _GeneDissolveRangeID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._GeneDissolveRange);
			int _Albedo1stColorID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._AlbedoColor);
			for(int i=0; i<renderers.Length; i++)
			{

				Renderer renderer = renderers[i];
				if(renderer == null)
				{
					continue;
				}	

				for(int j=0; j<renderer.materials.Length; j++)
				{
					Material material = renderer.materials[j];
					if(material != null)
					{
						// Every non-null material gets the dissolve-blend keyword, whatever its
						// shader defines. DisableGeneShader turns it off again.
						if(!material.IsKeywordEnabled( "ENABLE_GENE_DISSOLVE_BLEND" ))
						{
							material.EnableKeyword( "ENABLE_GENE_DISSOLVE_BLEND" );
						}
						SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._GeneColorRate, dissolveAlphaRate, _GeneDissolveRateID);
						SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._GeneDissolveRange, dissolveRange, _GeneDissolveRangeID);
						//AlbedoColorがある場合はアルファを変更を行う
						//Envelope
						if((type == DissolveFadeType.FadeOut) && RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.Color))
						{
							Color color = material.GetColor(_Albedo1stColorID);
							// On fade-out, the albedo alpha follows the dissolve rate.
							color.a = dissolveAlphaRate;
							material.SetColor(_Albedo1stColorID, color);
						}
					}
				}
			}
		}

		// マテリアルのエフェクトアルファのブレンド方法取得
		public static EffectAlphaBlendMode GetEffectAlphaBlendMode( Material material )
		{
			if(material == null)
            {
				return EffectAlphaBlendMode.Blend;
			}
            // Reads the mode stored by SetEffectAlphaBlendMode and casts it without a range check.
            // A null material reads as Blend.
            EffectAlphaBlendMode currentEffectAlphaBlendMode = ( EffectAlphaBlendMode )material.GetInt( "_EffectAlphaBlendMode" );
            return currentEffectAlphaBlendMode;
    	}

		// マテリアルのエフェクトアルファのブレンド方法設定
		public static void SetEffectAlphaBlendMode( EffectAlphaBlendMode effectAlphaBlendMode, Material material )
		{
			if(material == null)
			{
				return;
			}
			// Each mode writes the same five int properties for the shader to read. Blend and
			// BlendAdd write identical values and differ only in the stored mode number.
			switch( effectAlphaBlendMode )
			{
    		case EffectAlphaBlendMode.Blend:
    			material.SetInt( "_BlendSrcColor", 5 );
    			material.SetInt( "_BlendDstColor", 10 );
				material.SetInt( "_BlendSrcAlpha", 0 );
				material.SetInt( "_BlendDstAlpha", 10 );
    			material.SetInt( "_BlendOp", 0 );
    			break;

    		case EffectAlphaBlendMode.Add:
    			material.SetInt( "_BlendSrcColor", 5 );
    			material.SetInt( "_BlendDstColor", 1 );
				material.SetInt( "_BlendSrcAlpha", 0 );
				material.SetInt( "_BlendDstAlpha", 1 );
    			material.SetInt( "_BlendOp", 0 );
    			break;

			case EffectAlphaBlendMode.Sub:
				material.SetInt( "_BlendSrcColor", 5 );
				material.SetInt( "_BlendDstColor", 1 );
				material.SetInt( "_BlendSrcAlpha", 0 );
				material.SetInt( "_BlendDstAlpha", 1 );
				material.SetInt( "_BlendOp", 2 );
				break;

			case EffectAlphaBlendMode.Multiply:
    			material.SetInt( "_BlendSrcColor", 0 );
    			material.SetInt( "_BlendDstColor", 3 );
				material.SetInt( "_BlendSrcAlpha", 0 );
				material.SetInt( "_BlendDstAlpha", 1 );
    			material.SetInt( "_BlendOp", 0 );
    			break;

			case EffectAlphaBlendMode.Negative:
    			material.SetInt( "_BlendSrcColor", 4 );
    			material.SetInt( "_BlendDstColor", 6 );
				material.SetInt( "_BlendSrcAlpha", 0 );
				material.SetInt( "_BlendDstAlpha", 1 );
    			material.SetInt( "_BlendOp", 0 );
    			break;

    		case EffectAlphaBlendMode.BlendAdd:
    			material.SetInt( "_BlendSrcColor", 5 );
    			material.SetInt( "_BlendDstColor", 10 );
				material.SetInt( "_BlendSrcAlpha", 0 );
				material.SetInt( "_BlendDstAlpha", 10 );
    			material.SetInt( "_BlendOp", 0 );
    			break;
		}
		// The mode is stored even when it matched no case, in which case the five properties keep
		// their previous values.
		material.SetInt( "_EffectAlphaBlendMode", ( int )effectAlphaBlendMode );
	}

    	public static void SetColorRate(RenderColorToneCorrectionBlend blend, float rate)
		{
			// Colour, sepia and monochrome all use event filter slot 0, so setting one replaces
			// whichever was active.
			RenderColorToneCorrectionManager ctcManager = RenderManager.ColorToneCorrection;
			if(ctcManager != null)
			{
				// A rate of 0 or below removes the slot-0 filter whatever blend is passed. A
				// positive rate with a null blend changes nothing.
				if(rate <= 0.0f)
					ctcManager.ClearEventFilter(RenderColorToneCorrectionManager.Filter.Filter0);
				else if(blend != null)
				{
					blend.Rate = rate;
					ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, blend);
				}
			}
		}

		//色変更
		public static IEnumerator SetColorRateCoroutine(Color color, float time, float fromRate, float toRate, System.Action finish)
		{
			RenderColorToneCorrectionManager ctcManager = RenderManager.ColorToneCorrection;
			if(ctcManager != null) 
			{
				// A new blend object is created for each call and installed in slot 0, so the ramp
				// below edits a filter the manager already holds.
				RenderColorToneCorrectionBlend blend = new RenderColorToneCorrectionBlend(color);
				blend.Rate = fromRate;
				// With no duration the helper applies toRate directly, which also clears the slot
				// if toRate is 0 or below. When the manager is missing, the coroutine ends without
				// invoking finish.
				if(time <= 0.0f)
				{
					SetColorRate(blend, toRate);
					finish.Call();
					yield break;
				}
				ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, blend);
				float timeCount=0.0f;
				float addRate = (toRate - fromRate) / time;
				float min = (fromRate < toRate) ? fromRate : toRate;
				float max = (fromRate < toRate) ? toRate : fromRate;
				while(timeCount < time)
				{
					float deltaTime = GetDeltaTime();
					// The rate moves linearly and is clamped between fromRate and toRate, and the
					// blend is re-submitted every frame.
					blend.Rate = Mathf.Clamp(blend.Rate + (addRate * deltaTime), min, max);
					ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, blend);
					timeCount += deltaTime;
					yield return null;
				}
				blend.Rate = toRate;
				ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, blend);
				// Ending at 0 or below removes the filter, instead of leaving a zero-strength one
				// installed.
				if(toRate <= 0.0f)
				{
					ctcManager.ClearEventFilter(RenderColorToneCorrectionManager.Filter.Filter0);
				}
				finish.Call();
			}
		}
		public static void SetSepiaRate(float rate)
		{
			RenderColorToneCorrectionManager ctcManager = RenderManager.ColorToneCorrection;
			if(ctcManager != null)
			{
				if(rate <= 0.0f)
					ctcManager.ClearEventFilter(RenderColorToneCorrectionManager.Filter.Filter0);
				else
				{
					// A fresh sepia filter is built on each call, with its rate set after
					// construction.
					RenderColorToneCorrectionSepia sepia = new RenderColorToneCorrectionSepia(1.0f);
					sepia.Rate = rate;
					ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, sepia);
				}
			}
		}

		//セピア
		public static IEnumerator SetSepiaRateCoroutine(float time, float fromRate, float toRate, System.Action finish)
		{
			RenderColorToneCorrectionManager ctcManager = RenderManager.ColorToneCorrection;
			if(ctcManager != null)
			{
				// With no duration, SetSepiaRate(toRate) either installs the filter at that rate
				// or clears the slot. A missing manager ends without invoking finish.
				if(time <= 0.0f)
				{
					SetSepiaRate(toRate);
					finish.Call();
					yield break;
				}
				RenderColorToneCorrectionSepia sepia = new RenderColorToneCorrectionSepia(1.0f);
				sepia.Rate = fromRate;
				ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, sepia);
				float timeCount=0.0f;
				// The per-second step follows the vignette ramp: from 0 to 1 over 2 s is 0.5 per
				// second of unpaused time.
				float addRate = (toRate - fromRate) / time;
				float min = (fromRate < toRate) ? fromRate : toRate;
				float max = (fromRate < toRate) ? toRate : fromRate;
				while(timeCount < time)
				{
					float deltaTime = GetDeltaTime();
					sepia.Rate = Mathf.Clamp(sepia.Rate + (addRate * deltaTime), min, max);
					ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, sepia);
					timeCount += deltaTime;
					yield return null;
				}
				sepia.Rate = toRate;
				ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, sepia);
				if(toRate <= 0.0f)
				{
					ctcManager.ClearEventFilter(RenderColorToneCorrectionManager.Filter.Filter0);
				}
				finish.Call();
			}
		}
		public static void SetMonochromeRate(float rate)
		{
			RenderColorToneCorrectionManager ctcManager = RenderManager.ColorToneCorrection;
			if(ctcManager != null)
			{
				if(rate <= 0.0f)
					ctcManager.ClearEventFilter(RenderColorToneCorrectionManager.Filter.Filter0);
				else
				{
					// A fresh monochrome filter is created, following the same rules as
					// SetSepiaRate.
					RenderColorToneCorrectionMonochrome monochrome = new RenderColorToneCorrectionMonochrome(1.0f);
					monochrome.Rate = rate;
					ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, monochrome);
				}
			}
		}

		//モノクロ	
		public static IEnumerator SetMonochromeRateCoroutine(float time, float fromRate, float toRate, System.Action finish)
		{
			RenderColorToneCorrectionManager ctcManager = RenderManager.ColorToneCorrection;
			if(ctcManager != null)
			{
				// Same flow as the sepia coroutine: instant apply at zero duration, then a clamped
				// linear ramp, then clearing if the target is 0 or below.
				if(time <= 0.0f)
				{
					SetMonochromeRate(toRate);
					finish.Call();
					yield break;
				}
				RenderColorToneCorrectionMonochrome monochrome = new RenderColorToneCorrectionMonochrome(1.0f);
				monochrome.Rate = fromRate;
				ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, monochrome);
				float timeCount=0.0f;
				float addRate = (toRate - fromRate) / time;
				float min = (fromRate < toRate) ? fromRate : toRate;
				float max = (fromRate < toRate) ? toRate : fromRate;
				while(timeCount < time)
				{
					float deltaTime = GetDeltaTime();
					monochrome.Rate = Mathf.Clamp(monochrome.Rate + (addRate * deltaTime), min, max);
					ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, monochrome);
					timeCount += deltaTime;
					yield return null;
				}
				monochrome.Rate = toRate;
				ctcManager.SetEventFilter(RenderColorToneCorrectionManager.Filter.Filter0, monochrome);
				if(toRate <= 0.0f)
				{
					ctcManager.ClearEventFilter(RenderColorToneCorrectionManager.Filter.Filter0);
				}
				finish.Call();
			}
		}

        public static void SetPostColorMask( bool maskPlayer, bool maskNpc, bool maskEnemy, bool maskGimmick  )
        {
			RenderGlobalParameter globalParameter = RenderManager.GlobalParameter;
			if(globalParameter != null)
			{
				// Each selected layer name sets its layer's bit. For example, if Player is layer
				// 8, maskPlayer adds 256. The argument order is Player, Npc, Enemy, Gimmick, while
				// the bits are combined in a different order, which does not change the result.
				int mask = 0;
				if(maskPlayer)
				{
					mask |= ( 1 << LayerMask.NameToLayer("Player") );
				}
				if(maskEnemy)
				{
					mask |= ( 1 << LayerMask.NameToLayer("Enemy") );
				}
				if(maskNpc)
				{
					mask |= ( 1 << LayerMask.NameToLayer("Npc") );
					
				}
				if(maskGimmick)
				{
					mask |= ( 1 << LayerMask.NameToLayer("Gimmick") );
				}
				// The mask replaces the previous one entirely, so layers not selected are
				// unmasked.
				globalParameter.postColorMask = mask;
			}


			RenderCameraManager cameraManager = RenderManager.CameraManager;
			if(cameraManager != null)
			{
		    	// The blend buffer mask is switched to layer mode even when the global parameter
		    	// is missing, so the order of these two blocks matters only for which parts get
		    	// set.
		    	RenderCameraBlendBufferMask cameraBlendBufferMask = cameraManager.blendBufferMask;
				if(cameraBlendBufferMask != null)
					cameraBlendBufferMask.maskTarget = RenderCameraBlendBufferMask.MaskTarget.Layer;
			}
        }

        public static void SetPostColorMask( GameObject gameObject)
        {
			if (gameObject == null)
				return;
			RenderGlobalParameter globalParameter = RenderManager.GlobalParameter;
			if (globalParameter == null)
				return;
			RenderCameraManager cameraManager = RenderManager.CameraManager;
			if (cameraManager == null)
				return;
		    RenderCameraBlendBufferMask cameraBlendBufferMask = cameraManager.blendBufferMask;
			if (cameraBlendBufferMask == null)
				return;

			// Only the root object's own layer is counted; children on other layers do not change
			// any counter. Each call must be matched by one ClearPostColorMask call on the same
			// object.
			int playerCount = globalParameter.postColorMaskCountPlayer;
			if(gameObject.layer == LayerMask.NameToLayer( "Player" ))
			{
				globalParameter.postColorMaskCountPlayer = ++playerCount;
			}
			int enemyCount = globalParameter.postColorMaskCountEnemy;
			if(gameObject.layer == LayerMask.NameToLayer( "Enemy" ))
			{
				globalParameter.postColorMaskCountEnemy = ++enemyCount;
			}
			int npcCount = globalParameter.postColorMaskCountNpc;
			if(gameObject.layer == LayerMask.NameToLayer( "Npc" ))
			{
				globalParameter.postColorMaskCountNpc = ++npcCount;
			}
			int gimmickCount = globalParameter.postColorMaskCountGimmick;
			if(gameObject.layer == LayerMask.NameToLayer( "Gimmick" ))
			{
				globalParameter.postColorMaskCountGimmick = ++gimmickCount;
			}

			// Switching to per-object mode and setting the mask tag to True on every active child
			// material makes these materials draw into the mask.
			cameraBlendBufferMask.maskTarget = RenderCameraBlendBufferMask.MaskTarget.GameObject;
			SwitchMaterialTagTrueFalseTraverse(gameObject, "GarvetoBlendBufferMask", true);
        }

        public static void ClearPostColorMask( GameObject gameObject)
        {
			if (gameObject == null)
				return;
			RenderGlobalParameter globalParameter = RenderManager.GlobalParameter;
			if (globalParameter == null)
				return;
			RenderCameraManager cameraManager = RenderManager.CameraManager;
			if (cameraManager == null)
				return;
		    RenderCameraBlendBufferMask cameraBlendBufferMask = cameraManager.blendBufferMask;
			if (cameraBlendBufferMask == null)
				return;

			
			// Decrements the counter for the root object's layer, mirroring SetPostColorMask. An
			// unmatched clear can push a counter below zero.
			int playerCount = globalParameter.postColorMaskCountPlayer;
			if(gameObject.layer == LayerMask.NameToLayer( "Player" ))
			{
				globalParameter.postColorMaskCountPlayer = --playerCount;
			}
			int enemyCount = globalParameter.postColorMaskCountEnemy;
			if(gameObject.layer == LayerMask.NameToLayer( "Enemy" ))
			{
				globalParameter.postColorMaskCountEnemy = --enemyCount;
			}
			int npcCount = globalParameter.postColorMaskCountNpc;
			if(gameObject.layer == LayerMask.NameToLayer( "Npc" ))
			{
				globalParameter.postColorMaskCountNpc = --npcCount;
			}
			int gimmickCount = globalParameter.postColorMaskCountGimmick;
			if(gameObject.layer == LayerMask.NameToLayer( "Gimmick" ))
			{
				globalParameter.postColorMaskCountGimmick = --gimmickCount;
			}


			// The mask target goes back to Layer only when no layer has a masked object left.
			int count = globalParameter.postColorMaskCountPlayer + globalParameter.postColorMaskCountEnemy + globalParameter.postColorMaskCountNpc + globalParameter.postColorMaskCountGimmick;
			if(count <= 0)
				cameraBlendBufferMask.maskTarget = RenderCameraBlendBufferMask.MaskTarget.Layer;
			// The tags are always reset to False, even while other objects keep the mask target in
			// object mode.
			SwitchMaterialTagTrueFalseTraverse(gameObject, "GarvetoBlendBufferMask", false);
        }

		//----------------------
		// 雨
		//----------------------

		public static void SetRainRate( float densityRate, float alphaRate, float dropSpeedRate )
		{
			RenderMapRain rain = RenderManager.mapRain;
			if(rain != null)
			{
				// All three rates are set at once when a rain effect exists, and nothing happens
				// otherwise.
				rain.alphaRate = alphaRate;
				rain.rainDropSpeedRate = dropSpeedRate;
				rain.densityRate = densityRate;
			}
		}

		public static IEnumerator SetRainCoroutine(float time, float densityRate, float alphaRate, float dropSpeedRate, System.Action finish=null)
		{
			RenderMapRain rain = RenderManager.mapRain;
			// Unlike the tone coroutines, a missing rain effect still invokes finish before
			// ending.
			if(rain == null)
			{
				finish.Call();
				yield break;
			}
			if(time <= 0.0f)
			{
				rain.densityRate = densityRate;
				rain.alphaRate = alphaRate;
				rain.rainDropSpeedRate = dropSpeedRate;
				finish.Call();
				yield break;
			}
			float timeCount = 0.0f;
			// Each step starts from the rain's current value, not a supplied start. Density going
			// from 0 to 1 over 4 s moves 0.25 per second.
			float density = (densityRate - rain.densityRate) / time;
			float alpha = (alphaRate - rain.alphaRate) / time;
			float dropSpeed = (dropSpeedRate - rain.rainDropSpeedRate) / time;
			// Each value is clamped between its own start and target, so the three rates can move
			// in different directions at once.
			float minDensity = (rain.densityRate < densityRate)? rain.densityRate : densityRate;
			float maxDensity = (rain.densityRate < densityRate)? densityRate : rain.densityRate;
			float minAlpha = (rain.alphaRate < alphaRate)? rain.alphaRate : alphaRate;
			float maxAlpha = (rain.alphaRate < alphaRate)? alphaRate : rain.alphaRate;
			float minDropSpeed = (rain.rainDropSpeedRate < dropSpeedRate)? rain.rainDropSpeedRate : dropSpeedRate;
			float maxDropSpeed = (rain.rainDropSpeedRate < dropSpeedRate)? dropSpeedRate : rain.rainDropSpeedRate;
			while(timeCount < time)
			{
				float deltaTime = GetDeltaTime();
				rain.densityRate = Mathf.Clamp(rain.densityRate + (density * deltaTime), minDensity, maxDensity);
				rain.alphaRate = Mathf.Clamp(rain.alphaRate + (alpha * deltaTime), minAlpha, maxAlpha);
				rain.rainDropSpeedRate = Mathf.Clamp(rain.rainDropSpeedRate + (dropSpeed * deltaTime), minDropSpeed, maxDropSpeed);
				timeCount += deltaTime;
				yield return null;
			}
			// All three exact targets are set at the end, since the last frame can stop short of
			// them.
			rain.densityRate = densityRate;
			rain.alphaRate = alphaRate;
			rain.rainDropSpeedRate = dropSpeedRate;
			finish.Call();
		}

		//
		//波紋
		//

		//波紋発生関数
		public static void PlayRenderCalm()
		{
			RenderManager rm = RenderManager.instance;
			if(rm != null)
			{
				// Only passes the call on when the render manager instance exists, and otherwise
				// does nothing.
				rm.PlayRenderCalm();
			}
		}
		
		//波紋停止関数
		public static void StopRenderCalm()
		{
			RenderManager rm = RenderManager.instance;
			if(rm != null)
			{
				rm.StopRenderCalm();
			}
		}

		//逆再生したときのジーンシェーダのuvを反転させる
		public static void ReverseUVScroll(GameObject gameObject)
		{
			// Only renderers under active objects are collected.
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			ReverseUVScroll(renderers);
		}
		//逆再生したときのジーンシェーダのuvを反転させる
		public static void ReverseUVScroll(Renderer[] renderers)
		{
			// Only materials flagged as gene ground shaders are changed. Negating both scroll
			// speeds reverses the scroll, so calling twice restores the original direction.
			int _UVScrollSpeedUID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._UVScrollSpeedU);
			int _UVScrollSpeedVID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._UVScrollSpeedV);
			for(int i=0; i<renderers.Length; i++)
			{
				for(int j=0; j<renderers[i].materials.Length; j++)
				{
					Material material = renderers[i].materials[j];
					//ジーンシェーダ用マテリアルかどうか調べる
					if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Common, (ulong)RenderShaderDefine.Common.GeneGroundShader))
					{
						float uVScrollSpeedU = material.GetFloat(_UVScrollSpeedUID);
						material.SetFloat(_UVScrollSpeedUID, -uVScrollSpeedU);
						float uVScrollSpeedV = material.GetFloat(_UVScrollSpeedVID);
						material.SetFloat(_UVScrollSpeedVID, -uVScrollSpeedV);
					}
				}
			}
		}

		//フォグ変更
		public static void BlendFogSubParameter(string name, float rate)
		{
			RenderGlobalParameter globalParameter = RenderManager.GlobalParameter;
			if(globalParameter == null)
			{
				return;
			}
			
			// Fog presets are looked up by name in the global parameters. A missing preset, global
			// parameter object or fog manager leaves the fog unchanged.
			RenderFogParameter fogParameter = globalParameter.GetFogParameter(name);
			if(fogParameter == null)
			{
				return;
			}
			
			RenderFogManager fogManager = RenderManager.Fog;
			if(fogManager == null)
			{
				return;
			}
			
			// The preset's start, end and colour go in as the sub-parameter, and rate sets how
			// strongly it is blended.
			fogManager.SetSubParameter(fogParameter.m_start, fogParameter.m_end, fogParameter.m_color, rate);
		}


		public static IEnumerator BlendFogSubParameterCoroutine(float time, string name, float rate, System.Action finish = null)
		{
			RenderGlobalParameter globalParameter = RenderManager.GlobalParameter;
			if(globalParameter == null)
			{
				finish.Call();
				yield break;
			}
			
			RenderFogParameter fogParameter = globalParameter.GetFogParameter(name);
			if(fogParameter == null)
			{
				finish.Call();
				yield break;
			}
			
			RenderFogManager fogManager = RenderManager.Fog;
			if(fogManager == null)
			{
				finish.Call();
				yield break;
			}
			// The blend is handed to the fog manager's own coroutine, from the current blend rate
			// to the requested one, and finish runs only after that coroutine completes. The early
			// exits above invoke finish as well.
			yield return RenderFogManager.UpdateFogCoroutine(fogParameter.m_start, fogParameter.m_end, fogParameter.m_color, time, fogManager.blendRate, rate);
			finish.Call();
		}
		
		public static void ClearFogSubParameter()
		{
			RenderFogManager fogManager = RenderManager.Fog;
			if(fogManager == null)
			{
				return;
			}
			
			// Clearing is left entirely to the fog manager.
			fogManager.ClearSubParameter();
		}

		public static IEnumerator ClearFogSubParameterCoroutine(float time, System.Action finish = null)
		{
			RenderFogManager fogManager = RenderManager.Fog;
			if(fogManager == null)
			{
				finish.Call();
				yield break;
			}

			// The blend rate falls linearly to 0. From 0.6 over 2 s it changes by -0.3 per second.
			float blendRate = (0.0f - fogManager.blendRate) / time;
			float timeCount = 0.0f;
			while( timeCount < time )
			{
				// The step comes straight from the game manager's delta time, without the pause
				// check that GetDeltaTime adds.
				float deltaTime = GameManager.instance.deltaTime;
				fogManager.blendRate += (blendRate * deltaTime);
				timeCount += deltaTime;
				yield return null;
			}
			// The exact 0 is set once the loop ends, since the last step may leave a small
			// remainder.
			fogManager.blendRate = 0.0f;
			finish.Call();
			yield break;
		}
        
        public static void SetShaderLOD( Material material )
        {
        }
    }
}
