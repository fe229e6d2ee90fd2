/*
 * Represents an item box placed in the field. Initialize copies one item-box placement record into
 * the gimmick, after which SetOn opens the box and SetOff closes it, each with optional animation
 * and SE. A box can be locked by a key present: GetKeyPresentList reports the key presents still
 * required, checking save data for an earlier release, and Initialize uses it to apply the gene
 * shader only to locked boxes. Run hands the box to EventManager, and OnFinish records the box as
 * opened in save data under its placement ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// FieldGimmickクラス（アイテムBOX）.
    /// </summary>
    public class FieldGimmickItemBox : FieldGimmick
    {
        /// <summary>
        /// プレゼントID.
        /// </summary>
        [SerializeField]
        protected string m_presentId;
        /// <summary>
        /// 鍵プレゼントID.
        /// </summary>
        [SerializeField]
        protected string m_keyPresentId;
        /// <summary>
        /// 鍵フラグ番号.
        /// </summary>
        [SerializeField]
        protected string m_keyFlag;

        /// <summary>
        /// プレゼントID.
        /// </summary>
        public string presentId
        {
            get
            {
                return m_presentId;
            }
        }

        /// <summary>
        /// 	鍵プレゼントID.
        /// </summary>
        public string keyPresentId
        {
            get
            {
                return m_keyPresentId;
            }
        }

        /// <summary>
        /// 鍵フラグ番号.
        /// </summary>
        public string keyFlag
        {
            get
            {
                return m_keyFlag;
            }
        }

        /// <summary>
        /// 鍵プレゼントリスト.
        /// </summary>
        /// <returns></returns>
        public List<MstPresentData.Param> GetKeyPresentList()
        {
            // 鍵未設定.
            if (m_keyPresentId.IsNullOrEmpty() == true)
            {
                // With no key present ID configured the box is not locked, so callers get null
                // rather than an empty list.
                return null;
            }
            // 鍵解除済み.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.IsItemBoxReleaseKey(m_placementId) == true)
            {
                // A key already released for this placement also yields null, so a non-null result
                // can only mean the box is still locked.
                return null;
            }
            // Otherwise the key's present data list is looked up in master data on every call;
            // nothing is cached here.
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(m_keyPresentId);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize(MstItemBoxPlacementData.Param placementData)
        {
            // A null record returns before the base Initialize runs, leaving the serialized values
            // untouched. The base Initialize(gimmickId) is called first and the placement fields
            // are assigned after it, so the record's values are the ones that remain.
            if (placementData == null)
            {
                return;
            }

            // ギミック情報取得.
            Initialize(placementData.m_gimmickId);

            // 配置ID.
            m_placementId = placementData.m_id;
            // プレゼントID.
            m_presentId = placementData.m_presentId;
            // 鍵プレゼントID.
            m_keyPresentId = placementData.m_keyPresentId;
            // 鍵フラグ.
            m_keyFlag = placementData.m_keyFlag;
            // 取得済み時の文章.
            m_lostTextId = placementData.m_lostTextId;
            // 取得済みフラグ.
            m_lostFlag = Common.DelimiterToArray(placementData.m_lostFlag);

            // 鍵がかかっている時.
            if (GetKeyPresentList() != null)
            {
                // ジーンシェーダー.
                EnableGeneShader(1.0f);
            }
        }
        /// <summary>
        /// 実行.
        /// </summary>
        public override void Run()
        {
            SingletonMonoBehaviour<EventManager>.instance.Run(this);
        }
        /// <summary>
        /// オンにする.
        /// </summary>
        public override void SetOn(bool animation = true)
        {
            // 無効化.
            isInvalid = true;

            // 開放状態に.
            PlayGimmickAnimation("gm_itbx_common_open", animation, !animation ? 1.0f : 0.0f);

            // isInvalid is set before the animation starts. The open SE plays only for animated
            // calls, so a silent state restore passes false.
            if (animation == true)
            {
                // SE再生.
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(543);
            }
        }

        /// <summary>
        /// オフにする.
        /// </summary>
        public override void SetOff(bool animation = true)
        {
            // 有効化.
            isInvalid = false;

            // 閉じた状態に.
            PlayGimmickAnimation("gm_itbx_common_close", animation, !animation ? 1.0f : 0.0f);

            // Closing mirrors SetOn: the box becomes valid again and plays its close SE only when
            // animated.
            if (animation == true)
            {
                // SE再生.
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(544);
            }
        }

        /// <summary>
        /// ギミック終了.
        /// </summary>
        public override void OnFinish()
        {
            // 取得済みに設定
            SingletonMonoBehaviour<SaveDataManager>.instance.SetItemBoxOpen(placementId, true);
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
