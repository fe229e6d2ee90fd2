/*
 * Central render hub that exists once as a scene component and owns one instance of each rendering
 * sub-manager. It builds the sub-managers in Awake, resets them in SetDefault and drives them
 * every frame from Update and LateUpdate. Other code reaches those managers, the render buffers
 * and the screen sizes through static properties, which return null, -1 or a fallback value when
 * no instance exists. Initialize must run first: it prepares shader IDs and the shader LOD,
 * creates the instance and attaches helper camera and light objects beneath it. The scene, world
 * map and title lifecycle calls then attach per-scene objects and later release them in a set
 * order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Garveto
{
  /// <summary>
  /// Built on SingletonMonoBehaviour, so every static member reads the inherited instance and only
  /// returns real data once Initialize has called CreateInstance.
  /// </summary>
  public class RenderManager : SingletonMonoBehaviour<RenderManager>
  {
    /// <summary>
    /// The serialized manager fields from here down to m_postEffectManager are overwritten in Awake
    /// with newly constructed objects, so values assigned to them before Awake are replaced.
    /// </summary>
    [SerializeField]
    private RenderResourceCache m_resourceCache;
    [SerializeField]
    private RenderBufferManager m_bufferManager;
    [SerializeField]
    private RenderParameterManager m_parameterManager;
    [SerializeField]
    private RenderAmbientLightManager m_ambientLight;
    [SerializeField]
    private RenderFogManager m_fog;
    [SerializeField]
    private RenderColorToneCorrectionManager m_colorToneCorrection;
    [SerializeField]
    private RenderLightManager m_lightManager;
    [SerializeField]
    private RenderShadowManager m_shadowManager;
    [SerializeField]
    private RenderPostEffectManager m_postEffectManager;
    /// <summary>
    /// Created in Awake and filled with the helper cameras that Initialize attaches;
    /// InitializeSceneSetUpCore adds the distant view camera and TerminateSceneCore removes it.
    /// </summary>
    [System.NonSerialized]
    private RenderCameraManager m_cameraManager;
    [System.NonSerialized]
    private RenderEnvironmentMapManager m_enviromentMapManager;
    /// <summary>
    /// Constructed by InitializeWorldMapCore, not by Awake, and set to null again by
    /// TerminateWorldMapCore.
    /// </summary>
    [SerializeField]
    private RenderWorldMapManager m_worldMapManager;
    /// <summary>
    /// Looked up by the object name "RenderWorldMapParameter" in InitializeWorldMapCore and cleared
    /// in TerminateWorldMapCore.
    /// </summary>
    [System.NonSerialized]
    private RenderWorldMapParameter m_worldMapParameter;
    /// <summary>
    /// Chosen in InitializeSceneSetUpCore, preferring the object named "SunLight", and cleared in
    /// TerminateWorldMapCore.
    /// </summary>
    [System.NonSerialized]
    private RenderShadowLight m_shadowLight;
    /// <summary>
    /// Set by InitializeSceneCore from the object named "RenderRootObject" and cleared by
    /// TerminateSceneCore; GlobalParameter, mapRain and cameraLockParameter all read through it.
    /// </summary>
    [System.NonSerialized]
    private RenderRootObject m_renderRootObject;
    /// <summary>
    /// Added as a child component of the root object in InitializeSceneCore, so it stays null in a
    /// scene without a RenderRootObject.
    /// </summary>
    [System.NonSerialized]
    private RenderSceneConfig m_renderSceneConfig;
    [System.NonSerialized]
    private RenderRippleManager m_renderRippleManager;
    [SerializeField]
    private float m_characterMaskRate = 1.0f;//RenderWorldMapCharacter 用のシェーダー調整値
    [SerializeField]
    private bool m_update3dRender = true;
    [System.NonSerialized]
    private RenderPauseCallback m_renderPauseCallback = null;
    [System.NonSerialized]
    private RenderObjectCallback m_renderObjectCallback = null;
    [System.NonSerialized]
    private List<RenderCalm> m_calmList = new List<RenderCalm>();
    [System.NonSerialized]
    private RenderStaticObjectGroup[] m_staticObjectGroups = null;
    [System.NonSerialized]
    private GameObject m_staticGimmicks = null;

    //--------------------------------------------------------------------------------
    public static RenderResourceCache ResourceCache
    {
      get
      {
        // Each accessor below checks for the instance first, so a call made before Initialize or
        // after the singleton is gone yields null instead of throwing.
        if (instance == null)
        {
          return null;
        }
        return instance.m_resourceCache;
      }
    }

    public static RenderBufferManager BufferManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_bufferManager;
      }
    }

    public static RenderParameterManager ParameterManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_parameterManager;
      }
    }

    public static RenderAmbientLightManager AmbientLight
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_ambientLight;
      }
    }

    public static RenderFogManager Fog
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_fog;
      }
    }

    public static RenderColorToneCorrectionManager ColorToneCorrection
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_colorToneCorrection;
      }
    }

    public static RenderLightManager LightManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_lightManager;
      }
    }

    public static RenderShadowManager ShadowManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_shadowManager;
      }
    }

    public static RenderPostEffectManager PostEffectManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_postEffectManager;
      }
    }
    
    public static RenderCameraManager CameraManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        // Holds the helper cameras that Initialize registers, such as shadow, bloom and
        // reflection.
        return instance.m_cameraManager;
      }
    }

    public static RenderWorldMapManager WorldMapManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        // Null until InitializeWorldMap runs, and null again after TerminateWorldMap.
        return instance.m_worldMapManager;
      }
    }

    public static RenderEnvironmentMapManager EnviromentMapManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_enviromentMapManager;
      }
    }
    
    public static RenderWorldMapParameter RenderWorldMapParameter
    {
    get
    {
      if (instance == null)
      {
        return null;
      }
      // The property carries the same name as its type; inside this class, that name in a type
      // position still refers to the type.
      return instance.m_worldMapParameter;      
    }
    }

    public static RenderShadowLight ShadowLight
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_shadowLight;
      }
    }

    public static RenderRootObject RootObject
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        // Only non-null between InitializeScene and TerminateScene, and only when the scene
        // contains an object named "RenderRootObject".
        return instance.m_renderRootObject;
      }
    }
    
    //--------------------------------------------------------------------------------
    public static RenderStaticObjectGroup[] staticObjectGroups
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        // Array order matters: scene setup walks it forwards and scene teardown walks it
        // backwards.
        return instance.m_staticObjectGroups;
      }
    }

    //--------------------------------------------------------------------------------
    public static GameObject staticGimmicks
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        return instance.m_staticGimmicks;
      }
    }

    //--------------------------------------------------------------------------------
    public static RenderGlobalParameter GlobalParameter
    {
      get
      {
        // Chains through RootObject, so the result is null when there is no instance, when no
        // scene is initialized, or when the root object itself has no global parameter.
        RenderRootObject root_obj = RootObject;
        if(root_obj == null)
        {
          return null;
        }

        return root_obj.globalParameter;
      }
    }

    //--------------------------------------------------------------------------------
    public static RenderMapRain mapRain
    {
      get
      {
        // Two levels of null checks, instance to root object and root object to global parameter,
        // so rain is read only when the whole chain exists.
        RenderGlobalParameter global_parameter = GlobalParameter;
        if(global_parameter == null)
        {
          return null;
        }

        return global_parameter.rain;
      }
    }

    //--------------------------------------------------------------------------------
    public static RenderCameraLockParameter cameraLockParameter
    {
      get
      {
        // Read straight from the root object, without going through GlobalParameter.
        RenderRootObject root_obj = RootObject;
        if(root_obj == null)
        {
          return null;
        }

        return root_obj.cameraLockParameter;
      }
    }

    public static RenderSceneConfig sceneConfig
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        // Null when no scene is initialized or when the scene lacks a RenderRootObject.
        return instance.m_renderSceneConfig;
      }
    }

    public static RenderRippleManager rippleManager
    {
      get
      {
        if (instance == null)
        {
          return null;
        }
        // Created in Awake; its ripple writing is started by InitializeSceneStartFadeIn and
        // stopped by TerminateScene.
        return instance.m_renderRippleManager;
      }
    }

    public static RenderTexture FrameBuffer
    {
      get
      {
        // The buffer accessors read the instance once into a local and take the texture from the
        // buffer manager built in Awake; they return null only when no instance exists.
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.frameBuffer;
      }
    }

    public static RenderTexture MainBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.mainBuffer;
      }
    }

    //--------------------------------------------------------------------------------
    public static RenderTexture MainCopyBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.mainCopyBuffer;
      }
    }

    public static RenderTexture SubBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.subBuffer;
      }
    }

    public static RenderTexture ShadowBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.shadowBuffer;
      }
    }

    public static RenderTexture ShadowTmpBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.shadowTmpBuffer;
      }
    }

    public static RenderTexture ShadowDummyBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.shadowDummyBuffer;
      }
    }

    public static RenderTexture ReflectionBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.reflectionBuffer;
      }
    }

    public static RenderTexture TransparentBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.transparentBuffer;
      }
    }

    public static RenderTexture BloomBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.bloomBuffer;
      }
    }

    public static RenderTexture Distortion2DBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.distortion2DBuffer;
      }
    }

    public static RenderTexture GenePrepassBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.genePrepassBuffer;
      }
    }

    public static RenderTexture GenePostpassBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.genePostpassBuffer;
      }
    }

    public static RenderTexture DummyBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.dummyBuffer;
      }
    }
    
    public static RenderTexture Distortion3DBuffer
    {
      get
      {
        RenderManager ins = instance;
        if (ins == null)
        {
          return null;
        }

        return ins.m_bufferManager.distortion3DBuffer;
      }
    }

    //--------------------------------------------------------------------------------
    public static int screenWidth
    {
      // Returns -1 when there is no instance, so callers must test for a negative value before
      // using it as a pixel size.
      get
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          return ins.m_bufferManager.screenWidth;
        }
        return -1;
      }
    }

    public static int screenHeight
    {
      get
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          return ins.m_bufferManager.screenHeight;
        }
        return -1;
      }
    }

    public static float screenAspect
    {
      get
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          return ins.m_bufferManager.screenAspect;
        }
        // Without an instance the aspect falls back to 16/9, which is about 1.778, rather than to
        // a sentinel value like the width and height.
        return (16.0f / 9.0f);
      }
    }

    public static bool screenFullScreen
    {
      get
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          return ins.m_bufferManager.screenFullScreen;
        }
        // With no instance, the display is reported as windowed.
        return false;
      }
    }

    public static int MainBufferWidth
    {
      get
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          return ins.m_bufferManager.mainBufferWidth;
        }
        // The main buffer sizes follow the same -1 convention as screenWidth and screenHeight.
        return -1;
      }
    }

    public static int MainBufferHeight
    {
      get
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          return ins.m_bufferManager.mainBufferHeight;
        }
        return -1;
      }
    }

    /// <summary>
    /// Only sets the buffer manager's isCopyMain flag; no copy happens inside this call, and before
    /// an instance exists the call does nothing.
    /// </summary>
    public static void CopyMainBuffer()
    {
      RenderManager ins = instance;
      if (ins != null)
      {
        ins.m_bufferManager.isCopyMain = true;
      }
    }

    public static bool Update3dRenderFlag
    {
      // Writes made before an instance exists are dropped, so the setting is not kept for a later
      // instance.
      set
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          ins.m_update3dRender = value;
        }
      }
      // With m_update3dRender false but captureMode true, the getter returns true. With no
      // instance at all it also returns true, so callers render by default.
      get
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          RenderBufferManager bfm = ins.m_bufferManager;
          if (bfm != null)
          {
            //キャプチャ時は強制的に描画を有効にする
            if (bfm.captureMode == true)
            {
              return true;
            }
          }
          return ins.m_update3dRender;
        }
        return true;
      }
    }
    /// <summary>
    /// Shares its 1.0 fallback with the field's initial value, so readers see the same number
    /// before and after the instance exists.
    /// </summary>
    public static float CharacterMaskRate
    {
      set
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          ins.m_characterMaskRate = value;
        }
      }
      get
      {
        RenderManager ins = instance;
        if (ins != null)
        {
          return ins.m_characterMaskRate;
        }
        return 1.0f;
      }
    }

    /// <summary>
    /// The order matters here: shader property IDs, color matrices, shader LOD and the shader cache
    /// are prepared first, then the instance is created, and only then are helper objects attached
    /// to it. The method returns true unconditionally.
    /// </summary>
    public static bool Initialize(RenderInitializeParameter parameter)
    {
      //-------------------------------------
      RenderShaderPropertyID.CreatePropertyID();
      // The static color matrix tables are built before any tone correction manager is constructed
      // in Awake.
      RenderColorToneCorrectionBase.InitializeColorMatrix();
      RenderColorToneCorrectionContrast.InitializeTemporaryMatrix();

      //-------------------------------------
      int maxLod = Shader.globalMaximumLOD;
      RenderQuality.QualityKind qualityKind = RenderQuality.kind;
      if (qualityKind == RenderQuality.QualityKind.High)
      {
        maxLod = 2000;
      }
      else
      if (qualityKind == RenderQuality.QualityKind.Middle)
      {
        maxLod = 1500;
      }
      else
      {
        maxLod = 100;
      }
      Shader.globalMaximumLOD = maxLod;

      //--------------------------------------
      RenderResourceShaderCache.Initialize();

      //-------------------------------------
      SingletonMonoBehaviour<RenderManager>.CreateInstance();

      //-------------------------------------
      RenderManager ins = instance;
      if (ins != null)
      {
        // SetUpShader runs before SetDefault, so the buffer manager's shader setup is finished
        // before the managers are reset to their defaults.
        ins.SetUpShader();
        ins.SetDefault();
      }

      //-------------------------------------
      {
        // The camera config singleton is parented under this manager's transform.
        SingletonMonoBehaviour<RenderCameraConfig>.CreateInstance(ins.transform);

        //-------------------------------------
        RenderCameraUtility.InitializeCamera(parameter.m_mainCamera);

        //-------------------------------------
        RenderCameraManager camera_manager = CameraManager;
        RenderLightManager light_manager = LightManager;
        RenderShadowControlParameter.Initialize();

        //-------------------------------------
        {
          // Each helper is a child GameObject that carries a plain Camera plus one specialised
          // component, which is then registered with the camera manager so other code can find it.
          GameObject obj = new GameObject("RenderCameraShadow");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraShadow camera = obj.AddComponent<RenderCameraShadow>();
            if (camera_manager != null)
            {
              camera_manager.shadow = camera;
            }
          }
        }

        //-------------------------------------
        {
          // The map texture cameras are not registered with the camera manager; IsChangedScene
          // finds them later through GetComponentsInChildren.
          GameObject obj = new GameObject("RenderCameraMapTexture");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            obj.AddComponent<RenderCameraMapTexture>();
          }

          GameObject sub_obj = new GameObject("RenderCameraMapTextureSub");
          if (sub_obj != null)
          {
            // The sub camera hangs under the map texture camera object, and falls back to this
            // manager's transform when that object is null.
            sub_obj.transform.parent = (obj != null) ? obj.transform : ins.transform;
            sub_obj.AddComponent<Camera>();
            sub_obj.AddComponent<RenderCameraMapTextureSub>();
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderCameraBloom");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraBloom camera = obj.AddComponent<RenderCameraBloom>();
            if (camera_manager != null)
            {
              camera_manager.bloom = camera;
            }
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderCameraTransparent");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraTransparent camera = obj.AddComponent<RenderCameraTransparent>();
            if (camera_manager != null)
            {
              camera_manager.transparent = camera;
            }
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderCameraBlendBuffer");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraBlendBuffer camera = obj.AddComponent<RenderCameraBlendBuffer>();
            if (camera_manager != null)
            {
              camera_manager.blendBuffer = camera;
            }
          }

          // The same local variable is reused for the mask camera, which is registered separately
          // from the blend buffer camera.
          obj = new GameObject("RenderCameraBlendBufferMask");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraBlendBufferMask camera = obj.AddComponent<RenderCameraBlendBufferMask>();
            if (camera_manager != null)
            {
              camera_manager.blendBufferMask = camera;
            }
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderCameraDistortion2D");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraDistortion2D camera = obj.AddComponent<RenderCameraDistortion2D>();
            if (camera_manager != null)
            {
              camera_manager.distortion2D = camera;
            }
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderCameraReflection");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraReflection camera = obj.AddComponent<RenderCameraReflection>();
            if (camera_manager != null)
            {
              camera_manager.reflection = camera;
            }
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderCameraEnvironment");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraEnvironment camera = obj.AddComponent<RenderCameraEnvironment>();
            if (camera_manager != null)
            {
              camera_manager.environment = camera;
            }
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderCameraUIBlur");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraUIBlur camera = obj.AddComponent<RenderCameraUIBlur>();
            if (camera_manager != null)
            {
              camera_manager.uiBlur = camera;
            }
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderCameraRipple");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraRipple camera = obj.AddComponent<RenderCameraRipple>();
            if (camera_manager != null)
            {
              camera_manager.ripple = camera;
            }
          }
        }

        //-------------------------------------
        if (RenderQuality.kind == RenderQuality.QualityKind.High)
        {
          GameObject obj = new GameObject("RenderCameraDistortion3D");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            RenderCameraDistortion3D camera = obj.AddComponent<RenderCameraDistortion3D>();
            if (camera_manager != null)
            {
              camera_manager.distortion3D = camera;
            }
          }
        }

        //-------------------------------------
        if (IsNeedLetterBox() == true)
        {
          GameObject obj = new GameObject("RenderCameraLetterBox");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            obj.AddComponent<Camera>();
            obj.AddComponent<RenderCameraLetterBox>();
          }
        }

        //-------------------------------------
        {
          // The rim light and specular light objects get no Camera; they are registered with the
          // light manager instead of the camera manager.
          GameObject obj = new GameObject("RenderCharacterRimLight");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            RenderCharacterRimLight light = obj.AddComponent<RenderCharacterRimLight>();
            if (light_manager != null)
            {
              light_manager.characterRimLight = light;
            }
          }
        }

        //-------------------------------------
        {
          GameObject obj = new GameObject("RenderSpecularLight");
          if (obj != null)
          {
            obj.transform.parent = ins.transform;
            RenderSpecularLight light = obj.AddComponent<RenderSpecularLight>();
            if (light_manager != null)
            {
              light_manager.specularLight = light;
            }
          }
        }
      }

      return true;
    }

    /// <summary>
    /// These static wrappers forward straight to the instance methods, so they depend on Initialize
    /// having created the instance.
    /// </summary>
    public static void InitializeScene()
    {
      instance.InitializeSceneCore();
    }

    public static void InitializeSceneSetUp()
    {
      instance.InitializeSceneSetUpCore();
    }

    public static void InitializeSceneStartFadeIn()
    {
      instance.InitializeSceneStartFadeInCore();
    }

    public static void TerminateScene()
    {
      instance.TerminateSceneCore();
    }

    public static void InitializeWorldMap()
    {
      instance.InitializeWorldMapCore();
    }

    public static void InitializeWorldMapSetUp()
    {
      instance.InitializeWorldMapSetUpCore();
    }

    public static void TerminateWorldMap()
    {
      instance.TerminateWorldMapCore();
    }

    public static void InitializeTitleScene()
    {
      instance.InitializeTitleSceneCore();
    }

    public static void TerminateTitleScene()
    {
      instance.TerminateTitleSceneCore();
    }

    public static void CacheResidentResource()
    {
      instance.CacheResidentResourceCore();
    }
    
    /// <summary>
    /// Returns the constant true, which Initialize uses to decide whether to add the letterbox
    /// camera.
    /// </summary>
    public static bool IsNeedLetterBox()
    {
      //GarvetoMobileはレターボックスの判定をしない
      return true;
    }

    //--------------------------------------------------------------------------------
    protected override void Awake()
    {
      // Base Awake runs before the managers are built.
      base.Awake();

      // Each manager is constructed and then has Initialize called on it at once; Update later
      // visits them in roughly this same order.
      m_resourceCache = new RenderResourceCache();
      if (m_resourceCache != null)
      {
        m_resourceCache.Initialize();
      }

      m_bufferManager = new RenderBufferManager();
      if (m_bufferManager != null)
      {
        m_bufferManager.Initialize();
      }

      m_parameterManager = new RenderParameterManager();
      if (m_parameterManager != null)
      {
        m_parameterManager.Initialize();
      }

      m_ambientLight = new RenderAmbientLightManager();
      if (m_ambientLight != null)
      {
        m_ambientLight.Initialize();
      }

      m_fog = new RenderFogManager();
      if (m_fog != null)
      {
        m_fog.Initialize();
      }

      m_colorToneCorrection = new RenderColorToneCorrectionManager();
      if (m_colorToneCorrection != null)
      {
        m_colorToneCorrection.Initialize();
      }

      m_lightManager = new RenderLightManager();
      if (m_lightManager != null)
      {
        m_lightManager.Initialize();
      }

      m_shadowManager = new RenderShadowManager();
      if (m_shadowManager != null)
      {
        m_shadowManager.Initialize();
      }

      m_postEffectManager = new RenderPostEffectManager();
      if (m_postEffectManager != null)
      {
        m_postEffectManager.Initialize();
      }

      // The camera manager is built here, before Initialize attaches the helper cameras it will
      // hold.
      m_cameraManager = new RenderCameraManager();
      if (m_cameraManager != null)
      {
        m_cameraManager.Initialize();
      }

      m_enviromentMapManager = new RenderEnvironmentMapManager();
      if (m_enviromentMapManager != null)
      {
        m_enviromentMapManager.Initialize();
      }

      m_renderRippleManager = new RenderRippleManager();
      if (m_renderRippleManager != null)
      {
        m_renderRippleManager.Initialize();
      }

      m_renderPauseCallback = new RenderPauseCallback();
      if (m_renderPauseCallback != null)
      {
        m_renderPauseCallback.Initialize();
      }

      m_renderObjectCallback = new RenderObjectCallback();
      if (m_renderObjectCallback != null)
      {
        m_renderObjectCallback.Initialize();
      }

      // Static cluster state for map vertex animation is set up alongside the managers.
      RenderMapVertexAnimatorCluster.Inititalize();
    }

    //--------------------------------------------------------------------------------
    public static bool IsChangedScene()
    {
      // With no instance this returns false. With an instance it returns true only when every
      // RenderCameraMapTexture under the manager reports isReady; if there are none, it returns
      // true.
      RenderManager ins = instance;
      if (ins == null)
      {
        return false;
      }

      RenderCameraMapTexture[] cameras = ins.GetComponentsInChildren<RenderCameraMapTexture>();
      if (cameras != null)
      {
        for (int i = 0; i < cameras.Length; ++i)
        {
          if (cameras[i].isReady == false)
          {
            return false;
          }
        }
      }

      return true;
    }

    //--------------------------------------------------------------------------------
    public void InitializeSceneCore()
    {
      // The root object is found by name. Without it, no scene config is created and
      // RootObject-based accessors stay null.
      GameObject root_obj = GameObject.Find("RenderRootObject");
      if (root_obj != null)
      {
        m_renderRootObject = root_obj.GetComponent<RenderRootObject>();
        if (m_renderRootObject != null)
        {
          GameObject scene_config_obj = new GameObject("RenderSceneConfig");
          if (scene_config_obj != null)
          {
            scene_config_obj.transform.parent = m_renderRootObject.transform;
            // The scene config lives under the scene's root object; TerminateSceneCore drops only
            // the reference to it.
            m_renderSceneConfig = scene_config_obj.AddComponent<RenderSceneConfig>();
          }
        }
      }

      if (m_lightManager != null)
      {
        // Light info is registered for the scene and unregistered in TerminateSceneCore.
        m_lightManager.RegisterLightInfo();
      }

      // The static object groups and gimmicks are collected here so InitializeSceneSetUpCore and
      // TerminateSceneCore can iterate the same set.
      m_staticObjectGroups = GameObject.FindObjectsOfType<RenderStaticObjectGroup>();

      m_staticGimmicks = GameObject.Find("Gimmicks");
    }

    //--------------------------------------------------------------------------------
    public void InitializeSceneSetUpCore()
    {
      // The scene config is updated before m_distanceView is read further down.
      if (m_renderSceneConfig != null)
      {
        m_renderSceneConfig.UpdateSceneConfig();
      }

      m_shadowLight = null;
      // An object named "SunLight" wins. If it is absent, the first non-null RenderShadowLight
      // found in the scene is used; if "SunLight" exists but has no RenderShadowLight, the result
      // is null.
      GameObject light_obj = GameObject.Find("SunLight");
      if (light_obj != null)
      {
        m_shadowLight = light_obj.GetComponent<RenderShadowLight>();
      }
      else
      {
        // The array from FindObjectsOfType is cast with 'as' to the typed array that the loop
        // walks.
        RenderShadowLight[] lights = GameObject.FindObjectsOfType(typeof(RenderShadowLight)) as RenderShadowLight[];
        for (int i = 0; i < lights.Length; ++i)
        {
          if (lights[i] != null)
          {
            m_shadowLight = lights[i];
            break;
          }
        }
      }

      if (m_shadowLight != null)
      {
        // Scene bounds are refreshed only when a shadow light was found.
        m_shadowLight.UpdateSceneBounds();
      }

      RenderCameraManager camera_manager = CameraManager;
      if (m_renderSceneConfig != null)
      {
        if (m_renderSceneConfig.m_distanceView == true)
        {
          // The distant view camera is created per scene, only when the config asks for it, and
          // TerminateSceneCore destroys it.
          GameObject obj = new GameObject("RenderCameraDistantView");
          if (obj != null)
          {
            obj.transform.parent = transform;
            obj.AddComponent<Camera>();
            RenderCameraDistantView camera = obj.AddComponent<RenderCameraDistantView>();
            if (camera_manager != null)
            {
              camera_manager.distantView = camera;
            }
          }
        }

        // The reflection camera gets its per-scene setup only when a scene config exists.
        RenderCameraReflection ref_camera = camera_manager.reflection;
        if (ref_camera != null)
        {
          ref_camera.InitializeSceneSetUp();
        }
      }

      if (m_shadowManager != null)
      {
        // Shadow casters are set up after the shadow light and its bounds are settled.
        m_shadowManager.InitializeShadowCaster();
      }

      if (m_staticObjectGroups != null)
      {
        for (int i = 0; i < m_staticObjectGroups.Length; ++i)
        {
          // Groups are set up in array order; TerminateSceneCore reverses that order.
          m_staticObjectGroups[i].InitializeSceneSetUpCore();
        }
      }

      // The shared shadow control setup runs first, then the root object's own parameter, if there
      // is one.
      RenderShadowControlParameter.InitializeSceneSetUpCoreCommon();
      RenderShadowControlParameter shadow_control_parameter = (m_renderRootObject != null) ? m_renderRootObject.shadowControlParameter : null;
      if (shadow_control_parameter != null)
      {
        shadow_control_parameter.InitializeSceneSetUpCore();
      }

      if (m_ambientLight != null)
      {
        // Ambient light color is reset to white at the end of every scene setup.
        m_ambientLight.ambientLightColor = Color.white;
      }
    }

    //--------------------------------------------------------------------------------
    public void InitializeSceneStartFadeInCore()
    {
      if (m_renderRippleManager != null)
      {
        // Ripple writing starts at fade-in and stops at the start of TerminateSceneCore.
        m_renderRippleManager.StartRippleWrite();
      }
    }

    //--------------------------------------------------------------------------------
    public void TerminateSceneCore()
    {
      if (m_renderRippleManager != null)
      {
        m_renderRippleManager.EndRippleWrite();
      }

      // Fog sub parameters are cleared so they do not carry into the next scene.
      RenderUtility.ClearFogSubParameter();

      RenderCameraManager camera_manager = CameraManager;
      if (m_staticObjectGroups != null)
      {
        // Groups are torn down in the reverse of their setup order, and then the array is dropped.
        for (int i = m_staticObjectGroups.Length - 1; i >= 0; --i)
        {
          m_staticObjectGroups[i].TerminateSceneCore();
        }
        m_staticObjectGroups = null;
      }

      if (camera_manager != null)
      {
        RenderCameraReflection ref_camera = camera_manager.reflection;
        if (ref_camera != null)
        {
          ref_camera.TerminateSceneSetUp();
        }

        RenderCameraDistantView dis_camera = camera_manager.distantView;
        if (dis_camera != null)
        {
          // The per-scene distant view camera is destroyed, and the reference is cleared whether
          // or not one existed.
          GameObject.DestroyObject(dis_camera.gameObject);
        }
        camera_manager.distantView = null;
      }
      
      if (m_lightManager != null)
      {
        m_lightManager.UnRegisterLightInfo();
      }

      // Only the references are dropped here; the RenderSceneConfig object itself is not destroyed
      // by this method.
      m_renderSceneConfig = null;
      m_renderRootObject = null;
    }

    //--------------------------------------------------------------------------------
    public void InitializeWorldMapCore()
    {
      // The field is cleared first, so a missing "RenderWorldMapParameter" object leaves it null
      // instead of stale.
      m_worldMapParameter = null;
      GameObject param_obj = GameObject.Find("RenderWorldMapParameter");
      if (param_obj != null)
      {
        m_worldMapParameter = param_obj.GetComponent<RenderWorldMapParameter>();
      }

      // A fresh world map manager is built on every call, replacing any earlier one.
      m_worldMapManager = new RenderWorldMapManager();
      if (m_worldMapManager != null)
      {
        m_worldMapManager.Initialize();
      }
    }

    //--------------------------------------------------------------------------------
    public void InitializeWorldMapSetUpCore()
    {
      // The renderer list is built before the world map parameters are created.
      if (m_worldMapManager != null)
      {
        m_worldMapManager.CreateRendererList();
      }

      if (m_worldMapParameter != null)
      {
        m_worldMapParameter.CreateParameter();
      }
    }

    //--------------------------------------------------------------------------------
    public void TerminateWorldMapCore()
    {
      // Teardown runs in the reverse of setup: parameters are deleted first, then the renderer
      // list, then the manager itself.
      if (m_worldMapParameter != null)
      {
        m_worldMapParameter.DeleteParameter();
      }


      if (m_worldMapManager != null)
      {
        m_worldMapManager.DeleteRendererList();
        m_worldMapManager.Terminate();
      }
      m_worldMapManager = null;

      // The shadow light reference is also released when the world map ends.
      m_shadowLight = null;
      m_worldMapParameter = null;
    }

    //--------------------------------------------------------------------------------
    public void InitializeTitleSceneCore()
    {
      // The title scene registers light info the same way a normal scene does, and
      // TerminateTitleSceneCore undoes it.
      if (m_lightManager != null)
      {
        m_lightManager.RegisterLightInfo();
      }
    }

    //--------------------------------------------------------------------------------
    public void TerminateTitleSceneCore()
    {
      if (m_lightManager != null)
      {
        m_lightManager.UnRegisterLightInfo();
      }
    }

    //--------------------------------------------------------------------------------
    public void CacheResidentResourceCore()
    {
      if (m_resourceCache != null)
      {
        // Resident resources are cached only when the resource cache exists.
        m_resourceCache.CacheResident();
      }
    }

    //--------------------------------------------------------------------------------
    public void SetDefault()
    {
      // Called from Initialize right after SetUpShader. m_worldMapManager is only constructed in
      // InitializeWorldMapCore, so its reset is skipped whenever it is null.
      if (m_resourceCache != null)
      {
        m_resourceCache.SetDefault();
      }

      if (m_bufferManager != null)
      {
        m_bufferManager.SetDefault();
      }

      if (m_parameterManager != null)
      {
        m_parameterManager.SetDefault();
      }

      if (m_ambientLight != null)
      {
        m_ambientLight.SetDefault();
      }

      if (m_fog != null)
      {
        m_fog.SetDefault();
      }

      if (m_colorToneCorrection != null)
      {
        m_colorToneCorrection.SetDefault();
      }

      if (m_lightManager != null)
      {
        m_lightManager.SetDefault();
      }

      if (m_shadowManager != null)
      {
        m_shadowManager.SetDefault();
      }

      if (m_postEffectManager != null)
      {
        m_postEffectManager.SetDefault();
      }

      if (m_cameraManager != null)
      {
        m_cameraManager.SetDefault();
      }

      if (m_enviromentMapManager != null)
      {
        m_enviromentMapManager.SetDefault();
      }

      if (m_renderRippleManager != null)
      {
        m_renderRippleManager.SetDefault();
      }

      if (m_worldMapManager != null)
      {
        m_worldMapManager.SetDefault();
      }

      if (m_renderPauseCallback != null)
      {
        m_renderPauseCallback.SetDefault();
      }

      if (m_renderObjectCallback != null)
      {
        m_renderObjectCallback.SetDefault();
      }
    }

    /// <summary>
    /// Only the buffer manager takes part in shader setup.
    /// </summary>
    public void SetUpShader()
    {
      if (m_bufferManager != null)
      {
        m_bufferManager.SetUpShader();
      }
    }

    //--------------------------------------------------------------------------------
    private void Update()
    {
      // Per-frame order follows construction order. Ambient light, ripple and world map managers
      // get no Update call; the world map manager is driven from LateUpdate instead.
      if (m_resourceCache != null)
      {
        m_resourceCache.Update();
      }

      if (m_bufferManager != null)
      {
        m_bufferManager.Update();
      }

      if (m_parameterManager != null)
      {
        m_parameterManager.Update();
      }

      if (m_fog != null)
      {
        m_fog.Update();
      }

      if (m_colorToneCorrection != null)
      {
        m_colorToneCorrection.Update();
      }

      if (m_lightManager != null)
      {
        m_lightManager.Update();
      }

      if (m_shadowManager != null)
      {
        m_shadowManager.Update();
      }

      if (m_postEffectManager != null)
      {
        m_postEffectManager.Update();
      }

      if (m_cameraManager != null)
      {
        m_cameraManager.Update();
      }

      if (m_enviromentMapManager != null)
      {
        m_enviromentMapManager.Update();
      }

      if (m_renderPauseCallback != null)
      {
        m_renderPauseCallback.Update();
      }

      if (m_renderObjectCallback != null)
      {
        m_renderObjectCallback.Update();
      }
    }

    //--------------------------------------------------------------------------------
    private void LateUpdate()
    {
      // Late updates run in this order: buffers, pause callbacks, shadows and then the world map.
      if (m_bufferManager != null)
      {
        m_bufferManager.LateUpdate();
      }

      if (m_renderPauseCallback != null)
      {
        m_renderPauseCallback.LateUpdate();
      }

      if (m_shadowManager != null)
      {
        m_shadowManager.LateUpdate();
      }

      if (m_worldMapManager != null)
      {
        m_worldMapManager.LateUpdate();
      }
    }

    /// <summary>
    /// Adding a calm that is already present has no effect, so each one gets a single PlayAll or
    /// StopAll per call.
    /// </summary>
    public void AddRenderCalm(RenderCalm calm)
    {
      if (m_calmList != null && m_calmList.Contains(calm) == false)
      {
        m_calmList.Add(calm);
      }
    }

    public void RemoveRenderCalm(RenderCalm calm)
    {
      // Removing a calm that is not in the list is ignored.
      if (m_calmList != null && m_calmList.Contains(calm) == true)
      {
        m_calmList.Remove(calm);
      }
    }

    public void PlayRenderCalm()
    {
      if (m_calmList != null)
      {
        // Every registered calm is started in registration order.
        for (int i = 0; i < m_calmList.Count; ++i)
        {
          m_calmList[i].PlayAll();
        }
      }
    }

    public void StopRenderCalm()
    {
      if (m_calmList != null)
      {
        for (int i = 0; i < m_calmList.Count; ++i)
        {
          m_calmList[i].StopAll();
        }
      }
    }

    /// <summary>
    /// The default interpolation value of -1 is passed through unchanged, with false as the third
    /// argument. The call does nothing until InitializeWorldMap has found a parameter object.
    /// </summary>
    public static void UpdateTimeZone(WTimeZone timeZone, float interporateValue = -1.0f)
    {
      if (instance != null && instance.m_worldMapParameter != null)
      {
        instance.m_worldMapParameter.UpdateTimeZone(timeZone, interporateValue, false);
      }
    }

    /// <summary>
    /// The handler is dropped silently when there is no instance or no pause callback object.
    /// </summary>
    public static void RegistPauseCallback(Action<bool> action)
    {
      if (instance != null && instance.m_renderPauseCallback != null)
      {
        instance.m_renderPauseCallback.RegistCallback(action);
      }
    }

    /// <summary>
    /// Removal goes through the same callback object that RegistPauseCallback uses, so it acts on
    /// handlers registered there.
    /// </summary>
    public static void UnRegistPauseCallback(Action<bool> action)
    {
      if (instance != null && instance.m_renderPauseCallback != null)
      {
        instance.m_renderPauseCallback.UnRegistCallback(action);
      }
    }
  }
}
