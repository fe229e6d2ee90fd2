/*
 * Implements a breakable rock obstacle that is set up entirely in Awake from the obstacle
 * placement record matching m_placementId. Awake silently restores the destroyed state when save
 * data says the rock was broken. It also sets collider contact, registers the gimmick as embedded
 * and moves it to the Gimmick layer. SetOn plays the crash animation, disables the
 * traffic-blocking child and invalidates the gimmick; when animated it also starts PlaySe, which
 * loads and plays the splash effect between two SEs. IsConditionsEnable allows use only when the
 * listed characters are in the party.
 */
using System.Collections;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// FieldGimmickクラス（障害物）.
    /// </summary>
    public class FieldGimmickObstacle : FieldGimmick
    {
        /// <summary>
        /// 崩れる岩の石片空中エフェクトのID.
        /// </summary>
        public const string EFFECT_SPLASHES_ID = "eff_gm_010_00";

        /// <summary>交通障害物オブジェクト名.</summary>
        private const string TRAFFIC_OBSTACLE_NAME = "trafficDisable";

        protected MstObstaclePlacementData.Param m_placementData;

        /// <summary>
        /// 鍵プレゼントリスト.
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<MstPresentData.Param> GetKeyPresentList()
        {
            // Lock rule: null when there is no placement record, no key ID, or the key was already
            // released for this placement; otherwise the key's present data list.
            if (m_placementData == null || m_placementData.m_keyPresentId.IsNullOrEmpty() == true)
            {
                return null;
            }
            // 鍵解除済み.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.IsObstacleReleaseKey(m_placementId) == true)
            {
                return null;
            }
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(m_placementData.m_keyPresentId);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            SetModel(gameObject);

            m_placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetObstaclePlacementData(m_placementId);
            // A missing record leaves the lost text and flags at their previous values.
            // GetKeyPresentList then returns null, so no gene shader is applied.
            if (m_placementData != null)
            {
                m_lostTextId = m_placementData.m_lostTextId;
                m_lostFlag = Common.DelimiterToArray(m_placementData.m_lostFlag);
            }

            // 鍵がかかっている時.
            if (GetKeyPresentList() != null)
            {
                // ジーンシェーダー.
                EnableGeneShader(1.0f);
            }

            // 破壊
            bool isDestruction = SingletonMonoBehaviour<SaveDataManager>.instance.IsObstacleDestruction(placementId);
            // 破壊済みなら破壊状態にする.
            if(isDestruction == true)
            {
                // A destroyed rock is restored without animation, so no SE coroutine or effect
                // load starts during Awake.
                SetOn(animation: false);
            }

            // コライダーによるアクティブ計算.
            contactType = FieldGimmick.ContactType.Collider;

            // 埋め込みギミックとして登録.
            SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed(this);

            // レイヤー設定.
            gameObject.layer = LayerMask.NameToLayer("Gimmick");
        }

        /// <summary>
        /// 実行.
        /// </summary>
        public override void Run()
        {
            SingletonMonoBehaviour<EventManager>.instance.Run(this);
        }

        /// <summary>
        /// オンにする（破壊）.
        /// </summary>
		/// <param name="animation">[オプション]アニメーションを再生する場合にtrueです.</param>
        public override void SetOn(bool animation = true)
        {
            // 破壊.
            PlayGimmickAnimation("gm_rock_common_crash", animation, !animation ? 1.0f : 0.0f, OnEndAnimaton);

            // The SE and effect sequence runs only when animated; the state changes below apply
            // either way.
            if (animation == true)
            {
                StartCoroutine(PlaySe());
            }

            // 交通障害物を無効にする.
			GameObject findObj = transform.FindChild(TRAFFIC_OBSTACLE_NAME).gameObject;
			// The child named trafficDisable is looked up by its exact name and deactivated on
			// every SetOn call, including the silent restore in Awake.
			findObj.SetActive(false);

            // 無効化.
            isInvalid = true;
        }

        /// <summary>
        /// 岩の破壊のアニメーションが終了したとき呼ばれる
        /// </summary>
        private void OnEndAnimaton()
        {
            // ShaderParameterの影の反応値を戻す.
            Renderer[] renderers = this.renderers;
            // This runs as the crash animation's end callback. For each material with the R
            // shadow-receive property, a value at or below 0 is reset to R=1 and G=0; materials
            // with a positive R are left unchanged. Renderer.materials returns this renderer's own
            // material instances, so other objects that share the material are unaffected.
            if (renderers.IsNullOrEmpty<Renderer>() == false)
            {
                int propertyIdR = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR);
                int propertyIdG = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG);
                for (int i = 0; i < renderers.Length; ++i)
                {
                    for (int materialIndex = 0; materialIndex < renderers[i].materials.Length; materialIndex++)
                    {
                        Material material = renderers[i].materials[materialIndex];
                        if (material.HasProperty(propertyIdR) == false)
                        {
                            continue;
                        }

                        float rate = material.GetFloat(propertyIdR);
                        if (rate <= 0f)
                        {
                            RenderUtility.SetMaterialFloat(material,RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 1.0f, propertyIdR);
                            RenderUtility.SetMaterialFloat(material,RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 0.0f, propertyIdG);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 岩が崩壊するSE
        /// </summary>
        private IEnumerator PlaySe()
        {
            // 飛び散るエフェクトを読み込み
            int isLoaded = 1;
            // isLoaded starts at 1, and the load callback decrements it whether or not loading
            // succeeded. The first impact SE and a pausable 2.5 second wait run while the load
            // completes. The WaitWhile then ends once the callback has fired, and the splash
            // effect and second SE play at this object's position. The pool is cleared after the
            // effect stops playing.
            SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(EFFECT_SPLASHES_ID, 1, (string path, bool result) =>
            {
                isLoaded--;
            }, ResourcesLoadCategory.Dynamic);

            // 岩の当たる最初の音
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(524);
            // 割れる前に溜め
            yield return new WaitForSecondsWithPause(2.5f);
            // 待機
            yield return new WaitWhile(() => (isLoaded > 0));
            // エフェクト再生
            RenderEffectUnit fallEff = SingletonMonoBehaviour<EffectManager>.instance.Play(EFFECT_SPLASHES_ID, null, this.transform.position, this.transform.localEulerAngles);
            // 音再生
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(525);
            // 飛び散るエフェクトが終わるまで待機
            yield return new WaitWhile(() => (fallEff.isPlaying == true));
            // エフェクト破棄
            SingletonMonoBehaviour<EffectManager>.instance.UnloadAndClearPool(EFFECT_SPLASHES_ID, -1, null);
        }

        /// <summary>
        /// 条件を満たているかを確認（キャラクターのパーティイン確認）.
        /// </summary>
        /// <returns></returns>
        public override bool IsConditionsEnable()
        {
            // No record or no character IDs means there is no restriction. Otherwise every
            // delimited character ID must be in the party, and the first one that is not returns
            // false. For example, two listed characters with only the first in the party give
            // false.
            if(m_placementData == null || m_placementData.m_characterId.IsNullOrEmpty() == true)
            {
                return true;
            }

            string[] characterIds = Common.DelimiterToArray(m_placementData.m_characterId);
            for(int i = 0; i < characterIds.Length; ++i)
            {
                if(SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(characterIds[i]).isPartyIn == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ボタンヘルプの種類を取得.
        /// </summary>
        /// <returns></returns>
        public override UiButtonHelpWindow.Type GetButtonHelpType()
        {
            return UiButtonHelpWindow.Type.Check;
        }

        /// <summary>
        /// ボタンヘルプのアクションテキストを取得.
        /// </summary>
        /// <returns>登録テキストがない場合はnullを返します</returns>
        public override string GetActionButtonTextId()
        {
            return "MNU0050";
        }

        /// <summary>
        /// アクセスアイコンの種類を取得.
        /// </summary>
        /// <returns></returns>
        public override UiAccessIconWindow.Type GetAccessIconType()
        {
            return UiAccessIconWindow.Type.Check;
        }
    }
}
