/*
 * Keeps an environment cubemap per character and renders those cubemaps from the environment
 * camera a few at a time. Initialize creates the list and registers OnCreate and OnDelete with
 * five managers, so spawned objects are added and removed through those callbacks. Update first
 * records which entries have a unit box at their center inside the camera view. It then renders at
 * most one visible entry per call in round-robin order, pausing one call after each render, and
 * assigns the result to each material that has an environment map property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
/// <summary>
/// 環境マップのマネージャークラス
/// </summary>
public class RenderEnvironmentMapManager
{
	#region 環境マップ用

	/// <summary>
	/// 環境マップ管理用のリスト
	/// </summary>
	private List<RenderEnvironmentMapData>		m_environmentDataList;

	/// <summary>
	/// 更新インデックス
	/// </summary>
	private int									m_updateIndex = 0;

	/// <summary>
	/// 更新間隔フレーム数
	/// </summary>
	private int									m_updateSkipCount = 0;

	#endregion

	/// <summary>
	/// リストに環境マップ情報を追加する
	/// </summary>
	/// <param name="obj">設定するゲームオブジェクト</param>
	public void OnCreate(GameObject obj)
	{
		CreateEnvironmentMapRenderList(obj);
	}

	/// <summary>
	/// リストから環境マップ情報を破棄する
	/// </summary>
	/// <param name="obj">破棄するゲームオブジェクト</param>
	public void OnDelete(GameObject obj)
	{
		DeleteEnvironmentMapRenderList(obj);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Must run before the callbacks fire: with no list, OnCreate and OnDelete do nothing.
		m_environmentDataList = new List<RenderEnvironmentMapData>();

		SingletonMonoBehaviour<FieldPartyManager>.instance.SetCallback(OnCreate, OnDelete);
		SingletonMonoBehaviour<FieldEnemyManager>.instance.SetCallback(OnCreate, OnDelete);
		SingletonMonoBehaviour<FieldNpcManager>.instance.SetCallback(OnCreate, OnDelete);
		SingletonMonoBehaviour<FieldGimmickManager>.instance.SetCallback(OnCreate, OnDelete);
		SingletonMonoBehaviour<GenerateSystemManager>.instance.SetCallback(OnCreate, OnDelete);
	}

	/// <summary>
	/// 環境キューブマップの生成
	/// </summary>
	private void CreateAndAddCubemap(List<RenderEnvironmentMapData> environmentMapDataList, SceneObject sceneObject)
	{
		if(sceneObject == null) { return; }

		var renderers = new List<Renderer>();

		// Only objects with a RenderCharacter component are considered, and a renderer is added
		// once per material that passes the category check, so one renderer can appear more than
		// once.
		RenderCharacter character = sceneObject.GetComponent<RenderCharacter>();
		if(character != null)
		{
			var models = character.renderers;
			if(models != null)
			{
				for(int i = 0; i < models.Count; ++i)
				{
					var model = models[i];
					if(model.m_renderer != null)
					{
                        for(int j = 0; j < models[i].m_renderer.materials.Length; ++j)
                        {
                            var material = models[i].m_renderer.materials[j];
                            if(RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Character, 64ul))
                            {
						        renderers.Add(models[i].m_renderer);
						    }
						}
					}
				}
			}
		}

		// Objects with no qualifying renderer get no entry, so a later removal finds nothing to
		// drop.
		if(renderers.Count > 0)
		{
			var cubemap = new RenderCubemap();
			if(cubemap != null)
			{
				// Each entry gets its own 128-pixel ARGB32 cubemap without mipmaps.
				cubemap.CreateTexture(128, TextureFormat.ARGB32, false);

				var data = new RenderEnvironmentMapData();      
				data.m_object		= sceneObject;
				data.m_cubemap		= cubemap;
				data.m_renderers	= renderers;

				environmentMapDataList.Add(data);
			}
		}
	}

	/// <summary>
	/// リストに環境マップ情報を追加する
	/// </summary>
	private void CreateEnvironmentMapRenderList(GameObject gameObject)
	{
		// オブジェクトから環境テクスチャ情報を構築してリストに渡す
		if(m_environmentDataList != null)
		{
			var obj = gameObject.GetComponent<SceneObject>();
			if(obj != null)
			{
				CreateAndAddCubemap(m_environmentDataList, obj);
			}
		}
	}

	/// <summary>
	/// リストから環境マップ情報を破棄する
	/// </summary>
	private void DeleteEnvironmentMapRenderList(GameObject gameObject)
	{
		// オブジェクトから環境テクスチャリストから破棄する
		if(m_environmentDataList != null)
		{
			var obj = gameObject.GetComponent<SceneObject>();
			if(obj != null)
			{
				// Only the first entry for the object is removed.
				for(int i = 0; i < m_environmentDataList.Count; ++i)
				{
					if(m_environmentDataList[i].m_object == obj)
					{
						m_environmentDataList.RemoveAt(i);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// 設定を初期化
	/// </summary>
	public void SetDefault()
	{

	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		// After a successful render m_updateSkipCount is 1, so the next call returns here and
		// renders happen at most every other call.
		if(m_updateSkipCount > 0)
		{
			m_updateSkipCount--;
			return;
		}

        var cameraMgr = RenderManager.CameraManager;
        if(cameraMgr == null) { return; }

        var environment = cameraMgr.environment;
        if(environment == null) { return; }

        var environmentCamera = environment.camera;
        if(environmentCamera == null) { return; }

		if(m_environmentDataList.IsNullOrEmpty() == false)
		{
			for(int i = 0; i < m_environmentDataList.Count; ++i)
			{
				var data = m_environmentDataList[i];
				if(data.m_object != null && data.m_cubemap != null)
				{
					var isInMainCamera = data.m_isInMainCamera;

					var pos				= data.m_object.GetCenterPosition();
					var object_bounds	= new Bounds(pos, new Vector3(1.0f, 1.0f, 1.0f));      

					var visible			= RenderCameraUtility.TestPlanesAABB(object_bounds);

					// When an entry comes into view and has never been updated, its face cycle is
					// restarted from the first face.
					if(isInMainCamera != visible)
					{
						if(visible && data.m_updateCount == 0)
						{
							data.m_cubemap.ResetUpdateFrame();
						}
					}

					data.m_isInMainCamera = visible;
					// The modified entry is stored back at its index so the new visibility is kept
					// for the render pass.
					m_environmentDataList[i] = data;
				}
			}

			for(int i = 0; i < m_environmentDataList.Count; ++i)
			{
				// Starts from the entry after the last one rendered: with three entries and
				// m_updateIndex 2 the order is 2, 0, 1, and rendering entry 0 sets m_updateIndex
				// to 1.
				int index = (m_updateIndex+i) % m_environmentDataList.Count;
				var data = m_environmentDataList[index];

				// Entries already rendered six times are no longer updated by this loop.
				if(data.m_updateCount >= 6) { continue; }

				if(data.m_object != null && data.m_cubemap != null && data.m_isInMainCamera)
				{
					// キューブマップの位置を計算/更新
					var pos = data.m_object.GetCenterPosition();
					var rot = data.m_object.transform.rotation;

					{
						if(UpdateCubemap(data.m_cubemap, environmentCamera, pos, rot, data.m_renderers))
						{
							data.m_updateCount++;

							m_environmentDataList[index] = data;
							m_updateIndex = (index+1) % m_environmentDataList.Count;
							m_updateSkipCount = 1;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 環境マップ更新
	/// </summary>
	/// <param name="cubemap">環境マップ</param>
	/// <param name="camera">カメラ</param>
	/// <param name="currentPosition">更新位置</param>
	/// <param name="currentRotation">更新姿勢</param>
	/// <param name="rendererList">レンダラーリスト</param>
	/// <returns>更新したかどうか</returns>
	private bool UpdateCubemap
    (
        RenderCubemap cubemap,
        Camera        camera,
        Vector3       currentPosition,
        Quaternion    currentRotation,
        List<Renderer>    rendererList
    )
	{
		cubemap.RenderToCubemap(camera, currentPosition, currentRotation);

		for(int i = 0; i < rendererList.Count; ++i)
		{
            for(int j = 0; j < rendererList[i].materials.Length; ++j)
            {
                // The cubemap is set on every material of every listed renderer that exposes the
                // environment map property, and the method always reports success.
                var id       = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._EnviromentMap);
                var material = rendererList[i].materials[j];
                if(material.HasProperty(id))
                {
                    material.SetTexture(id, cubemap.m_cubemap);
                }
            }
		}

		return true;
	}
}
}
