namespace Garveto
{
    /// <summary>
    /// レンダリングオブジェクトのコールバック設定
    /// </summary>
    public class RenderObjectCallback
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // プレイヤー生成/削除
            SingletonMonoBehaviour<FieldPartyManager>.instance.SetCallback( OnCreateParty, OnDeleteParty );
            // エネミー生成/削除
            SingletonMonoBehaviour<FieldEnemyManager>.instance.SetCallback( OnCreateEnemy, OnDeleteEnemy );
            // NPC生成/削除
            SingletonMonoBehaviour<FieldNpcManager>.instance.SetCallback( OnCreateNPC, OnDeleteNPC );
            // ギミック生成/削除
            SingletonMonoBehaviour<FieldGimmickManager>.instance.SetCallback( OnCreateGimmick, OnDeleteGimmick );
            // ジェネレータ生成/削除
            SingletonMonoBehaviour<GenerateSystemManager>.instance.SetCallback( OnCreateGenerateSystem, OnDeleteGenerateSystem );
        }

        /// <summary>
        /// デフォルト設定（リセット）
        /// </summary>
        public void SetDefault()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// プレイヤー生成（コールバック）
        /// </summary>
        public void OnCreateParty( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// プレイヤー削除（コールバック）
        /// </summary>
        public void OnDeleteParty( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// エネミー生成（コールバック）
        /// </summary>
        public void OnCreateEnemy( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// エネミー削除（コールバック）
        /// </summary>
        public void OnDeleteEnemy( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// NPC生成（コールバック）
        /// </summary>
        public void OnCreateNPC( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// NPC削除（コールバック）
        /// </summary>
        public void OnDeleteNPC( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// ギミック生成（コールバック）
        /// </summary>
        public void OnCreateGimmick( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// ギミック削除（コールバック）
        /// </summary>
        public void OnDeleteGimmick( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// ジェネレータ生成（コールバック）
        /// </summary>
        public void OnCreateGenerateSystem( UnityEngine.GameObject obj )
        {
        }

        /// <summary>
        /// ジェネレータ削除（コールバック）
        /// </summary>
        public void OnDeleteGenerateSystem( UnityEngine.GameObject obj )
        {
        }
    }
}
