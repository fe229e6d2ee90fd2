/*
 * Drives one effect light whose range, color and intensity are either fixed values or sampled from
 * animation curves. Each frame the sampled values are packed into two vectors and pushed as global
 * render parameters. A static list shared by all instances tracks the registered lights, and a
 * global shader keyword stays on while any listed light is not character-only. Awake registers the
 * light and builds its curve players; Update advances the curves and then writes the parameters;
 * OnEnable re-registers the light and resets its curves; OnDisable and OnDestroy unregister it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto {
  [ExecuteInEditMode]
  public class RenderEffectLight : PauseMonoBehaviour {
    /// <summary>
    /// Shared by every instance and created lazily; it holds each light added through AddLightList
    /// and is the only input to the keyword decision.
    /// </summary>
    private static List<RenderEffectLight> s_lightList;
    public bool m_characterOnly;
    public RenderEffectLight.Mode m_rangeMode;
    public AnimationCurve m_rangeCurve;
    public RenderEffectLight.Mode m_colorMode;
    public AnimationCurve m_colorRCurve;
    public AnimationCurve m_colorGCurve;
    public AnimationCurve m_colorBCurve;
    public AnimationCurve m_colorACurve;
    public RenderEffectLight.Mode m_intensityMode;
    public AnimationCurve m_intensityCurve;
    public float m_range = 10f;
    public Color m_color = Color.white;
    public float m_intensity = 1f;
    /// <summary>
    /// Indexed by CurveKind, so its length is the six enum members. A slot stays null when its
    /// curve field was null when the players were built.
    /// </summary>
    private RenderAnimationCurvePlayer[] m_curvePlayer;
    /// <summary>
    /// Element 0 holds the world position in xyz and the range in w. Element 1 holds the color
    /// already scaled by alpha and intensity, with w cleared.
    /// </summary>
    private Vector4[] m_shaderParam;

    public enum Mode {
      Constant,
      Curve
    }

    /// <summary>
    /// The member order is the slot order in m_curvePlayer, so reordering it remaps every curve.
    /// </summary>
    private enum CurveKind {
      Range,
      ColorR,
      ColorG,
      ColorB,
      ColorA,
      Intensity
    }

    private void CreateLightList() {
      if (RenderEffectLight.s_lightList == null) {
        RenderEffectLight.s_lightList = new List<RenderEffectLight>();
      }
    }

    /// <summary>
    /// An empty list, or one holding only character-only lights, disables the keyword. A single
    /// light that is not character-only enables it.
    /// </summary>
    private void UpdateGlobalShaderKeyword() {
      if (RenderEffectLight.s_lightList == null) {
        return;
      }
      bool enableKeyword = false;
      for (int index = 0; index < RenderEffectLight.s_lightList.Count; ++index) {
        if (!RenderEffectLight.s_lightList[index].m_characterOnly) {
          enableKeyword = true;
          break;
        }
      }
      if (enableKeyword) {
        Shader.EnableKeyword("GLOBAL_EFFECT_LIGHT_ENABLE");
      } else {
        Shader.DisableKeyword("GLOBAL_EFFECT_LIGHT_ENABLE");
      }
    }

    private void AddLightList() {
      this.CreateLightList();
      if (RenderEffectLight.s_lightList == null) {
        return;
      }
      // Awake and OnEnable both call this when an object activates, so the Contains check keeps
      // the light from being listed twice.
      if (!RenderEffectLight.s_lightList.Contains(this)) {
        RenderEffectLight.s_lightList.Add(this);
      }
      this.UpdateGlobalShaderKeyword();
    }

    private void RemoveLightList() {
      this.CreateLightList();
      if (RenderEffectLight.s_lightList == null) {
        return;
      }
      // List.Remove does nothing for an absent entry, so OnDisable followed by OnDestroy is
      // harmless.
      RenderEffectLight.s_lightList.Remove(this);
      this.UpdateGlobalShaderKeyword();
    }

    private void UpdateShaderParameter() {
      if (this.m_shaderParam == null) {
        this.m_shaderParam = new Vector4[2];
        if (this.m_shaderParam == null) {
          return;
        }
      }
      this.m_shaderParam[0].x = this.transform.position.x;
      this.m_shaderParam[0].y = this.transform.position.y;
      this.m_shaderParam[0].z = this.transform.position.z;
      // Curve mode still falls back to m_range when no player exists, for example when
      // m_rangeCurve was null.
      if (this.m_rangeMode == RenderEffectLight.Mode.Curve && this.m_curvePlayer != null && this.m_curvePlayer[(int)RenderEffectLight.CurveKind.Range] != null) {
        this.m_shaderParam[0].w = this.m_curvePlayer[(int)RenderEffectLight.CurveKind.Range].Evaluate();
      } else {
        this.m_shaderParam[0].w = this.m_range;
      }
      // The color curves are used only when all four channel players exist. Otherwise the whole
      // constant color is used, never a mix.
      if (this.m_colorMode == RenderEffectLight.Mode.Curve && this.m_curvePlayer != null && (this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorR] != null && this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorG] != null) && (this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorB] != null && this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorA] != null)) {
        this.m_shaderParam[1].x = this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorR].Evaluate();
        this.m_shaderParam[1].y = this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorG].Evaluate();
        this.m_shaderParam[1].z = this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorB].Evaluate();
        this.m_shaderParam[1].w = this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorA].Evaluate();
      } else {
        this.m_shaderParam[1].x = this.m_color.r;
        this.m_shaderParam[1].y = this.m_color.g;
        this.m_shaderParam[1].z = this.m_color.b;
        this.m_shaderParam[1].w = this.m_color.a;
      }
      float intensity = 0.0f;
      if (this.m_intensityMode == RenderEffectLight.Mode.Curve && this.m_curvePlayer != null && this.m_curvePlayer[(int)RenderEffectLight.CurveKind.Intensity] != null) {
        intensity = this.m_curvePlayer[(int)RenderEffectLight.CurveKind.Intensity].Evaluate();
      } else {
        intensity = this.m_intensity;
      }
      // Every component is scaled by alpha times intensity. For example, color (1, 0.5, 0, 1) with
      // intensity 2 gives (2, 1, 0, 2), and w is then set to 0.
      this.m_shaderParam[1] *= this.m_shaderParam[1].w * intensity;
      this.m_shaderParam[1].w = 0.0f;
      // A character-only light still computes its vectors but never writes the global parameters.
      if (!this.m_characterOnly) {
        RenderParameterManager parameterManager = RenderManager.ParameterManager;
        if (parameterManager != null) {
          parameterManager.SetParameterVector4(RenderParameterManager.ID._gEffectLightPosition, this.m_shaderParam[0]);
          parameterManager.SetParameterVector4(RenderParameterManager.ID._gEffectLightColor, this.m_shaderParam[1]);
        }
      }
    }

    /// <summary>
    /// Runs only once per instance because of the early return, so curves assigned later do not get
    /// players.
    /// </summary>
    private void CreateCurvePlayers() {
      if (this.m_curvePlayer != null) {
        return;
      }
      this.m_curvePlayer = new RenderAnimationCurvePlayer[Enum.GetNames(typeof (RenderEffectLight.CurveKind)).Length];
      if (this.m_curvePlayer == null) {
        return;
      }
      for (int index = 0; index < this.m_curvePlayer.Length; ++index) {
        this.m_curvePlayer[index] = null;
      }
      if (this.m_rangeCurve != null) {
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.Range] = new RenderAnimationCurvePlayer();
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.Range].Init(this.m_rangeCurve, false);
      }
      if (this.m_colorRCurve != null) {
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorR] = new RenderAnimationCurvePlayer();
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorR].Init(this.m_colorRCurve, false);
      }
      if (this.m_colorGCurve != null) {
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorG] = new RenderAnimationCurvePlayer();
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorG].Init(this.m_colorGCurve, false);
      }
      if (this.m_colorBCurve != null) {
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorB] = new RenderAnimationCurvePlayer();
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorB].Init(this.m_colorBCurve, false);
      }
      if (this.m_colorACurve != null) {
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorA] = new RenderAnimationCurvePlayer();
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.ColorA].Init(this.m_colorACurve, false);
      }
      if (this.m_intensityCurve != null) {
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.Intensity] = new RenderAnimationCurvePlayer();
        this.m_curvePlayer[(int)RenderEffectLight.CurveKind.Intensity].Init(this.m_intensityCurve, false);
      }
    }

    private void PlayCurvePlayers() {
      if (this.m_curvePlayer == null) {
        return;
      }
      // The delta time is multiplied by the inherited pause scale, so a scale of 0 passes a zero
      // step to every player.
      float deltaTime = RenderUtility.GetDeltaTime() * this.m_pauseTimeScale;
      for (int index = 0; index < this.m_curvePlayer.Length; ++index) {
        if (this.m_curvePlayer[index] != null) {
          this.m_curvePlayer[index].Play(deltaTime);
        }
      }
    }

    /// <summary>
    /// Called from OnEnable, so the curves are reset each time the component is enabled.
    /// </summary>
    private void ResetCurvePlayers() {
      if (this.m_curvePlayer == null) {
        return;
      }
      for (int index = 0; index < this.m_curvePlayer.Length; ++index) {
        if (this.m_curvePlayer[index] != null) {
          this.m_curvePlayer[index].Reset();
        }
      }
    }

    /// <summary>
    /// Unity runs Awake before the first OnEnable. That OnEnable's ResetCurvePlayers therefore
    /// finds the players already built.
    /// </summary>
    protected override void Awake() {
      base.Awake();
      this.AddLightList();
      this.CreateCurvePlayers();
    }

    /// <summary>
    /// The curves are advanced before they are sampled, so the parameters use this frame's curve
    /// values.
    /// </summary>
    private void Update() {
      this.PlayCurvePlayers();
      this.UpdateShaderParameter();
    }

    private void OnEnable() {
      this.AddLightList();
      this.ResetCurvePlayers();
    }

    private void OnDisable() {
      this.RemoveLightList();
    }

    protected override void OnDestroy() {
      base.OnDestroy();
      this.RemoveLightList();
    }
  }
}
