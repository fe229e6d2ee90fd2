/*
 * Shows a 3D model for the artifact selected in the linked record window, and removes it when that
 * window closes or nothing is selected. Update watches the selected id; when it changes, Update
 * destroys the current model and starts a one second delay before UpdateModel loads the graphic
 * for the new artifact. UpdateModel starts LoadModelCoroutine at most once at a time, using
 * m_isLoadingModel, and that flag also lets a finished load be thrown away when the selection
 * changed meanwhile. Models live as children of m_transModel and are unloaded by their object
 * name.
 */
using UnityEngine;
using System.Collections;

namespace Garveto
{
	public class UiRecordArtifactModel : UiBaseMonoBehaviour 
	{
        [SerializeField] private RectTransform m_transModel = null;                 // モデル設置オブジェクト
        [SerializeField] private UiRecordWindowArtifact m_uiRecordWindowArtifact = null; // 遺物詳細

        private string m_artifactId;                          // 生成しているモデルの遺物ID
        /// <summary>
        /// Graphic id of the model last loaded; cleared when the selection changes so the same
        /// graphic still loads again.
        /// </summary>
        private string m_modelId;                         // 生成しているモデルのモデルデータID

        private const float LOAD_GRAPHIC_WAIT_TIME = 1.0f;                  // アートワークが表示されるまでのを待ち時間
        private bool m_isLoadingModel = false;                              // モデルの読込が完了したか
        /// <summary>
        /// Remaining delay in seconds before a load may start, clamped at 0.
        /// </summary>
        private float m_loadModelStartTime = 0.0f;                          // 読込開始時間

        /// <summary>
        /// 表示中か
        /// </summary>
        public bool showing
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// Awake
        /// </summary>
        protected void Awake()
        {

        }

        /// <summary>
        /// Update
        /// </summary>
        protected void Update()
        {
            // 遺物一覧が開いていない or 項目が１つもない場合
            if ( !m_uiRecordWindowArtifact.showing || OtherExtension.IsNullOrEmpty( m_uiRecordWindowArtifact.selectingId ) ) {
                m_isLoadingModel = false;
                m_artifactId = string.Empty;
                DestroyModel();
                return;
            }


            // Because each selection change resets this to 1 second, scrolling quickly through
            // items loads nothing until the cursor rests for a full second.
            m_loadModelStartTime = Mathf.Max( m_loadModelStartTime - GameManager.instance.deltaTime, 0.0f );

            // 遺物が変わっている場合
            if (m_artifactId != m_uiRecordWindowArtifact.selectingId)
            {
                m_artifactId = m_uiRecordWindowArtifact.selectingId;
                // Clearing the flag marks a load still in progress as stale, and its coroutine
                // destroys the result.
                m_isLoadingModel = false;
                DestroyModel();
                m_loadModelStartTime = LOAD_GRAPHIC_WAIT_TIME;          // 読み込みだす時間を開く
                m_modelId = string.Empty;
            }            

            UpdateModel();
        }

        /// <summary>
        /// モデルの更新
        /// </summary>
        private void UpdateModel()
        {
            // 読込中の場合及び読み込み開始までの時間が一定以下の場合は、読込を開始しない
            if (m_isLoadingModel || m_loadModelStartTime > 0.0f)
            {
                return;
            }

            var artifactData = MasterDataManager.instance.GetArtifactData( m_artifactId );

            // Different artifacts can share a graphic id; when they do, the model already shown is
            // kept.
            string modelId = artifactData.m_graphicId;

            // 同じモデルの場合は処理しない
            if (m_modelId == modelId)
            {
                return;
            }

            m_modelId = modelId;

            // Set before the coroutine starts, so the next frames do not start a second load.
            m_isLoadingModel = true;

            // 新規でモデルを生成
            StartCoroutine(LoadModelCoroutine(modelId));
        }

        /// <summary>
        /// モデルの読込
        /// </summary>
        private IEnumerator LoadModelCoroutine(string fileName)
        {
            DestroyModel();
                
            yield return UiCommon.CreateArtifactModel(fileName, m_transModel);

            // 表示を変更するフラグが立っていたら条件は関係なく消す
            if (!m_isLoadingModel)
            {
                DestroyModel();
                yield break;
            }

            m_isLoadingModel = false;
        }


        /// <summary>
        /// モデルを破棄
        /// </summary>
        private void DestroyModel()
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount and the child
            // indexes stay the same during this loop.
            for( int i = 0; i < m_transModel.childCount; ++i ){
                Transform transChild = m_transModel.GetChild( i );

                ResourcesManager.instance.UnloadArtifact( transChild.name, ResourcesLoadCategory.Menu );
                Destroy( transChild.gameObject );
            }
        }
    }
}
