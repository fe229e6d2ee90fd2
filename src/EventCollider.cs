/*
 * Base trigger component for event areas on the field. Unity's trigger callbacks first check that
 * the touching collider belongs to the object the player currently controls, which depends on the
 * game state. They then check that the gimmick manager has not switched this collider off by name,
 * and Enter and Stay also check IsInvalid. Only then do they call the empty OnEnter, OnStay and
 * OnExit hooks that subclasses fill in. isEnter records whether the controlled object is inside.
 * Notify and the UI getters give default behaviour for subclasses to override.
 */
namespace Garveto
{
    /// <summary>
    /// Event collider.
    /// </summary>
    public class EventCollider : VisualizationObject
    {
        /// <summary>
        /// Stays unset in this class; subclass Initialize methods store it, and
        /// EventColliderAccessScript uses it to look up placement conditions.
        /// </summary>
        protected string m_placementId;

        /// <summary>
        /// Colliders start out invalid, while the map loads. The FadeIn or an EventEnd notification
        /// clears this, unless a subclass overrides IsInvalid.
        /// </summary>
        protected bool m_isInvalid = true;

        /// <summary>
        /// Becomes true only after all three checks pass in OnTriggerEnter. It is cleared on exit
        /// by the controlled object and whenever SetColliderEnable(false) runs.
        /// </summary>
        public bool isEnter { get; private set; }

        protected virtual bool IsInvalid()
        {
            return m_isInvalid;
        }

        /// <summary>
        /// Ties isTrigger to enabled. Subclasses call this with false and then true on some
        /// notifications, so that pair always clears isEnter before the collider is switched back
        /// on.
        /// </summary>
        public void SetColliderEnable(bool enable)
        {
            // With no collider attached this does nothing at all, and isEnter keeps its value.
            if (collider == null)
            {
                return;
            }

            collider.enabled = enable;
            collider.isTrigger = enable;

            if (!enable)
            {
                isEnter = false;
            }
        }

        //ギミック区別用
        protected virtual bool IsColliderEnable(UnityEngine.Collider other)
        {
            // The lookup is keyed by the GameObject's name, so renaming the object changes which
            // entry applies.
            if (SingletonMonoBehaviour<FieldGimmickManager>.instance.IsDisableEventCollider(gameObject.name))
            {
                return false;
            }

            return true;
        }

        /// 接触したキャラが操作キャラかどうか.
        protected virtual bool IsControlCharacter(UnityEngine.Collider other)
        {
            if (other == null || other.gameObject == null)
            {
                return false;
            }

            bool isControlCharacter = false;

            // What counts as "controlled" depends on the state. In STATE_SHIP any FieldGimmickShip
            // counts. In STATE_AIRSHIP only an airship whose isInvalid is false counts. In the two
            // field states it must be a FieldCharacter with isControlCharacter set. Any other
            // state returns false.
            switch (SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState())
            {
                case MainSceneState.STATE_SHIP:

                    FieldGimmick ship = other.GetComponent<FieldGimmickShip>();
                    if (ship != null)
                    {
                        isControlCharacter = true;
                    }

                    break;
                case MainSceneState.STATE_AIRSHIP:

                    FieldGimmickAirship airShip = other.GetComponent<FieldGimmickAirship>();
                    if (airShip != null && !airShip.isInvalid)
                    {
                        isControlCharacter = true;
                    }

                    break;
                case MainSceneState.STATE_FIELD:
                case MainSceneState.STATE_FIELD_PAUSE:

                    FieldCharacter character = other.gameObject.GetComponent<FieldCharacter>();
                    if (character != null)
                    {
                        if (character.isControlCharacter)
                        {
                            isControlCharacter = true;
                        }
                    }

                    break;
            }

            return isControlCharacter;
        }

        /// <summary>
        /// The checks run in this order, and any failure returns without setting isEnter or calling
        /// OnEnter.
        /// </summary>
        protected virtual void OnTriggerEnter(UnityEngine.Collider other)
        {
            if (!IsControlCharacter(other))
            {
                return;
            }

            if (!IsColliderEnable(other))
            {
                return;
            }

            if (IsInvalid())
            {
                return;
            }

            isEnter = true;
            OnEnter();
        }

        protected virtual void OnTriggerExit(UnityEngine.Collider other)
        {
            if (!IsControlCharacter(other))
            {
                return;
            }

            // isEnter is cleared before the gimmick check, so a collider switched off by the
            // gimmick manager still drops isEnter but skips OnExit. IsInvalid is not consulted on
            // exit.
            isEnter = false;

            if (!IsColliderEnable(other))
            {
                return;
            }

            OnExit();
        }

        protected virtual void OnTriggerStay(UnityEngine.Collider other)
        {
            if (!IsControlCharacter(other))
            {
                return;
            }

            if (!IsColliderEnable(other))
            {
                return;
            }

            if (IsInvalid())
            {
                return;
            }

            OnStay();
        }

        /// <summary>
        /// Empty hooks; each is reached only after the filters in the matching trigger callback
        /// pass.
        /// </summary>
        protected virtual void OnEnter()
        {

        }

        protected virtual void OnExit()
        {

        }

        protected virtual void OnStay()
        {

        }

        /// <summary>
        /// Does nothing here; subclasses override it with the action for the collider.
        /// </summary>
        public virtual void Run()
        {

        }

        /// <summary>
        /// The UI getters return Invalid or an empty string, so a plain collider shows no button
        /// help, text or icons.
        /// </summary>
        public virtual UiButtonHelpWindow.Type GetButtonHelpType()
        {
            return UiButtonHelpWindow.Type.Invalid;
        }

        public virtual string GetActionButtonTextId()
        {
            return string.Empty;
        }

        public virtual UiAccessIconWindow.Type GetAccessIconType()
        {
            return UiAccessIconWindow.Type.Invalid;
        }

        public virtual UiDropIconWindow.Type GetDropIconType()
        {
            return UiDropIconWindow.Type.Invalid;
        }

        public virtual string GetLocationName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Only FadeIn and EventEnd change state here. The flag is never set back to true in this
        /// class, so once cleared it stays cleared.
        /// </summary>
        public virtual void Notify(Notification notification)
        {
            switch (notification)
            {
                case Notification.FadeIn:
                case Notification.EventEnd:

                    m_isInvalid = false;
                    break;
            }
        }
    }
}
