/*
 * Builds the final post-process merge. OnRenderImage adds bloom into the source, optionally
 * anti-aliases it into a temporary and optionally passes it through a persistent feedback-blur
 * buffer. It then blits the result through the merge material into the destination.
 * UpdateMergeMaterial sets up that material on each call with chromatic aberration, up to three
 * lookup tables, 2D distortion and letterbox scaling. Colour grading is baked into a 256×16
 * internal LUT by rendering an identity LUT through the merge material's LUT-generation pass, and
 * this is redone only when m_Dirty is set or the render texture was lost. OnStart must run before
 * rendering, and OnUpdate owns the feedback buffer's lifetime.
 */
using System;
using UnityEngine;

namespace Garveto
{
	public partial class RenderPostEffectBlendBuffer : RenderPostEffectComponentBase
	{
		public RenderLUTSettings lut
		{
			get
			{
				return this.m_lut;
			}
			set
			{
				// Only a value that differs by Equals is stored and marks the baked LUT for
				// regeneration; an equal value is ignored, and colorGrading below follows the same
				// rule.
				if (!this.m_lut.Equals(value))
				{
					this.m_lut = value;
					this.SetDirty();
				}
			}
		}

		public RenderColorGradingSettings colorGrading
		{
			get
			{
				return this.m_colorGrading;
			}
			set
			{
				if (!this.m_colorGrading.Equals(value))
				{
					this.m_colorGrading = value;
					this.SetDirty();
				}
			}
		}

		private Texture2D identityLut
		{
			get
			{
				// Created lazily on first use and rebuilt when null, which includes a destroyed
				// Unity object, or when its height no longer matches lutSize.
				if (this.m_identityLut == null || this.m_identityLut.height != this.lutSize)
				{
					this.m_identityLut = RenderPostEffectBlendBuffer.GenerateIdentityLut(this.lutSize);
				}
				return this.m_identityLut;
			}
		}

		private RenderTexture internalLutRt
		{
			get
			{
				return this.m_internalLut;
			}
		}

		private Texture2D curveTexture
		{
			get
			{
				return this.m_curveTexture;
			}
		}

		/// <summary>
		/// Edge length of every LUT here: the internal and identity LUTs are 256×16 strips of 16
		/// slices, and user LUTs are accepted only with this height.
		/// </summary>
		public int lutSize
		{
			get
			{
				return 16;
			}
		}

		public bool maskFlag
		{
			get
			{
				return this.m_maskFlag;
			}
			set
			{
				// Material state changes only on an actual change of value, and only if OnStart
				// has already created the merge material; with the flag on, the mask comes from
				// RenderManager.SubBuffer, otherwise a black texture is bound.
				if (this.m_maskFlag != value)
				{
					this.m_maskFlag = value;
					if (this.m_materialMerge != null)
					{
						if (value)
						{
							this.m_materialMerge.SetTexture("_MaskTex", RenderManager.SubBuffer);
							this.m_materialMerge.EnableKeyword("ENABLE_COLOR_MASK");
						}
						else
						{
							this.m_materialMerge.SetTexture("_MaskTex", Texture2D.blackTexture);
							this.m_materialMerge.DisableKeyword("ENABLE_COLOR_MASK");
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a dim³ colour cube laid out as dim slices side by side in a (dim·dim)×dim linear,
		/// unmipmapped texture. With row-major SetPixels, index i + j·dim + k·dim² lands at x = i +
		/// j·dim, y = k, so red follows x within a slice, green follows the row and blue the slice.
		/// For dim 16 the step is 1/15, and pixel x = 20, y = 3 (i = 4, j = 1, k = 3) holds (4/15,
		/// 3/15, 1/15).
		/// </summary>
		private static Texture2D GenerateIdentityLut(int dim)
		{
			// Zero or negative sizes give null rather than an empty texture.
			if (dim <= 0)
			{
				return null;
			}
			Color[] pixels = new Color[dim * dim * dim];
			float step = 1f / (dim - 1);
			for (int i = 0; i < dim; i++)
			{
				for (int j = 0; j < dim; j++)
				{
					for (int k = 0; k < dim; k++)
					{
						pixels[i + j * dim + k * dim * dim] = new Color(i * step, Mathf.Abs(k * step), j * step, 1f);
					}
				}
			}
			Texture2D lutTexture = new Texture2D(dim * dim, dim, TextureFormat.RGB24, false, true);
			lutTexture.name = "Identity LUT";
			lutTexture.filterMode = FilterMode.Bilinear;
			lutTexture.anisoLevel = 0;
			lutTexture.hideFlags = HideFlags.DontSave;
			lutTexture.SetPixels(pixels);
			lutTexture.Apply();
			return lutTexture;
		}

		/// <summary>
		/// Makes UpdateMergeMaterial rebake the internal LUT on its next colour-grading pass;
		/// needed after changing grading data without going through the property setters.
		/// </summary>
		public void SetDirty()
		{
			this.m_Dirty = true;
		}

		private float StandardIlluminantY(float x)
		{
			// Quadratic in x giving the y chromaticity paired with x; at x = 0.31271 it gives
			// about 0.3290.
			return 2.87f * x - 3f * x * x - 0.27509508f;
		}

		/// <summary>
		/// Takes luminance Y = 1, turns xy into XYZ (X = x/y, Z = (1 − x − y)/y) and multiplies by
		/// a fixed 3×3 matrix to get LMS values; y must be non-zero.
		/// </summary>
		private Vector3 CIExyToLMS(float x, float y)
		{
			float luminance = 1f;
			float cieX = luminance * x / y;
			float cieZ = luminance * (1f - x - y) / y;
			float l = 0.7328f * cieX + 0.4296f * luminance - 0.1624f * cieZ;
			float m = -0.7036f * cieX + 1.6975f * luminance + 0.0061f * cieZ;
			float s = 0.003f * cieX + 0.0136f * luminance + 0.9834f * cieZ;
			return new Vector3(l, m, s);
		}

		/// <summary>
		/// Returns per-channel gains that divide the reference LMS white by the LMS of the chosen
		/// white. Positive temperature shifts move x down by 0.05 per unit and negative ones move
		/// it up by 0.1 per unit, so shift 1 gives x = 0.26271 and shift −1 gives 0.41271. Tint
		/// adds 0.05 per unit to y. With both at zero, x = 0.31271 and y ≈ 0.3290.
		/// </summary>
		private Vector3 GetWhiteBalance()
		{
			float temperatureShift = this.colorGrading.m_basics.m_temperatureShift;
			float tint = this.colorGrading.m_basics.m_tint;
			float whiteX = 0.31271f - temperatureShift * ((!(temperatureShift < 0f)) ? 0.05f : 0.1f);
			float whiteY = this.StandardIlluminantY(whiteX) + tint * 0.05f;
			Vector3 d65Lms = new Vector3(0.949237f, 1.03542f, 1.08728f);
			Vector3 whiteLms = this.CIExyToLMS(whiteX, whiteY);
			return new Vector3(d65Lms.x / whiteLms.x, d65Lms.y / whiteLms.y, d65Lms.z / whiteLms.z);
		}

		/// <summary>
		/// Lift, gamma and gain from the shadow, midtone and highlight wheels. White wheels are
		/// neutral: no lift, and gamma and gain of one.
		/// </summary>
		private void GenerateLiftGammaGain(out Color lift, out Color gamma, out Color gain)
		{
			RenderColorWheelsSettings wheels = this.colorGrading.m_colorWheels;
			lift = wheels.m_shadows - Color.white;
			gamma = wheels.m_midtones;
			gain = wheels.m_highlights;
		}

		/// <summary>
		/// Samples the master and per-channel curves at 256 evenly spaced points in [0,1], clamps
		/// each result to [0,1] and packs them as red, green, blue and master in alpha into the
		/// 256×1 texture created by OnStart.
		/// </summary>
		private void GenCurveTexture()
		{
			AnimationCurve master = this.colorGrading.m_curves.m_master;
			AnimationCurve red = this.colorGrading.m_curves.m_red;
			AnimationCurve green = this.colorGrading.m_curves.m_green;
			AnimationCurve blue = this.colorGrading.m_curves.m_blue;
			Color[] pixels = new Color[256];
			// Steps by 1/255 across 256 entries, writing each slot exactly once.
			for (int i = 0; i < 256; i++)
			{
				float t = i / 255f;
				float masterValue = Mathf.Clamp(master.Evaluate(t), 0f, 1f);
				float redValue = Mathf.Clamp(red.Evaluate(t), 0f, 1f);
				float greenValue = Mathf.Clamp(green.Evaluate(t), 0f, 1f);
				float blueValue = Mathf.Clamp(blue.Evaluate(t), 0f, 1f);
				pixels[i] = new Color(redValue, greenValue, blueValue, masterValue);
			}
			this.curveTexture.SetPixels(pixels);
			this.curveTexture.Apply();
		}

		public override void OnStart()
		{
			// Both materials are built here before anything uses them; the feedback pass gets a
			// fixed _FeedbackAlpha of 0.5.
			this.m_materialMerge = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_BLEND_BUFFER_MERGE);
			this.m_materialFeedback = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_FEEDBACK_BLUR);
			if (this.m_materialFeedback != null)
			{
				this.m_materialFeedback.SetFloat("_FeedbackAlpha", 0.5f);
			}
			this.m_chromaticAberrationParameter = new RenderChromaticAberration();
			// Internal LUT render target: 256×16 at lutSize 16 with no depth buffer, matching the
			// identity LUT's layout so the LUT-generation blit maps one to one.
			this.m_internalLut = new RenderTexture(this.lutSize * this.lutSize, this.lutSize, 0, RenderTextureFormat.ARGB32);
			this.m_internalLut.name = "Internal LUT";
			this.m_internalLut.filterMode = FilterMode.Bilinear;
			this.m_internalLut.anisoLevel = 0;
			this.m_internalLut.hideFlags = HideFlags.DontSave;
			// A 256×1 strip read by the merge shader as _CurveTex; clamped so lookups at the ends
			// do not wrap.
			this.m_curveTexture = new Texture2D(256, 1, TextureFormat.ARGB32, false, true);
			this.m_curveTexture.name = "Curve texture";
			this.m_curveTexture.wrapMode = TextureWrapMode.Clamp;
			this.m_curveTexture.filterMode = FilterMode.Bilinear;
			this.m_curveTexture.anisoLevel = 0;
			this.m_curveTexture.hideFlags = HideFlags.DontSave;
			// Sets up the merge material once up front with MainBuffer as the source, since null
			// is passed; m_Dirty starts true, so if grading is active this also bakes the first
			// LUT.
			this.UpdateMergeMaterial(null);
		}

		public override void OnUpdate()
		{
			// While the camera shakes, a feedback buffer with the size and format of MainBuffer is
			// created once and kept across frames; the flag is cleared so the first frame seeds it
			// with a plain copy.
			if (RenderCameraUtility.isShakeMainCamera)
			{
				if (this.m_feedbackBlurBuffer == null)
				{
					this.m_feedbackBlurBuffer = new RenderTexture(RenderManager.MainBuffer.width, RenderManager.MainBuffer.height, 0, RenderManager.MainBuffer.format);
					if (this.m_feedbackBlurBuffer != null)
					{
						this.m_feedbackBlurBuffer.Create();
					}
					this.m_feedbackBlurFlag = false;
				}
				return;
			}
			// Outside a shake the buffer is released and destroyed, so the next shake starts from
			// a fresh, unseeded buffer.
			if (this.m_feedbackBlurBuffer != null)
			{
				this.m_feedbackBlurBuffer.Release();
				UnityEngine.Object.Destroy(this.m_feedbackBlurBuffer);
				this.m_feedbackBlurBuffer = null;
			}
			this.m_feedbackBlurFlag = false;
		}

		public override void OnPreRender(Camera camera)
		{
		}

		/// <summary>
		/// Returns false only when the merge material is missing; otherwise the merge blit always
		/// runs. Each stage that runs replaces currentTexture, so the stages chain in order: bloom,
		/// AA, feedback blur, merge.
		/// </summary>
		public override bool OnRenderImage(RenderTexture src, RenderTexture dst, Camera camera)
		{
			bool result = false;
			if (this.m_materialMerge == null)
			{
				return result;
			}
			bool useAA = true;
			if (this.m_materialAA == null)
			{
				useAA = false;
			}
			// Anti-aliasing is skipped on Middle quality, when the AA material is missing, or when
			// it is disabled globally.
			if (RenderQuality.kind == RenderQuality.QualityKind.Middle)
			{
				useAA = false;
			}
			if (RenderManager.ParameterManager.isAADisableFlag)
			{
				useAA = false;
			}
			RenderTexture currentTexture = src;
			RenderTexture aaTemporary = null;
			RenderPostEffectManager postEffectManager = RenderManager.PostEffectManager;
			// Every manager toggle defaults to on when there is no post-effect manager.
			bool isBloom = true;
			if (postEffectManager != null)
			{
				isBloom = postEffectManager.m_isBloom;
			}
			if (isBloom)
			{
				RenderCameraManager cameraManager = RenderManager.CameraManager;
				if (cameraManager != null)
				{
					Material material = null;
					RenderTexture texture = null;
					RenderCameraBloom bloom = cameraManager.bloom;
					if (bloom != null && bloom.m_param.m_isEnable)
					{
						material = bloom.material;
						texture = bloom.addTexture;
					}
					if (material != null && texture != null)
					{
						// Draws the bloom add texture into the source itself with pass 4 of the
						// bloom material, so bloom lands before AA and every later stage.
						Graphics.Blit(texture, currentTexture, material, 4);
					}
				}
			}
			if (useAA)
			{
				// AA renders into a temporary sized like MainBuffer; aaTemporary keeps it so it
				// can be freed after the merge blit has read it.
				RenderTexture aaTexture = RenderUtility.CreateTemporaryRenderTexture(RenderManager.MainBuffer.width, RenderManager.MainBuffer.height, RenderManager.MainBuffer.format, RenderManager.MainBuffer.filterMode);
				if (aaTexture != null)
				{
					Graphics.Blit(currentTexture, aaTexture, this.m_materialAA.material, 0);
					currentTexture = aaTexture;
					aaTemporary = aaTexture;
				}
			}
			bool isFeedbackBlur = true;
			if (postEffectManager != null)
			{
				isFeedbackBlur = postEffectManager.m_isFeedbackBlur;
			}
			// The feedback buffer exists only while OnUpdate sees a camera shake. The first frame
			// copies straight in to seed it, and later frames blit through the feedback material,
			// so the merge always reads from the persistent buffer.
			if (isFeedbackBlur && this.m_feedbackBlurBuffer != null)
			{
				if (!this.m_feedbackBlurFlag)
				{
					Graphics.Blit(currentTexture, this.m_feedbackBlurBuffer);
					this.m_feedbackBlurFlag = true;
				}
				else
				{
					Graphics.Blit(currentTexture, this.m_feedbackBlurBuffer, this.m_materialFeedback.material, 0);
				}
				currentTexture = this.m_feedbackBlurBuffer;
			}
			// Refreshes the material with the final source just before the merge blit, so
			// _MainTex2 is the same texture that Blit binds.
			this.UpdateMergeMaterial(currentTexture);
			Graphics.Blit(currentTexture, dst, this.m_materialMerge.material, 0);
			result = true;
			// Freed only after the merge has read it; it holds null when AA did not run.
			RenderUtility.DeleteTemporaryRenderTexture(ref aaTemporary);
			return result;
		}

		/// <summary>
		/// A null source falls back to RenderManager.MainBuffer, as in the call from OnStart.
		/// </summary>
		private void UpdateMergeMaterial(RenderTexture srcTexture = null)
		{
			if (this.m_materialMerge == null)
			{
				return;
			}
			if (srcTexture == null)
			{
				srcTexture = RenderManager.MainBuffer;
			}
			RenderPostEffectManager postEffectManager = RenderManager.PostEffectManager;
			bool isChromaticAberration = true;
			if (postEffectManager != null)
			{
				isChromaticAberration = postEffectManager.m_isChromaticAberration;
			}
			if (isChromaticAberration)
			{
				this.m_materialMerge.material.SetFloat("_ChromaticAberration", this.m_chromaticAberrationParameter.m_chromaticAberration);
				this.m_materialMerge.EnableKeyword("ENABLE_CHROMATIC_ABERRATION");
			}
			else
			{
				this.m_materialMerge.DisableKeyword("ENABLE_CHROMATIC_ABERRATION");
			}
			Texture internalLut = null;
			Texture userLut1 = null;
			Texture userLut2 = null;
			float blend = 0f;
			float lutBlend = 0f;
			float texBlend = 0f;
			// lutMode picks the shader variant: −1 none, 0 internal grading LUT only, 1 first user
			// LUT, 2 second user LUT. A later valid texture overrides an earlier choice, and
			// grading sets 0 only when no user LUT was taken. Example: texture1 valid at blend
			// 0.5, texture2 null and grading blend 0.3 give mode 1, with both the internal LUT and
			// _LutTex2 bound.
			int lutMode = -1;
			bool isLUT = true;
			if (postEffectManager != null)
			{
				isLUT = postEffectManager.m_isLUT;
			}
			if (isLUT)
			{
				// A user LUT is accepted only if it is present, its height equals lutSize (16) and
				// its blend is above zero.
				if (this.lut.m_texture1 != null && this.lut.m_texture1.height == this.lutSize && this.lut.m_lutBlend > 0f)
				{
					userLut1 = this.lut.m_texture1;
					lutBlend = this.lut.m_lutBlend;
					lutMode = 1;
				}
				if (this.lut.m_texture2 != null && this.lut.m_texture2.height == this.lutSize && this.lut.m_texBlend > 0f)
				{
					userLut2 = this.lut.m_texture2;
					texBlend = this.lut.m_texBlend;
					lutMode = 2;
				}
			}
			bool isColorGrading = true;
			if (postEffectManager != null)
			{
				isColorGrading = postEffectManager.m_isColorGrading;
			}
			if (isColorGrading && this.colorGrading.m_blend > 0f)
			{
				if (lutMode < 0)
				{
					lutMode = 0;
				}
				blend = this.colorGrading.m_blend;
				// The bake runs only after a setter or SetDirty has marked the settings, or when
				// the render texture's contents were lost.
				if (this.m_Dirty || !this.m_internalLut.IsCreated())
				{
					// For the 256×16 identity LUT this is (1/256, 1/16, 15, 1).
					Vector4 userLutParams = new Vector4(1f / this.identityLut.width, 1f / this.identityLut.height, this.identityLut.height - 1f, 1f);
					this.m_materialMerge.SetVector("_UserLutParams", ref userLutParams);
					this.m_materialMerge.material.SetTexture("_UserLutTex", this.identityLut);
					Color lift;
					Color gamma;
					Color gain;
					this.GenerateLiftGammaGain(out lift, out gamma, out gain);
					this.GenCurveTexture();
					Vector3 whiteBalance = this.GetWhiteBalance();
					this.m_materialMerge.SetVector("_WhiteBalance", ref whiteBalance);
					this.m_materialMerge.SetVector("_Lift", ref lift);
					this.m_materialMerge.SetVector("_Gamma", ref gamma);
					this.m_materialMerge.SetVector("_Gain", ref gain);
					// z stores the reciprocal of gamma, so gamma 2 is sent as 0.5.
					Vector3 contrastGainGamma = new Vector3(this.colorGrading.m_basics.m_contrast, this.colorGrading.m_basics.m_gain, 1f / this.colorGrading.m_basics.m_gamma);
					this.m_materialMerge.SetVector("_ContrastGainGamma", ref contrastGainGamma);
					this.m_materialMerge.material.SetFloat("_Vibrance", this.colorGrading.m_basics.m_vibrance);
					Vector4 hsv = new Vector4(this.colorGrading.m_basics.m_hue, this.colorGrading.m_basics.m_saturation, this.colorGrading.m_basics.m_value);
					this.m_materialMerge.SetVector("_HSV", ref hsv);
					this.m_materialMerge.SetVector("_ChannelMixerRed", ref this.colorGrading.m_channelMixer.m_channels[0]);
					this.m_materialMerge.SetVector("_ChannelMixerGreen", ref this.colorGrading.m_channelMixer.m_channels[1]);
					this.m_materialMerge.SetVector("_ChannelMixerBlue", ref this.colorGrading.m_channelMixer.m_channels[2]);
					this.m_materialMerge.material.SetTexture("_CurveTex", this.curveTexture);
					// Marks the target as about to be fully overwritten, then bakes every grading
					// parameter set above into it with the LutGen pass, using the identity LUT as
					// input.
					this.internalLutRt.MarkRestoreExpected();
					Graphics.Blit(this.identityLut, this.internalLutRt, this.m_materialMerge.material, (int)Pass.LutGen);
					this.m_Dirty = false;
				}
				internalLut = this.internalLutRt;
			}
			if (lutMode >= 0)
			{
				if (internalLut != null)
				{
					this.m_materialMerge.material.SetTexture("_LutTex1", internalLut);
				}
				if (userLut1 != null)
				{
					this.m_materialMerge.material.SetTexture("_LutTex2", userLut1);
				}
				if (userLut2 != null)
				{
					this.m_materialMerge.material.SetTexture("_LutTex3", userLut2);
				}
				// Without an internal LUT the sizes fall back to 1, giving (1, 1, 0, blend) with
				// blend still 0; with it the result is (1/256, 1/16, 15, blend).
				int lutWidth = (!(internalLut != null)) ? 1 : internalLut.width;
				int lutHeight = (!(internalLut != null)) ? 1 : internalLut.height;
				Vector4 lutParams = new Vector4(1f / lutWidth, 1f / lutHeight, lutHeight - 1f, blend);
				this.m_materialMerge.SetVector("_LutParams", ref lutParams);
				Vector4 lutTexBlend = new Vector4(lutBlend, texBlend, 0f, 0f);
				this.m_materialMerge.SetVector("_LutTexBlend", ref lutTexBlend);
				// Exactly one of the three grading keywords is enabled for each mode, and all
				// three are cleared when no LUT applies, so the variants never stack.
				if (lutMode == 2)
				{
					this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING");
					this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING2");
					this.m_materialMerge.material.EnableKeyword("ENABLE_COLOR_GRADING3");
				}
				else if (lutMode == 1)
				{
					this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING");
					this.m_materialMerge.material.EnableKeyword("ENABLE_COLOR_GRADING2");
					this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING3");
				}
				else
				{
					this.m_materialMerge.material.EnableKeyword("ENABLE_COLOR_GRADING");
					this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING2");
					this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING3");
				}
			}
			else
			{
				this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING");
				this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING2");
				this.m_materialMerge.material.DisableKeyword("ENABLE_COLOR_GRADING3");
			}
			this.m_materialMerge.SetTexture("_MainTex2", srcTexture);
			// 2D distortion is enabled only when something draws on that layer and the buffer
			// exists.
			if (RenderEffectUnit.GetDrawLayerNumber(RenderEffectUnit.DrawLayer.Distortion2D) > 0)
			{
				RenderTexture distortion2DBuffer = RenderManager.Distortion2DBuffer;
				if (distortion2DBuffer != null)
				{
					this.m_materialMerge.EnableKeyword("ENABLE_DISTORTION_2D");
					this.m_materialMerge.SetTexture("_Distortion2dTex", distortion2DBuffer);
				}
				else
				{
					this.m_materialMerge.DisableKeyword("ENABLE_DISTORTION_2D");
				}
			}
			else
			{
				this.m_materialMerge.DisableKeyword("ENABLE_DISTORTION_2D");
			}
			// (1, 1, 0.5, 0.5) means no scaling about the centre when no letterbox is needed.
			Vector4 scaleUV = new Vector4(1f, 1f, 0.5f, 0.5f);
			if (RenderManager.IsNeedLetterBox())
			{
				float aspect = (float)RenderManager.screenWidth / RenderManager.screenHeight;
				// A screen wider than 16:9 scales x by its aspect over 16:9, so 2560×1080 gives x
				// = 9·2560/1080/16 ≈ 1.333 and y = 1. Narrower screens scale y instead, so
				// 1024×768 gives y = 16·768/1024/9 ≈ 1.333.
				if (aspect > 1.7777778f)
				{
					scaleUV.x = 9f * RenderManager.screenWidth / RenderManager.screenHeight / 16f;
					scaleUV.y = 1f;
				}
				else
				{
					scaleUV.x = 1f;
					scaleUV.y = 16f * RenderManager.screenHeight / RenderManager.screenWidth / 9f;
				}
				scaleUV.z = 0.5f;
				scaleUV.w = 0.5f;
			}
			this.m_materialMerge.SetVector("_ScaleUV", ref scaleUV);
		}

		[SerializeField]
		public RenderChromaticAberration m_chromaticAberrationParameter;

		/// <summary>
		/// Persistent feedback history, present only during a camera shake; its lifetime is managed
		/// by OnUpdate.
		/// </summary>
		[NonSerialized]
		private RenderTexture m_feedbackBlurBuffer;

		[NonSerialized]
		public RenderResourceMaterial m_materialMerge;

		[NonSerialized]
		public RenderResourceMaterial m_materialAA;

		[NonSerialized]
		public RenderResourceMaterial m_materialFeedback;

		/// <summary>
		/// False until the feedback buffer holds a seeded frame.
		/// </summary>
		[NonSerialized]
		private bool m_feedbackBlurFlag;

		[NonSerialized]
		private bool m_maskFlag;

		[NonSerialized]
		private Texture2D m_identityLut;

		[NonSerialized]
		private RenderTexture m_internalLut;

		[NonSerialized]
		private Texture2D m_curveTexture;

		[NonSerialized]
		private RenderTexture m_smallAdaptiveRt;

		[NonSerialized]
		private RenderTextureFormat m_adaptiveRtFormat;

		[RenderPropertyAttributeSettingsGroup]
		[SerializeField]
		private RenderLUTSettings m_lut = RenderLUTSettings.defaultSettings;

		[RenderPropertyAttributeSettingsGroup]
		[SerializeField]
		private RenderColorGradingSettings m_colorGrading = RenderColorGradingSettings.defaultSettings;

		/// <summary>
		/// Starts true so the first colour-grading pass bakes the LUT.
		/// </summary>
		[NonSerialized]
		private bool m_Dirty = true;

		/// <summary>
		/// Pass indices of the merge shader: pass 0 is the final merge used in OnRenderImage, and
		/// LutGen (1) bakes the internal LUT.
		/// </summary>
		private enum Pass
		{
			LutGen = 1,
			AdaptationDebug
		}
	}
}
