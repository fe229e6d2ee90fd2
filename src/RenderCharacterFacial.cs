/*
 * Finds the materials under its GameObject whose shader reports the character Facial function,
 * then each frame picks one facial state and writes it as one-hot _FacialRate0 to _FacialRate3
 * weights. Awake builds the material list, measures how many auto offset slots the shader exposes
 * (kept in a static shared by every instance), and derives the curve's time span and whether it
 * loops. Update evaluates the curve (or takes a manual override), applies the weights, then
 * advances the curve time. Time stays frozen while pause requests outstanding, so PauseRequest and
 * UnPauseRequest calls must be balanced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class RenderCharacterFacial : BaseMonoBehaviour
	{
		/// <summary>
		/// Sampled each frame and rounded to the nearest integer to give the facial index, so a
		/// value of 2.4 selects state 2. Awake reads its keys and postWrapMode once a facial
		/// material exists, so it has to be assigned before then.
		/// </summary>
		public AnimationCurve m_autoAnimationCurve;

		public RenderCharacterFacial()
		{
		}

		/// <summary>
		/// Used in place of the curve when it is 0 or more and m_enableManualFacial is set;
		/// manualIndex takes precedence over it.
		/// </summary>
		public int animationDataIndex
		{
			get
			{
				return m_animationDataIndex;
			}

			set
			{
				m_animationDataIndex = value;
			}
		}

		public int manualIndex
		{
			get
			{
				return m_manualIndex;
			}

			set
			{
				m_manualIndex = value;
			}
		}

		/// <summary>
		/// Requests are counted, so two PauseRequest calls need two UnPauseRequest calls before
		/// time moves again.
		/// </summary>
		public void PauseRequest()
		{
			m_pauseRequestCount++;
		}

		public void UnPauseRequest()
		{
			// The count never drops below zero, so surplus unpause calls are ignored rather than
			// banked.
			if (m_pauseRequestCount > 0)
			{
				m_pauseRequestCount--;
			}
		}

		private void Awake()
		{
			this.m_facialMaterials = new List<Material>();
			// GetComponentsInChildren is called without includeInactive, so renderers on inactive
			// children are not searched. The Contains check stops a material shared by several
			// renderers from being added twice.
			foreach (Renderer renderer in base.gameObject.GetComponentsInChildren<Renderer>())
			{
				foreach (Material material in renderer.materials)
				{
					if (!this.m_facialMaterials.Contains(material))
					{
						if (RenderShaderDefine.GetFunction(material, RenderShaderDefine.Category.Character, (ulong)RenderShaderDefine.Character.Facial) != 0UL)
						{
							this.m_facialMaterials.Add(material);
						}
					}
				}
			}

			// With no facial material Awake stops here and Update returns at once every frame, so
			// the curve is never read.
			if (this.m_facialMaterials == null || this.m_facialMaterials.Count <= 0)
			{
				return;
			}

			// s_animationMax is static and set once, from the first facial material of whichever
			// instance reaches this first, by probing _FacialAutoOffset0_X, _FacialAutoOffset1_X
			// and so on until one is missing. If only slots 0 to 3 exist it becomes 4; if none
			// exist it stays -1 and the next instance probes again.
			if (RenderCharacterFacial.s_animationMax < 0)
			{
				int i = 0;
				while (true)
				{
					string propertyName = "_FacialAutoOffset" + i + "_X";
					if (!this.m_facialMaterials[0].HasProperty(propertyName))
					{
						break;
					}
					i++;
				}
				if (i > 0)
				{
					RenderCharacterFacial.s_animationMax = i;
				}
			}
			// Curve time always starts at 0, even when the first key lies later.
			this.m_curveTime = 0f;
			this.m_curveStartTime = 1f;
			this.m_curveEndTime = -1f;
			{
				Keyframe[] keys = this.m_autoAnimationCurve.keys;
				for (int j = 0; j < keys.Length; j++)
				{
					// Start and end begin inverted (1 > -1), so the first key sets both and
					// later keys widen them to the earliest and latest key times.
					Keyframe keyframe = keys[j];
					if (this.m_curveStartTime > this.m_curveEndTime)
					{
						this.m_curveStartTime = keyframe.time;
						this.m_curveEndTime = keyframe.time;
					}
					else
					{
						this.m_curveStartTime = Mathf.Min(this.m_curveStartTime, keyframe.time);
						this.m_curveEndTime = Mathf.Max(this.m_curveEndTime, keyframe.time);
					}
				}
				// PingPong doubles the span so a forward and back pass fits before wrapping: keys
				// from 0 to 2 give an end time of 4. Default, Once and ClampForever hold at the
				// end instead of looping.
				switch (this.m_autoAnimationCurve.postWrapMode)
				{
				case WrapMode.Default:
				case WrapMode.Once:
				case WrapMode.ClampForever:
					this.m_curveLoop = false;
					break;
				case WrapMode.Loop:
					this.m_curveLoop = true;
					break;
				case WrapMode.PingPong:
					this.m_curveLoop = true;
					this.m_curveEndTime += this.m_curveEndTime - this.m_curveStartTime;
					break;
				}
			}
		}

		private void Update()
		{
			if (this.m_facialMaterials == null || this.m_facialMaterials.Count <= 0)
			{
				return;
			}
			float curveValue = this.m_autoAnimationCurve.Evaluate(this.m_curveTime);
			int facialIndex = (int)Mathf.Round(curveValue);
			// manualIndex is checked last, so it wins when both overrides are set; -1 means no
			// override. Clearing m_enableManualFacial ignores both.
			if (this.m_enableManualFacial && this.m_animationDataIndex >= 0)
			{
				facialIndex = this.m_animationDataIndex;
			}
			if (this.m_enableManualFacial && this.m_manualIndex >= 0)
			{
				facialIndex = this.m_manualIndex;
			}
			// Only an upper clamp: with s_animationMax 3, index 5 becomes 2. Negative indices and
			// indices 4 or more fall to the default case, which zeroes all four rates. While
			// s_animationMax is still -1, any index of -1 or more becomes -2 and so also zeroes
			// them.
			if (facialIndex >= RenderCharacterFacial.s_animationMax)
			{
				facialIndex = RenderCharacterFacial.s_animationMax - 1;
			}
			int facialRate0Id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._FacialRate0);
			int facialRate1Id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._FacialRate1);
			int facialRate2Id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._FacialRate2);
			int facialRate3Id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._FacialRate3);
			for (int i = 0; i < this.m_facialMaterials.Count; i++)
			{
				Material material = this.m_facialMaterials[i];
				// Materials that passed the Facial check but lack _FacialRate0 are left untouched.
				if (material.HasProperty(facialRate0Id))
				{
					switch (facialIndex)
					{
					case 0:
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate0, 1f, facialRate0Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate1, 0f, facialRate1Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate2, 0f, facialRate2Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate3, 0f, facialRate3Id);
						break;
					case 1:
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate0, 0f, facialRate0Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate1, 1f, facialRate1Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate2, 0f, facialRate2Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate3, 0f, facialRate3Id);
						break;
					case 2:
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate0, 0f, facialRate0Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate1, 0f, facialRate1Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate2, 1f, facialRate2Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate3, 0f, facialRate3Id);
						break;
					case 3:
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate0, 0f, facialRate0Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate1, 0f, facialRate1Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate2, 0f, facialRate2Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate3, 1f, facialRate3Id);
						break;
					default:
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate0, 0f, facialRate0Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate1, 0f, facialRate1Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate2, 0f, facialRate2Id);
						RenderUtility.SetMaterialFloat(material, RenderShaderPropertyID.ShaderPropertyID._FacialRate3, 0f, facialRate3Id);
						break;
					}
				}
			}
			// While paused the chosen index is still applied each frame, but curve time does not
			// move.
			float deltaTime = RenderUtility.GetDeltaTime();
			if (this.m_pauseRequestCount > 0)
			{
				deltaTime = 0f;
			}
			this.m_curveTime += deltaTime;
			// Looping carries the overshoot past the end back to the start: start 0, end 2, time
			// 2.3 becomes 0.3. Only one span is removed per frame. Without looping, time is held
			// at the end time.
			if (this.m_curveTime > this.m_curveEndTime)
			{
				if (this.m_curveLoop)
				{
					this.m_curveTime = this.m_curveStartTime + (this.m_curveTime - this.m_curveEndTime);
				}
				else
				{
					this.m_curveTime = this.m_curveEndTime;
				}
			}
		}

		/// <summary>
		/// -1 means the slot count has not been measured yet.
		/// </summary>
		private static int s_animationMax = -1;

		private int m_animationDataIndex = -1;

		private int m_manualIndex = -1;

		public bool m_enableManualFacial = true;

		private List<Material> m_facialMaterials;

		private float m_curveTime;

		private float m_curveStartTime;

		private float m_curveEndTime;

		private bool m_curveLoop;

		private int m_pauseRequestCount;
	}
}
