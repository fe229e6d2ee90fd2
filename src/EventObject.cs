using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// EventObject.
    /// </summary>
    public abstract class EventObject : SceneObject
    {
        /// <summary>
        /// 有効状態フラグ
        /// </summary>
        private bool m_isInvalid = false;

        /// <summary>
        /// 有効状態フラグ
        /// </summary>
        public bool isInvalid
        {
            get { return m_isInvalid; }
            set
            {
                // The hook runs before the field changes, so an override can still read the old
                // value through isInvalid.
                OnSetInvalid(value);
                m_isInvalid = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Garveto.EventObject"/> is enter.
        /// </summary>
        /// <value><c>true</c> if is enter; otherwise, <c>false</c>.</value>
        public bool isEnter
        {
            get;
            protected set;
        }

        /// <summary>
        /// シーンに配置される瞬間に一回だけ処理したい時に実行する
        /// アクティブになり、プレーヤーが近づいたらのタイミングで実行される
        /// </summary>
        public virtual void Run()
        {

        }

        /// <summary>
        /// set Invalid event callback.
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        protected virtual void OnSetInvalid(bool value)
        {
            
        }

        /// <summary>
        /// Sets the collider enable.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        public virtual void SetColliderEnable(bool enable)
        {
            if (collider == null)
            {
                return;
            }
            // The collider is used only as a trigger; turning it on also makes it a trigger.
            collider.enabled = enable;
            collider.isTrigger = enable;
            if (enable == false)
            {
                // When the collider is turned off, no exit event will arrive, so the enter state
                // is cleared here.
                isEnter = false;
            }
        }

        /// <summary>
        /// 通知を受け取る関数
        /// </summary>
        /// <param name="notification">Notification.</param>
        public virtual void Notify(Notification notification)
        {
            
        }

        /// <summary>
        /// 識別用のユニークIDを取得する.
        /// </summary>
        /// <returns>The unique identifier.</returns>
        public virtual string GetUniqueId()
        {
            return string.Empty;
        }

        /// <summary>
        /// ボタンヘルプのタイプを取得する
        /// </summary>
        /// <returns>The button help type.</returns>
        public virtual UiButtonHelpWindow.Type GetButtonHelpType()
        {
            return UiButtonHelpWindow.Type.Invalid;
        }

        /// <summary>
        /// ボタンヘルプのテキストを取得する, 最右端のボタンのみ操作できる
        /// </summary>
        /// <returns>The action button text identifier.</returns>
        public virtual string GetActionButtonTextId()
        {
            return string.Empty;
        }

        /// <summary>
        /// アクセスアイコンタイプを取得する.
        /// </summary>
        /// <returns>The access icon type.</returns>
        public virtual UiAccessIconWindow.Type GetAccessIconType()
        {
            return UiAccessIconWindow.Type.Invalid;
        }

        /// <summary>
        /// アクセスアイコンのロケーションを取得する
        /// </summary>
        /// <returns>The location name.</returns>
        public virtual string GetLocationName()
        {
            return string.Empty;
        }

        /// <summary>
        /// ロスト状態テキストIDを取得する.
        /// </summary>
        /// <returns>The lost text identifier.</returns>
        public virtual string GetLostTextId()
        {
            return string.Empty;
        }

        /// <summary>
        /// ロスト状態を解消するフラグ一覧を取得する
        /// </summary>
        /// <returns>The lost flag.</returns>
        public virtual string[] GetLostFlag()
        {
            return null;
        }

        /// <summary>
        /// ロスト状態を解消するフラグを立てる
        /// </summary>
        public virtual void SetLostRelease()
        {
            string[] lostFlag = GetLostFlag();
            // A null or empty flag list means nothing has to be set.
            if (lostFlag.IsNullOrEmpty() == true)
            {
                return;
            }

            for (int i = 0; i < lostFlag.Length; i++)
            {
                // Each listed save flag is set; with no value given, SetGenValue is expected to
                // mark the flag as reached.
                SingletonMonoBehaviour<SaveDataManager>.instance.SetGenValue(lostFlag[i]);
            }
        }

        /// <summary>
        /// ロスト状態が解消されているかどうか
        /// </summary>
        /// <returns><c>true</c>, if lost release was ised, <c>false</c> otherwise.</returns>
        /// <param name="lostFlag">Lost flag.</param>
        public bool IsLostRelease(string[] lostFlag)
        {
            // Having no flags counts as released, so objects without lost flags are never treated
            // as lost.
            if (lostFlag.IsNullOrEmpty() == true)
            {
                return true;
            }

            for (int i = 0; i < lostFlag.Length; i++)
            {
                // Every flag must be above zero; a single unset or zero flag keeps the object
                // lost.
                if (SingletonMonoBehaviour<SaveDataManager>.instance.GetGenValue(lostFlag[i]) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// ロスト状態が解消されているかどうか
        /// </summary>
        /// <returns><c>true</c>, if lost release was ised, <c>false</c> otherwise.</returns>
        public bool IsLostRelease()
        {
            string[] lostFlag = GetLostFlag();
            return IsLostRelease(lostFlag);
        }
    }
}
