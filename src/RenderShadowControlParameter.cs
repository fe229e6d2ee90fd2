/*
 * Adjusts per-renderer shadow shader values (_ShadowCastColorMask, _ShadowRecieveColorRateR and
 * _ShadowRecieveColorRateG) by region, driven by a ScriptableObject asset. Initialize hooks five
 * field managers so that spawned and removed SceneObjects enter or leave one static list shared by
 * every instance. InitializeSceneSetUpCore must run before Update: it paints static receivers and
 * grass once, captures the materials of each hide group, and resolves gimmick targets. Update then
 * runs every frame. It re-marks listed objects inside the middle and low caster bounds, and zeroes
 * or restores each hide group's rates depending on whether a party character stands inside that
 * group's bounds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
    // NOTE : スクリプタブル化
    public class RenderShadowControlParameterObject : ScriptableObject
    {
        /// <summary>
        /// Caster bounds used once at setup for grass and every frame for spawned objects and
        /// gimmicks.
        /// </summary>
        [SerializeField]
        public RenderShadowCasterControlParameter m_caster;
        /// <summary>
        /// Names of static objects whose renderers get fixed receiver rates at setup.
        /// </summary>
        [SerializeField]
        public RenderShadowReceiverControlParameter m_receiver;
        /// <summary>
        /// Each element is one hide group; its index is also the index into m_shadowHideList, which
        /// InitializeSceneSetUpCore fills in the same order.
        /// </summary>
        [SerializeField]
        public RenderShadowHideControlParameter[] m_hides;
        /// <summary>
        /// Child names looked up under RenderManager.staticGimmicks at setup; the SceneObjects
        /// found are re-marked each frame like spawned objects.
        /// </summary>
        [SerializeField]
        public RenderShadowGimmickControlParameter m_gimmicks;
    }

    public class RenderShadowControlParameter : BaseMonoBehaviour
    {
        /// <summary>
        /// Asset whose caster, receiver, hides and gimmicks sections are read directly; it must be
        /// assigned before InitializeSceneSetUpCore or Update run.
        /// </summary>
        public RenderShadowControlParameterObject m_parameter;

        /// <summary>
        /// Registered as the create callback with each manager in Initialize; only objects carrying
        /// a SceneObject component are tracked.
        /// </summary>
        public static void OnCreate(GameObject obj)
        {
            if(obj == null)
            {
                return;
            }
            SceneObject sceneObject = obj.GetComponent<SceneObject>();
            if(sceneObject != null)
            {
                // The list is static, so an object spawned while any instance is active is
                // re-marked by every RenderShadowControlParameter's Update.
                s_shadowControlList.SafeAdd(sceneObject);
            }
        }

        /// <summary>
        /// Counterpart of OnCreate, so destroyed objects are no longer re-marked in Update.
        /// </summary>
        public static void OnDelete(GameObject obj)
        {
            if(obj == null)
            {
                return;
            }
            SceneObject sceneObject = obj.GetComponent<SceneObject>();
            if(sceneObject != null)
            {
                s_shadowControlList.Remove(sceneObject);
            }
        }

        public static void Initialize()
        {
            FieldPartyManager partyManager = FieldPartyManager.instance;
            // The same pair of handlers goes to party, enemy, NPC, gimmick and generated objects,
            // and they all feed s_shadowControlList.
            partyManager.SetCallback(OnCreate, OnDelete);

            FieldEnemyManager enemyManager = FieldEnemyManager.instance;
            enemyManager.SetCallback(OnCreate, OnDelete);

            FieldNpcManager npcManager = FieldNpcManager.instance;
            npcManager.SetCallback(OnCreate, OnDelete);

            FieldGimmickManager gimmickManager = FieldGimmickManager.instance;
            gimmickManager.SetCallback(OnCreate, OnDelete);

            GenerateSystemManager generateManager = GenerateSystemManager.instance;
            generateManager.SetCallback(OnCreate, OnDelete);
        }

        public static void Terminate()
        {
            // Unregisters from the same five managers in the reverse order of Initialize.
            GenerateSystemManager generateManager = GenerateSystemManager.instance;
            generateManager.DeleteCallback(OnCreate, OnDelete);

            FieldGimmickManager gimmickManager = FieldGimmickManager.instance;
            gimmickManager.DeleteCallback(OnCreate, OnDelete);

            FieldNpcManager npcManager = FieldNpcManager.instance;
            npcManager.DeleteCallback(OnCreate, OnDelete);

            FieldEnemyManager enemyManager = FieldEnemyManager.instance;
            enemyManager.DeleteCallback(OnCreate, OnDelete);

            FieldPartyManager partyManager = FieldPartyManager.instance;
            partyManager.DeleteCallback(OnCreate, OnDelete);
        }

        /// <summary>
        /// Resolves a configured target name: names starting with "gm_" are searched under the
        /// static gimmick root, others in the static object groups; null gives null, and so does a
        /// gimmick name when no gimmick root exists.
        /// </summary>
        private GameObject SearchGameObject(string name)
        {
            if(name == null)
            {
                return null;
            }

            GameObject go = null;
            if(name.StartsWith("gm_"))
            {
                // gimmick
                GameObject staticgimmicks = RenderManager.staticGimmicks;
                if(staticgimmicks != null)
                {
                    go = staticgimmicks.FindInChildren(name);
                }
            }
            else
            {
                // static
                go = RenderUtility.SearchGameObjectFromStaticObjectGroups(name);
            }
            return go;
        }

        /// <summary>
        /// Static and independent of the asset: every party character's renderers get mask 8 with R
        /// = 1 and G = 0, the same values Update gives objects inside low-layer bounds.
        /// </summary>
        public static void InitializeSceneSetUpCoreCommon()
        {
            // キャラクター描画の設定を反映
            FieldPartyManager partyManager = FieldPartyManager.instance;
            if(partyManager != null)
            {
                List<FieldCharacter> charaList = partyManager.characterList;
                for(int i = 0; i < charaList.Count; i++)
                {
                    // GetComponentsInChildren includes the character's own renderer as well as
                    // those of its descendants.
                    Renderer[] renderers = charaList[i].GetComponentsInChildren<Renderer>();
                    RenderUtility.ApplyShaderParameterTraverse(
                        renderers,
                        RenderShaderPropertyID.ShaderPropertyID._ShadowCastColorMask,
                        8,
                        RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR,
                        1.0f,
                        RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG,
                        0.0f);
                }
            }
        }

        public void InitializeSceneSetUpCore()
        {
            // Receiver setup: middle targets get R = 0, G = 1 and low targets get R = 1, G = 0.
            // Names that SearchGameObject cannot resolve are skipped without error.
            RenderShadowReceiverControlParameter receiver = m_parameter.m_receiver;
            
            // レシーバー設定
            string[] middleTargets = receiver.m_middleLayerTargets;
            if(middleTargets.IsNullOrEmpty() == false)
            {
                int targetCount = middleTargets.Length;
                for(int i = 0; i < targetCount; i++)
                {
                    GameObject go = SearchGameObject(middleTargets[i]);
                    if(go != null)
                    {
                        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
                        RenderUtility.ApplyShaderParameterTraverse(
                            renderers,
                            RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR,
                            0.0f,
                            RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG,
                            1.0f);
                    }
                }
            }
            
            // Runs after the middle pass, so a target listed in both arrays ends with the low
            // values R = 1, G = 0.
            string[] lowTargets = receiver.m_lowLayerTargets;
            if(lowTargets.IsNullOrEmpty() == false)
            {
                int targetCount = lowTargets.Length;
                for(int i = 0; i < targetCount; i++)
                {
                    GameObject go = SearchGameObject(lowTargets[i]);
                    if(go != null)
                    {
                        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
                        RenderUtility.ApplyShaderParameterTraverse(
                            renderers,
                            RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR,
                            1.0f,
                            RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG,
                            0.0f);
                    }
                }
            }
            
            // キャスター設定
            RenderStaticObjectGroup[] shadowMapObjectGroups = RenderManager.staticObjectGroups;
            // Caster setup for static grass: only the child named "Grass_01" of each static object
            // group is scanned.
            RenderShadowCasterControlParameter caster = m_parameter.m_caster;
            Bounds[] middleBoundes = caster.m_middleLayerBounds;
            if(shadowMapObjectGroups.IsNullOrEmpty() == false && middleBoundes.IsNullOrEmpty() == false)
            {
                int boundsCount = middleBoundes.Length;
                for(int b = 0; b < boundsCount; b++)
                {
                    Bounds bounds = middleBoundes[b];
                    for(int s = 0; s < shadowMapObjectGroups.Length; s++)
                    {
                        RenderStaticObjectGroup shadowMapObjectGroup = shadowMapObjectGroups[s];
                        GameObject grass = shadowMapObjectGroup.gameObject.FindInChildren("Grass_01");
                        if(grass != null)
                        {
                            // The array includes the Grass_01 transform itself; each transform
                            // whose world position lies inside the bound gets the middle values on
                            // its whole subtree, so one renderer can be set more than once.
                            Transform[] array = grass.GetComponentsInChildren<Transform>();
                            if(array.IsNullOrEmpty() == false)
                            {
                                for(int it = 0; it < array.Length; it++)
                                {
                                    Vector3 pos = array[it].gameObject.transform.position;
                                    if(bounds.Contains(pos) == true)
                                    {
                                        Renderer[] renderers = array[it].GetComponentsInChildren<Renderer>();
                                        RenderUtility.ApplyShaderParameterTraverse(
                                            renderers,
                                            RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR,
                                            0.0f,
                                            RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG,
                                            1.0f);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // ハイド設定
            {
                // One entry is added for each hide group, holding the materials of all of its
                // targets that are found, so Update's index i lines up with m_hides.
                m_shadowHideList.Clear();

                // An empty or null m_hides leaves m_shadowHideList empty, which makes Update skip
                // the hide pass.
                RenderShadowHideControlParameter[] hides = m_parameter.m_hides;
                if(hides.IsNullOrEmpty() == false)
                {
                    // Property ids are looked up once outside the loops and reused for every
                    // HasProperty and GetFloat call.
                    int idR = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR);
                    int idG = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG);

                    for (int i = 0; i < hides.Length; i++)
                    {
                        string[] hideTargets = hides[i].m_hideTargets;
                        List<Material> shadowMaterialList = new List<Material>();
                        List<RenderShadowColorRate> shadowColorRateList = new List<RenderShadowColorRate>();

                        for (int t = 0; t < hideTargets.Length; t++)
                        {
                            GameObject go = SearchGameObject(hideTargets[t]);
                            if (go != null)
                            {
                                // A target with no renderers adds no materials to its group.
                                Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
                                if (renderers.IsNullOrEmpty() == false)
                                {
                                    for (int r = 0; r < renderers.Length; r++)
                                    {
                                        // Renderer.materials returns this renderer's own material
                                        // instances, so later writes in Update change only these
                                        // renderers.
                                        Material[] materials = renderers[r].materials;
                                        if (materials.IsNullOrEmpty() == false)
                                        {
                                            for (int m = 0; m < materials.Length; m++)
                                            {
                                                Material mat = materials[m];
                                                shadowMaterialList.Add(mat);

                                                // A material lacking a property keeps the struct
                                                // default 0 for that rate, so Update restores 0 for
                                                // it.
                                                RenderShadowColorRate colorRate = new RenderShadowColorRate();
                                                if (mat.HasProperty(idR) == true)
                                                {
                                                    colorRate.m_rateR = mat.GetFloat(idR);
                                                }
                                                if (mat.HasProperty(idG) == true)
                                                {
                                                    colorRate.m_rateG = mat.GetFloat(idG);
                                                }
                                                // Rates are added in step with materials, so index m
                                                // of both lists refers to the same material.
                                                shadowColorRateList.Add(colorRate);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        RenderShadowHide shadowHideParam = new RenderShadowHide();
                        shadowHideParam.m_shadowMaterialList = shadowMaterialList;
                        shadowHideParam.m_shadowColorRateList = shadowColorRateList;
                        m_shadowHideList.Add(shadowHideParam);
                    }
                }
            }
            
            // ギミック設定
            {
                // A gimmick found without a SceneObject is not added, since UpdateRenderer reads
                // its transform and does not skip nulls.
                m_gimmickList.Clear();

                // Gimmick setup: the list is rebuilt from names every time this method runs, and
                // nothing is added if the static gimmick root is missing.
                RenderShadowGimmickControlParameter gimmicks = m_parameter.m_gimmicks;
                if(gimmicks.m_gimmickTargets.IsNullOrEmpty() == false)
                {
                    GameObject staticgimmicks = RenderManager.staticGimmicks;
                    if(staticgimmicks != null)
                    {
                        int count = gimmicks.m_gimmickTargets.Length;
                        for(int g = 0; g < count; g++)
                        {
                            GameObject goGimmick = staticgimmicks.FindInChildren(gimmicks.m_gimmickTargets[g]);
                            if (goGimmick != null)
                            {
                                SceneObject so = goGimmick.GetComponent<SceneObject>();
                                if (so != null)
                                {
                                    m_gimmickList.Add(so);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Receiver rates captured from a material at setup, used to restore it when its hide group
        /// is not active.
        /// </summary>
        struct RenderShadowColorRate
        {
            public float m_rateR;
            public float m_rateG;
        }
        
        /// <summary>
        /// One hide group's captured materials and their original rates, as parallel lists.
        /// </summary>
        struct RenderShadowHide
        {
            public List<Material> m_shadowMaterialList;
            public List<RenderShadowColorRate> m_shadowColorRateList;
        }

        private static List<SceneObject> s_shadowControlList = new List<SceneObject>();

        private List<RenderShadowHide> m_shadowHideList = new List<RenderShadowHide>();
        private List<SceneObject> m_gimmickList = new List<SceneObject>();
        
        /// <summary>
        /// Applies the mask and the pair of rates to each listed object whose transform position
        /// lies inside the bound; objects outside the bound are left as they are, not reset. A null
        /// or empty list does nothing.
        /// </summary>
        private void UpdateRenderer<T>(List<T> list, Bounds bound, RenderShaderPropertyID.ShaderPropertyID maskID, int maskValue, RenderShaderPropertyID.ShaderPropertyID shadowRateEnable, float shadowRateValueEnable, RenderShaderPropertyID.ShaderPropertyID shadowRateDisable, float shadowRateValueDisable) where T : SceneObject
        {
            if(list.IsNullOrEmpty() == false)
            {
                for(int i = 0; i < list.Count; i++)
                {
                    bool bound_flg = false;

                    T so = list[i];
                    if(bound.Contains(so.transform.position) == true)
                    {
                        bound_flg = true;
                    }

                    if(bound_flg == true)
                    {
                        T so2 = list[i];
                        // Uses the SceneObject's renderers property instead of searching children,
                        // unlike the setup passes.
                        Renderer[] renderers = so2.renderers;
                        RenderUtility.ApplyShaderParameterTraverse(
                            renderers,
                            maskID,
                            maskValue,
                            shadowRateEnable,
                            shadowRateValueEnable,
                            shadowRateDisable,
                            shadowRateValueDisable);
                    }
                }
            }
        }

        /// <summary>
        /// A missing party manager leaves charaList null, which disables only the hide pass; caster
        /// updates still run.
        /// </summary>
        private void Update()
        {
            List<FieldCharacter> charaList = null;
            FieldPartyManager partyManager = FieldPartyManager.instance;
            if(partyManager != null)
            {
                charaList = partyManager.characterList;
            }

            // キャスター更新
            RenderShadowCasterControlParameter caster = m_parameter.m_caster;
            Bounds[] middleBounds = caster.m_middleLayerBounds;
            // For one bound, spawned objects and gimmicks inside it get mask 4 with G = 1, R = 0.
            if(middleBounds.IsNullOrEmpty() == false)
            {
                int boundsCount = middleBounds.Length;
                for(int b = 0; b < boundsCount; b++)
                {
                    Bounds bounds = middleBounds[b];
                    UpdateRenderer(s_shadowControlList, bounds, RenderShaderPropertyID.ShaderPropertyID._ShadowCastColorMask, 4/*1 << 2*/, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 1.0f, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 0.0f);
                    UpdateRenderer(m_gimmickList, bounds, RenderShaderPropertyID.ShaderPropertyID._ShadowCastColorMask, 4/*1 << 2*/, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 1.0f, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 0.0f);
                }
            }
            
            // The low pass follows the middle pass, so an object inside a middle bound and a low
            // bound ends with mask 8, R = 1, G = 0.
            Bounds[] lowBounds = caster.m_lowLayerBounds;
            if(lowBounds.IsNullOrEmpty() == false)
            {
                int boundsCount = lowBounds.Length;
                for(int b = 0; b < boundsCount; b++)
                {
                    Bounds bounds = lowBounds[b];
                    UpdateRenderer(s_shadowControlList, bounds, RenderShaderPropertyID.ShaderPropertyID._ShadowCastColorMask, 8/*1 << 3*/, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 1.0f, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 0.0f);
                    UpdateRenderer(m_gimmickList, bounds, RenderShaderPropertyID.ShaderPropertyID._ShadowCastColorMask, 8/*1 << 3*/, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 1.0f, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 0.0f);
                }
            }

            // ハイド更新
            RenderShadowHideControlParameter[] shadowHides = m_parameter.m_hides;
            // The hide pass needs configured hides, at least one party character and captured
            // materials; without setup having run, m_shadowHideList is empty and this is skipped.
            if(shadowHides.IsNullOrEmpty() == false && charaList.IsNullOrEmpty() == false && m_shadowHideList.IsNullOrEmpty() == false)
            {
                int idR = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR);
                int idG = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG);
                for(int i = 0; i < shadowHides.Length; i++)
                {
                    bool hideEnable = false;
                    // A group with no bounds is never active, so its materials are written back
                    // with their captured rates every frame.
                    Bounds[] bounds = shadowHides[i].m_hideBounds;
                    if(bounds.IsNullOrEmpty() == false)
                    {
                        if(IsInBounds(charaList, bounds) == true)
                        {
                            hideEnable = true;
                        }
                    }

                    List<Material>              mats = m_shadowHideList[i].m_shadowMaterialList;
                    List<RenderShadowColorRate> rate = m_shadowHideList[i].m_shadowColorRateList;
                    for (int m = 0; m < mats.Count; m++)
                    {
                        // Example: a material captured with R = 1, G = 0 gets R = 0, G = 0 while a
                        // character is inside the group's bounds, and R = 1, G = 0 again once all
                        // characters leave.
                        RenderUtility.SetMaterialFloat(mats[m], RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, (hideEnable == false)? rate[m].m_rateR : 0.0f, idR);
                        RenderUtility.SetMaterialFloat(mats[m], RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, (hideEnable == false)? rate[m].m_rateG : 0.0f, idG);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any character position lies inside any bound; a null or empty
        /// list or array gives false.
        /// </summary>
        private bool IsInBounds(List<FieldCharacter> charaList, Bounds[] bounds)
        {
            if(charaList.IsNullOrEmpty() == false && bounds.IsNullOrEmpty() == false)
            {
                for(int i = 0; i < charaList.Count; i++)
                {
                    for(int b = 0; b < bounds.Length; b++)
                    {
                        if(bounds[b].Contains(charaList[i].transform.position) == true)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
