/*
 * Draws the active footprints of one ripple surface as single points into that surface's sub
 * camera every frame. It also decides whether the camera's ripple decays. Awake builds a
 * one-vertex point buffer. Start copies that buffer into meshNum meshes, each with its own
 * ripple-point material, so meshNum must be set before Start runs. Each frame, Update finds the
 * camera through the manager by rippleIndex. It then turns every footprint that still has time
 * left into a coloured point and counts down its time. A remain timer keeps decay off for a while
 * after the last footprint fades.
 */
using System;
using UnityEngine;

namespace Garveto
{
	public class RenderRipplePointObject : PauseMonoBehaviour
	{
		[NonSerialized]
		private Vector3[] m_vertices;

		[NonSerialized]
		private Color[] m_colors;

		[NonSerialized]
		private int[] m_indices;

		[NonSerialized]
		private Mesh[] m_meshArray;

		[NonSerialized]
		private int m_rippleIndex;

		[NonSerialized]
		private RenderRippleFootPrint[] m_footPrints;

		[NonSerialized]
		private int m_footPrintNumOld;

		[NonSerialized]
		private RenderResourceMaterial[] m_materials;

		[NonSerialized]
		private int m_meshNum = 1;

		[SerializeField]
		public float m_appearTime = 0.1f;

		[SerializeField]
		public float m_remainTime = 9f;

		[SerializeField]
		public float m_footPrintRemainTime;

		[SerializeField]
		public float m_rippleInitialPower = 1f;

		[SerializeField]
		public int m_pass;

		public int rippleIndex
		{
			set
			{
				m_rippleIndex = value;
			}
		}

		public int meshNum
		{
			set
			{
				m_meshNum = value;
			}
		}

		public RenderRippleFootPrint[] footPrints
		{
			set
			{
				m_footPrints = value;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// One vertex at the origin with a white colour and a single index forms the point that
			// every mesh shares.
			int vertexCount = 1;
			m_vertices = new Vector3[vertexCount];
			m_colors = new Color[vertexCount];
			for (int i = 0; i < vertexCount; i++)
			{
				m_vertices[i] = new Vector3(0f, 0f, 0f);
				m_colors[i] = Color.white;
			}
			int indexCount = 1;
			m_indices = new int[indexCount];
			m_indices[0] = 0;
		}

		private void Start()
		{
			// With a mesh count of zero or less, no meshes or materials are built.
			if (m_meshNum <= 0)
			{
				return;
			}
			m_meshArray = new Mesh[m_meshNum];
			if (!m_meshArray.IsNullOrEmpty())
			{
				for (int i = 0; i < m_meshArray.Length; i++)
				{
					Mesh mesh = new Mesh();
					if (!(mesh == null))
					{
						mesh.name = "ripplepoint";
						mesh.vertices = m_vertices;
						mesh.colors = m_colors;
						mesh.SetIndices(m_indices, MeshTopology.Points, 0);
						m_meshArray[i] = mesh;
					}
				}
			}
			m_materials = new RenderResourceMaterial[m_meshNum];
			if (m_materials.IsNullOrEmpty())
			{
				return;
			}
			for (int j = 0; j < m_materials.Length; j++)
			{
				m_materials[j] = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_RIPPLE_POINT);
			}
		}

		private void Update()
		{
			// An empty or unset footprint array returns before the decay flag is touched, so the
			// camera keeps whatever value it last had.
			if (m_footPrints.IsNullOrEmpty())
			{
				return;
			}
			RenderRippleManager rippleManager = RenderManager.rippleManager;
			if (rippleManager == null)
			{
				return;
			}
			Camera camera = null;
			RenderCameraRippleSub cameraRippleSub = rippleManager.GetCameraRippleSub(m_rippleIndex);
			if (cameraRippleSub != null)
			{
				camera = cameraRippleSub.camera;
			}
			if (camera == null)
			{
				return;
			}
			int layer = LayerMask.NameToLayer("RenderRipple");
			int drawColor = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._Color);
			int footPrintNum = 0;
			float deltaTime = RenderUtility.GetDeltaTime();
			float initialPower = m_rippleInitialPower;
			initialPower = Mathf.Clamp01(initialPower);
			// Footprint i uses mesh i and material i, so the footprint array must not be longer
			// than meshNum.
			for (int i = 0; i < m_footPrints.Length; i++)
			{
				if (!(m_footPrints[i].m_footPrintTime > 0f))
				{
					continue;
				}
				float u = m_footPrints[i].m_u;
				float v = m_footPrints[i].m_v;
				u = RenderUtility.NormalizeUV(u);
				v = RenderUtility.NormalizeUV(v);
				// Red channel is the remaining fraction times the clamped initial power; for
				// example, time 0.5 of max 2 with power 0.8 gives 0.25 × 0.8 = 0.2.
				float power = m_footPrints[i].m_footPrintTime / m_footPrints[i].m_footPrintTimeMax;
				power = Mathf.Clamp(power, 0f, 1f);
				power *= initialPower;
				float channelB = m_footPrints[i].m_channelB;
				Color color = new Color(power, channelB, 0f, 1f);
				// V is flipped and both coordinates are mapped from 0..1 to -1..1; for example, u
				// 0.75 and v 0.25 give (0.5, 0.5, 0).
				v = 1f - v;
				Vector3 position = new Vector3((u - 0.5f) * 2f, (v - 0.5f) * 2f, 0f);
				Material material = m_materials[i].material;
				// A footprint whose material is null is neither drawn nor counted, and its time
				// does not run down.
				if (!(material == null))
				{
					material.SetColor(drawColor, color);
					Graphics.DrawMesh(m_meshArray[i], position, Quaternion.identity, material, layer, camera);
					m_footPrints[i].m_footPrintTime -= deltaTime;
					if (m_footPrints[i].m_footPrintTime <= 0f)
					{
						m_footPrints[i].m_footPrintTime = 0f;
					}
					footPrintNum++;
				}
			}
			// The remain timer restarts only on the frame where the active count drops from
			// non-zero to zero, so an idle object never restarts it.
			if (m_footPrintNumOld != footPrintNum && footPrintNum == 0)
			{
				m_footPrintRemainTime = m_remainTime;
			}
			m_footPrintNumOld = footPrintNum;
			// The pass is reset to 0 every frame, so the camera always receives 0 from here.
			m_pass = 0;
			// Decay stays off while the remain timer runs and turns on once the timer reaches
			// zero.
			if (m_footPrintRemainTime > 0f)
			{
				m_footPrintRemainTime -= deltaTime;
				if (m_footPrintRemainTime < 0f)
				{
					m_footPrintRemainTime = 0f;
				}
				cameraRippleSub.isRippleDecay = false;
			}
			else
			{
				cameraRippleSub.isRippleDecay = true;
			}
			cameraRippleSub.m_pass = m_pass;
		}
	}
}
