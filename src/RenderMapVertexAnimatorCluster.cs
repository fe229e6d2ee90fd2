/*
 * Merges small meshes into one mesh with one submesh per source mesh, and sways each submesh when
 * a character touches it. AddMesh records each mesh with its matrix, material and a collider at
 * its origin, and Combine later builds the merged mesh, filter and renderer once. Characters enter
 * a static list, shared by every cluster, through OnCreate and OnDelete, which Inititalize
 * registers with the field managers. Each Update copies the visible characters into a pool and
 * tests them against every submesh collider. A new touch starts or extends a ping-pong
 * interpolation, and its rate, swing power and hit direction go to that submesh's material only
 * when the rate changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Garveto
{
public class RenderMapVertexAnimatorCluster : BaseMonoBehaviour
{
	/// <summary>
	/// Highest number of character IDs a submesh collider remembers at once.
	/// </summary>
	static readonly uint CHARA_HIT_LIMITCOUNT = 4;
	/// <summary>
	/// Static, so every cluster tests against the same characters.
	/// </summary>
	static List<Transform>		m_characterTransformList = new List<Transform>();
	/// <summary>
	/// Used both for submesh colliders and for pooled character entries; in the pool, an instance
	/// ID of 0 marks an unused slot.
	/// </summary>
	[Serializable]
	public class ColliderData
	{
		public Vector3				m_hitDir;
		public Vector3				m_position;
		public float				m_radius;
		public int					m_subMeshIndex;

		public int					m_instanceID = -1;
		public int					m_curHitID = -1;
		/// <summary>
		/// Characters already counted as touching, so a character that stays inside triggers once,
		/// until it leaves.
		/// </summary>
		public List<int>			m_prevHitID   = new List<int>();
		public bool					m_isHit;
		public RenderInterporateTime	m_interporateTime = new RenderInterporateTime();
		public float				m_rate;
		/// <summary>
		/// The -1 start differs from the first computed rate, so the first upload happens.
		/// </summary>
		public float				m_ratePrev = -1.0f;

		public float				m_animationRate = 1.0f;
		public float				m_animationRatePrev = -1.0f;
	}
	[NonSerialized]
	private bool						m_isCombine;
	[SerializeField]
	private List<ColliderData>			m_colliderDataList = new List<ColliderData>();

	[NonSerialized]
	private List<ColliderData>			m_characterColliderDataList = new List<ColliderData>();

	[SerializeField]
	private float						m_contactResponseTime;								//!<オブジェクト接触時のアニメーション反応時間。
	[SerializeField]
	private float						m_contactSwingPower;								//!<オブジェクト接触時のアニメーション変動の大きさ。
	[SerializeField]
	private float						m_contactSwingKeepTime;								//!<オブジェクト接触時のアニメーションの反応リセット時間。

	[NonSerialized]
	private List<MeshData>				m_meshDataList = new List<MeshData>();

	public struct MeshData
	{
		public Mesh					m_mesh;
		public Matrix4x4			m_transform;
		public Material				m_material;
	};

	public float animationRate
	{
		set
		{
			if (m_colliderDataList.IsNullOrEmpty() == false)
			{
				for (int loop = 0; loop < m_colliderDataList.Count; ++loop)
				{
					ColliderData doCollider = m_colliderDataList[loop];
					if (doCollider == null)
					{
						continue;
					}

					doCollider.m_animationRate = value;
					int shaderPropertyID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationRate);
					Renderer rend = GetComponent<Renderer>();
					if (rend != null)
					{
						// Material i belongs to submesh i because Combine assigns materials in
						// AddMesh order; Renderer.materials gives this renderer its own material
						// instances.
						Material material = rend.materials[doCollider.m_subMeshIndex];
						if (material != null)
						{
							RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationRate, doCollider.m_animationRate, shaderPropertyID);
						}
					}
					doCollider.m_animationRatePrev = doCollider.m_animationRate;
				}
			}
		}
	}

	/// <summary>
	/// オブジェクト接触時の反応パラメータ設定関数。
	/// </summary>
	public void SetContactParameter(float contactResponseTime, float contactSwingPower, float contactSwingKeepTime)
	{
		m_contactResponseTime = contactResponseTime;
		m_contactSwingPower = contactSwingPower;
		m_contactSwingKeepTime = contactSwingKeepTime;
	}
	/// <summary>
	/// メッシュのクラスター格納関数。
	/// </summary>
	public bool AddMesh(Mesh mesh, Matrix4x4 transform, Material material, float radius)
	{
		if (m_meshDataList == null)
		{
			return (false);
		}

		// Sums the vertices already stored plus the new mesh's; with 65000 stored and 600 new, the
		// total is 65600 and the mesh is refused, leaving both lists unchanged.
		int vertexCount = 0;
		int triangleCount = 0;
		for (int loop = 0; loop < m_meshDataList.Count; ++loop)
		{
			vertexCount += m_meshDataList[loop].m_mesh.vertexCount;
		}

		vertexCount += mesh.vertexCount;
		if (vertexCount >= 65534)
		{
			// スロットルの上限値
			return (false);
		}

		for (int loop = 0; loop < m_meshDataList.Count; ++loop)
		{
			triangleCount += m_meshDataList[loop].m_mesh.triangles.Length / 3;
		}

		triangleCount += mesh.triangles.Length / 3;
		if (triangleCount >= 65534)
		{
			// スロットルの上限値
			return (false);
		}


		MeshData meshData = new MeshData();
		meshData.m_mesh = mesh;
		meshData.m_transform = transform;
		meshData.m_material = material;

		m_meshDataList.Add(meshData);

		ColliderData colliderData = new ColliderData();
		// Transforming the origin gives the translation part of the matrix, which becomes the
		// collider centre.
		colliderData.m_position = transform.MultiplyPoint(Vector3.zero);
		colliderData.m_radius = radius;
		// The submesh index equals the mesh's position in m_meshDataList, which Combine uses as
		// its submesh order.
		colliderData.m_subMeshIndex = m_colliderDataList.Count;
		m_colliderDataList.Add(colliderData);

		return (true);
	}

	/// <summary>
	/// 対象メッシュのクラスター化作成を行なう関数。
	/// </summary>
	public void Combine()
	{
		if (m_isCombine)
		{
			return;
		}

		if (m_meshDataList == null)
		{
			return;
		}

		// build する
		MeshFilter filter = gameObject.AddComponent<MeshFilter>();
		if (filter == null)
		{
			return;
		}

		List<Vector3> positionList	= new List<Vector3>();
		List<Vector3> normalList	= new List<Vector3>();
		List<Vector4> tangenList	= new List<Vector4>();
		List<Vector2> baseuvList	= new List<Vector2>();
		List<Vector2> settinguvList	= new List<Vector2>();
		List<Vector2> infoAList		= new List<Vector2>();
		List<Vector2> infoBList		= new List<Vector2>();
		List<int[]> indexList = new List<int[]>();

		int vertexCount = 0;
		for (int loop = 0; loop < m_meshDataList.Count; ++loop)
		{
			MeshData meshData = m_meshDataList[loop];

			// 頂点座標を登録する
			foreach (Vector3 old in meshData.m_mesh.vertices)
			{
				Vector3 val = old;
				// Only positions go through the matrix; normals and tangents are copied as they
				// are.
				val = m_meshDataList[loop].m_transform.MultiplyPoint(val);
				positionList.Add(val);
			}

			// 法線を登録する

			foreach (Vector3 oldNormal in meshData.m_mesh.normals)
			{
				normalList.Add(oldNormal);
			}

			// 接線を登録する

			foreach (Vector4 oldTangen in meshData.m_mesh.tangents)
			{
				tangenList.Add(oldTangen);
			}

			// UVを登録する

			List<Vector2> uv = new List<Vector2>();
			meshData.m_mesh.GetUVs(0, uv);
			for (int uvCount = 0; uvCount < uv.Count; ++uvCount)
			{
				baseuvList.Add(uv[uvCount]);
			}

			List<Vector2> uv1 = new List<Vector2>();
			meshData.m_mesh.GetUVs(1, uv1);
			for (int uvCount = 0; uvCount < uv1.Count; ++uvCount)
			{
				settinguvList.Add(uv1[uvCount]);
			}
			
			List<Vector2> uv2 = new List<Vector2>();
			meshData.m_mesh.GetUVs(2, uv2);
			for (int uvCount = 0; uvCount < uv2.Count; ++uvCount)
			{
				infoAList.Add(uv2[uvCount]);
			}
			
			List<Vector2> uv3 = new List<Vector2>();
			meshData.m_mesh.GetUVs(3, uv3);
			for (int uvCount = 0; uvCount < uv3.Count; ++uvCount)
			{
				infoBList.Add(uv3[uvCount]);
			}

			// 頂点座標インデックスを登録する

			int[] triangles = meshData.m_mesh.GetTriangles(0);
			for (int tLoop = 0; tLoop < triangles.Length; ++tLoop)
			{
				triangles[tLoop] += vertexCount;
			}

			indexList.Add(triangles);

			// Advances by the number of vertices appended from this mesh, referenced or not.
			vertexCount += meshData.m_mesh.vertexCount;
		}

		{
			MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
			if (renderer != null)
			{
				// One material per source mesh, so material i draws submesh i.
				Material[] materials = new Material[m_meshDataList.Count];
				for (int loop = 0; loop < materials.Length; ++loop)
				{
					materials[loop] = m_meshDataList[loop].m_material;
				}
				renderer.sharedMaterials = materials;
				renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				renderer.gameObject.layer = LayerMask.NameToLayer("BackGround");
			}

			Mesh mesh = new Mesh();
			// The submesh count is set before SetIndices fills each slot; empty index arrays are
			// skipped.
			mesh.subMeshCount = indexList.Count;
			mesh.SetVertices(positionList);
			mesh.SetNormals(normalList);
			mesh.SetTangents(tangenList);
			mesh.SetUVs(0, baseuvList);
			mesh.SetUVs(1, settinguvList);
			mesh.SetUVs(2, infoAList);
			mesh.SetUVs(3, infoBList);
			for (int loop = 0; loop < indexList.Count; ++loop)
			{
				if (indexList[loop].Length <= 0)
				{
					continue;
				}

				mesh.SetIndices(indexList[loop], MeshTopology.Triangles, loop);
			}
			filter.sharedMesh = mesh;

		}
		m_isCombine = true;
	}

	private void Awake()
	{
		if (m_characterColliderDataList != null)
		{
			// Preallocates 32 pool entries; visible characters beyond 32 are ignored for that
			// frame.
			for (int loop = 0; loop < 32; ++loop)
			{
				m_characterColliderDataList.Add(new ColliderData());
			}
		}
	}

	/// <summary>
	/// 初期化関数。
	/// </summary>
	private void Start()
	{
		if (m_colliderDataList.IsNullOrEmpty())
		{
			return;
		}
		for (int loop = 0; loop < m_colliderDataList.Count; ++loop)
		{
			ColliderData doCollider = m_colliderDataList[loop];
			if (doCollider == null)
			{
				continue;
			}

			// Starts each collider's interpolation state and sends the stored animation rate once
			// if it has not been applied.
			doCollider.m_interporateTime.Initialize();

			if (doCollider.m_animationRatePrev != doCollider.m_animationRate)
			{
				int shaderPropertyID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationRate);
				Renderer rend = GetComponent<Renderer>();
				if (rend != null)
				{
					Material material = rend.materials[doCollider.m_subMeshIndex];
					if (material != null)
					{
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationRate, doCollider.m_animationRate, shaderPropertyID);
					}
				}
				doCollider.m_animationRatePrev = doCollider.m_animationRate;
			}
		}
	}

	/// <summary>
	/// 更新関数。
	/// </summary>
	private void Update()
	{
		if (m_colliderDataList.IsNullOrEmpty() == false)
		{
			int index;
			for (index = 0; index < m_characterColliderDataList.Count; ++index)
			{
				// Clears the pool, so the entries left from the previous frame hold no character.
				m_characterColliderDataList[index].m_instanceID = 0;
			}

			int charaCount = 0;
			if (m_characterTransformList != null)
			{
				for (int loop = 0; loop < m_characterTransformList.Count; ++loop)
				{
					Transform doChara = m_characterTransformList[loop];
					if (doChara == null)
					{
						continue;
					}

					// カメラ範囲内に物体がなければ更新をストップする
					Bounds bounds = new Bounds(doChara.position, new Vector3(0.1f, 0.1f, 0.1f));
					// Skips an off-screen character and goes on testing the later ones in the list.
					if (RenderCameraUtility.TestPlanesAABB(bounds) == false)
					{
						continue;
					}

					if (charaCount >= m_characterColliderDataList.Count)
					{
						break;
					}

					m_characterColliderDataList[charaCount].m_position = doChara.position;
					// Every character is tested with a fixed radius of 1.
					m_characterColliderDataList[charaCount].m_radius = 1.0f;
					m_characterColliderDataList[charaCount].m_instanceID = doChara.GetInstanceID();
					charaCount++;
				}
			}

			for (int loop = 0; loop < m_colliderDataList.Count; ++loop)
			{
				// Hit state is rebuilt from scratch each frame.
				m_colliderDataList[loop].m_curHitID = 0;
				m_colliderDataList[loop].m_isHit = false;
			}

			for (int charaLoop = 0; charaLoop < charaCount; ++charaLoop)
			{		
				ColliderData charaCollider = m_characterColliderDataList[charaLoop];
				if (charaCollider.m_instanceID == 0)
				{
					continue;
				}

				for (int loop = 0; loop < m_colliderDataList.Count; ++loop)
				{
					CheckCollision(charaCollider, m_colliderDataList[loop]);
				}
			}

			for (int loop = 0; loop < m_colliderDataList.Count; ++loop)
			{
				ColliderData doCollider = m_colliderDataList[loop];
				if (doCollider == null)
				{
					continue;
				}

				if (doCollider.m_curHitID != 0)
				{
					// A new touch during a sway restarts from the current interpolation time, so
					// the motion continues instead of jumping back to 0.
					if (doCollider.m_interporateTime.IsInterporate())
					{
						float curTime = doCollider.m_interporateTime.m_time;
						doCollider.m_interporateTime.SetParameter(curTime, 1.0f, m_contactResponseTime, Ease.Linear, RenderInterporateTime.InterporateType.PingPong, m_contactSwingKeepTime);
					}
					else
					{
						doCollider.m_interporateTime.SetParameter(0.0f, 1.0f, m_contactResponseTime, Ease.Linear, RenderInterporateTime.InterporateType.PingPong, m_contactSwingKeepTime);
					}
				}
				else if (doCollider.m_isHit == false)
				{
					doCollider.m_prevHitID.Clear();
				}

				if (doCollider.m_interporateTime.IsInterporate())
				{
					// Uses the scaled delta, unlike the animator's unscaled time.
					float deltaTime = RenderUtility.GetDeltaTime();
					bool isFinish;
					doCollider.m_rate = doCollider.m_interporateTime.Update(deltaTime, out isFinish);
				}

				// Materials are written only when the rate changes, which avoids writes every
				// frame.
				if (doCollider.m_ratePrev != doCollider.m_rate)
				{
					int shaderPropertyID = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVextexAnimationVectorRate);
					int shaderPropertyID2 = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationContactDir);
					int shaderPropertyID3 = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationContactRate);
					Renderer rend = GetComponent<Renderer>();
					if (rend != null)
					{
						Material material = rend.materials[doCollider.m_subMeshIndex];
						if (material != null)
						{
							RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._MapVextexAnimationVectorRate, doCollider.m_rate, shaderPropertyID);
							RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._MapVertexAnimationContactDir, m_contactSwingPower, shaderPropertyID3);
							material.SetVector(shaderPropertyID2, doCollider.m_hitDir);
						}
					}
					doCollider.m_ratePrev = doCollider.m_rate;
				}
			}
		}
	}

	private static void CheckCollision(ColliderData charaCollider, ColliderData animCollider)
	{
		// A character already recorded as this frame's hit is not tested again.
		if (animCollider.m_curHitID == charaCollider.m_instanceID)
		{
			return;
		}

		int doInstanceID = charaCollider.m_instanceID;
		Vector3 sa = animCollider.m_position - charaCollider.m_position;	
		// Compares the squared distance with the sum of the radii as written: radii 1 and 0.5
		// count as a hit when the squared distance is below 1.5, a distance of about 1.22.
		if (sa.sqrMagnitude < charaCollider.m_radius + animCollider.m_radius)
		{
			animCollider.m_isHit = true;
			// Only a character not already remembered counts as a new hit and sets the direction,
			// which points from the character to the collider.
			if (animCollider.m_prevHitID.Contains(doInstanceID) == false)
			{
				 animCollider.m_curHitID = doInstanceID;
				 animCollider.m_hitDir = sa.normalized;
				// Beyond four, further IDs are not remembered.
				if (animCollider.m_prevHitID.Count < CHARA_HIT_LIMITCOUNT)
				{
					 animCollider.m_prevHitID.Add(doInstanceID);
				}
			}
		}
		else
		{
			// Leaving the range removes the ID, so coming back triggers a new sway.
			animCollider.m_prevHitID.Remove(doInstanceID);
		}
	}

	/// <summary>
	/// 初期化関数。
	/// </summary>
	public static void Inititalize()
	{
		// The same create and delete callbacks are registered with the party, enemy and NPC
		// managers.
		var fPartyManager = SingletonMonoBehaviour<FieldPartyManager>.instance;
		fPartyManager.SetCallback(OnCreate, OnDelete);

		var fEnemyManager = SingletonMonoBehaviour<FieldEnemyManager>.instance;
		fEnemyManager.SetCallback(OnCreate, OnDelete);

		var fNpcManager = SingletonMonoBehaviour<FieldNpcManager>.instance;
		fNpcManager.SetCallback(OnCreate, OnDelete);
	}

	/// <summary>
	/// キャラクター作成時に呼ばれる処理。
	/// </summary>
	public static void OnCreate(GameObject obj)
	{
		// The Contains check keeps a character from being listed twice.
		if (m_characterTransformList != null && m_characterTransformList.Contains(obj.transform) == false)
		{
			m_characterTransformList.Add(obj.transform);
		}
	}

	/// <summary>
	/// キャラクター破棄時に呼ばれる処理。
	/// </summary>
	public static void OnDelete(GameObject obj)
	{
		if (m_characterTransformList != null)
		{
			m_characterTransformList.Remove(obj.transform);
		}
	}
}
}
