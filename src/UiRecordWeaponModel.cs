/*
 * Shows a rotatable weapon model for the item selected in the linked record item window. Each
 * frame, Update clears the model when the window is hidden or nothing is selected, and turns the
 * model with right-stick horizontal input. On a new selection it destroys the old model and starts
 * a one-second countdown. When the countdown ends, UpdateModel reads the item's weapon master data
 * and starts LoadModelCoroutine, which places and scales the model once it has loaded.
 * m_isLoadingModel and m_loadModelCount keep stale loads from being shown.
 */
using System.Collections;
using UnityEngine;

namespace Garveto
{
    public class UiRecordWeaponModel : UiBaseMonoBehaviour
    {
        private const float LOAD_GRAPHIC_WAIT_TIME = 1f;

        public bool showing
        {
            get
            {
                return base.gameObject.activeSelf;
            }
        }

        [SerializeField]
        private RectTransform m_transModelRotationController;

        [SerializeField]
        private RectTransform m_transModelRotPos;

        [SerializeField]
        private RectTransform m_transModelParent;

        [SerializeField]
        private UiRecordWindowItem m_uiRecordWindowItem;

        private string m_itemId;

        private string m_modelId;

        private bool m_isLoadingModel;

        private int m_loadModelCount;

        private float m_loadModelStartTime;

        private float m_initRotationY;

        protected void Awake()
        {
            m_initRotationY = m_transModelRotationController.localEulerAngles.y;
        }

        protected void Update()
        {
            if(!m_uiRecordWindowItem.showing || m_uiRecordWindowItem.selectingId.IsNullOrEmpty())
            {
                m_isLoadingModel = false;
                m_itemId = string.Empty;
                DestroyModel();
                return;
            }
            // Counts the delay down by the game manager's delta time, clamped at zero.
            m_loadModelStartTime = Mathf.Max(m_loadModelStartTime - SingletonMonoBehaviour<GameManager>.instance.deltaTime, 0f);
            if(0f < SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal)
            {
                // The stick value is negated, so pushing right turns the model toward lower Y
                // angles.
                m_transModelRotationController.AddEulerAnglesY(-SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal);
            }
            else
            {
                if(0f > SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal)
                    m_transModelRotationController.AddEulerAnglesY(-SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal);
            }
                
            // A changed selection resets all load state. Setting the timer to 1 delays loading by
            // one second, so scrolling quickly past items does not load each one.
            if(m_itemId != m_uiRecordWindowItem.selectingId)
            {
                m_itemId = m_uiRecordWindowItem.selectingId;
                m_isLoadingModel = false;
                DestroyModel();
                m_loadModelStartTime = 1f;
                m_modelId = string.Empty;
            }
            UpdateModel();
        }

        private void UpdateModel()
        {
            // Waits while a load is pending or the delay is still running.
            if(m_isLoadingModel || 0f < m_loadModelStartTime)
            {
                return;
            }
            Item item = new Item();
            item.Initialize(m_itemId);
            ItemCategory category = item.category;
            if(category != ItemCategory.Weapon)
            {
                DestroyModel();
                return;
            }
            ItemWeaponParameter parameter = item.GetParameter<ItemWeaponParameter>();
            string graphicId = parameter.masterData.m_graphicId;
            // The comparison with m_modelId stops a reload on every frame after the load ends. A
            // new selection empties m_modelId, so the new item always loads.
            if(m_modelId != graphicId)
            {
                m_modelId = graphicId;
                Vector3 position = new Vector3(parameter.masterData.m_recordPositionX, parameter.masterData.m_recordPositionY);
                Vector3 angle = new Vector3(parameter.masterData.m_recordAngleX, parameter.masterData.m_recordAngleY, parameter.masterData.m_recordAngleZ);
                float scale = parameter.masterData.m_recordScale;
                // Scale is stored as a percentage, and zero or less means 100. For example, 150
                // becomes 1.5 and 0 becomes 1.
                if(scale <= 0f)
                {
                    scale = 100f;
                }
                scale *= 0.01f;
                m_isLoadingModel = true;
                
                SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(LoadModelCoroutine(graphicId, position, angle, scale));
            }
        }

        private IEnumerator LoadModelCoroutine(string fileName, Vector3 position, Vector3 angle, float scale)
        {
            // Each load takes a new number, so any later load marks this one as stale.
            int loadId = ++m_loadModelCount;
            DestroyModel();
            yield return UiCommon.CreateWeaponModel(fileName, m_transModelParent);
            
            // Update clears m_isLoadingModel if the selection changed during the load. A model
            // that arrives late is then thrown away instead of shown; once a newer load has
            // started, only this load's own model, the last child added, is removed.
            if(loadId != m_loadModelCount)
            {
                Transform model = m_transModelParent.childCount > 0 ? m_transModelParent.GetChild(m_transModelParent.childCount - 1) : null;
                if(model != null && model.name == fileName)
                {
                    SingletonMonoBehaviour<ResourcesManager>.instance.UnloadWeapon(fileName, ResourcesLoadCategory.Menu);
                    UnityEngine.Object.Destroy(model.gameObject);
                }
                yield break;
            }
            if(!m_isLoadingModel)
            {
                DestroyModel();
                yield break;
            }
            // Clearing the flag marks the load as finished, so UpdateModel can compare graphic ids
            // again.
            m_transModelRotPos.SetAnchoredPosition(position.x, position.y);
            m_transModelRotPos.SetLocalEulerAngles(angle.x, angle.y, angle.z);
            m_transModelParent.SetLocalScale(scale, scale, scale);
            m_isLoadingModel = false;
        }

        private void DestroyModel()
        {
            // Looping by index works because Object.Destroy is deferred to the end of the frame,
            // so childCount does not shrink inside the loop. Each child's name is the file name it
            // was loaded from and is passed to UnloadWeapon.
            for (int i = 0; i < m_transModelParent.childCount; i++)
            {
                Transform child = m_transModelParent.GetChild(i);
                SingletonMonoBehaviour<ResourcesManager>.instance.UnloadWeapon(child.name, ResourcesLoadCategory.Menu);
                UnityEngine.Object.Destroy(child.gameObject);
            }
            // Resets the rotation to the value captured in Awake, so each new model starts facing
            // the same way.
            m_transModelRotationController.SetLocalEulerAnglesY(m_initRotationY);
        }
    }
}
