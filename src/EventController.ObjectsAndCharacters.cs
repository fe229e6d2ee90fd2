/*
 * Gives event scripts read access to the running game flow or sub-event parameters, and commands
 * that find scene objects and characters by ID and index, then query or change them. Each flow
 * getter checks the main game flow before the sub-event flow, so the game flow's values win when
 * both are running. Yes/no answers come back as 1 or 0, and positions, angles and ID sets come
 * back as object-keyed dictionaries. Characters that are faded, moved, spun or made to look at
 * something are added to m_characterList. Characters spawned here are also added to
 * m_appearanceCharacterList, and end-of-spin coroutines are kept in m_spinCharacterDic, one per
 * character.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
namespace Garveto {
public partial class EventController :PauseMonoBehaviour{
    ////ゲームフロー キー食材ID取得
    public string GetGameFlowFoodItemId(){
        string foodItemId = null;
        //ゲームフロー実行中
        if( SingletonMonoBehaviour<EventManager>.instance.IsGameFlowEventRunning() ){
            foodItemId = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam.m_keyfoodItemId;
        //ゲームフローイベント実行中
        }else if( SingletonMonoBehaviour<EventManager>.instance.IsSubEventFlowEventRunning() ){
            foodItemId = SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam.m_keyfoodItemId;
        }
        //IDがない場合はnullを返す
        if( foodItemId.IsNullOrEmpty() ){
            return null;
        }
        return foodItemId;
    }
    ////ゲームフロー 忘れ物ID取得
    public string GetGameFlowLostObjectId(){
        string lostObjectId = null;
        //ゲームフロー実行中
        if( SingletonMonoBehaviour<EventManager>.instance.IsGameFlowEventRunning() ){
            lostObjectId = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam.m_lostObject;
        //ゲームフローイベント実行中
        }else if( SingletonMonoBehaviour<EventManager>.instance.IsSubEventFlowEventRunning() ){
            lostObjectId = SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam.m_lostObject;
        }
        //IDがない場合はnullを返す
        if( lostObjectId.IsNullOrEmpty() ){
            return null;
        }
        return lostObjectId;
    }
    ////ゲームフロー キーアイテムID取得
    public string GetGameFlowKeyLostPresentId(){
        string keyLostPresentId = null;
        //ゲームフロー実行中
        if( SingletonMonoBehaviour<EventManager>.instance.IsGameFlowEventRunning() ){
            keyLostPresentId = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam.m_keyLostPresentId;
        //ゲームフローイベント実行中
        }else if( SingletonMonoBehaviour<EventManager>.instance.IsSubEventFlowEventRunning() ){
            keyLostPresentId = SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam.m_keyLostPresentId;
        }
        //IDがない場合はnullを返す
        if( keyLostPresentId.IsNullOrEmpty() ){
            return null;
        }
        return keyLostPresentId;
    }
    ////ゲームフロー発生アイテムID取得
    public Dictionary<object,object> GetGameFlowAddPresentId() {
        Dictionary<object,object> presentIdDic = null;
        //Listだとスクリプトが動かないのでDictionaryで渡す
        List<string> presentIdList = new List<string>();
        //ゲームフロー実行中
        if( SingletonMonoBehaviour<EventManager>.instance.IsGameFlowEventRunning() ){
            string sid_tmp = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam.m_addPresentId;
            if(!sid_tmp.IsNullOrEmpty()){
                presentIdList.SafeAdd( sid_tmp );
            }
        //ゲームフローイベント実行中
        }else if( SingletonMonoBehaviour<EventManager>.instance.IsSubEventFlowEventRunning() ){
            string sid_tmp = SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam.m_addPresentId;
            if(!sid_tmp.IsNullOrEmpty()){
                presentIdList.SafeAdd( sid_tmp );
            }
        }
        //ID指定がなければ、抽出済みのリストからIDを取り込んでおく
        if (presentIdList.IsNullOrEmpty() ){
            presentIdList.SafeAddRange( SingletonMonoBehaviour<EventManager>.instance.extractionPresentIdList );
        }
        //IDがない場合はnullを返す
        if (!presentIdList.IsNullOrEmpty() ){
            string headKeyName = "PresentId";
            presentIdDic = new Dictionary<object,object>();
            for (int i=0; i<presentIdList.Count; i++) {
                // An empty entry is skipped but the index still moves on, so keys can have gaps:
                // entries "a", "", "b" give PresentId0 and PresentId2.
                if( presentIdList[i].IsNullOrEmpty() ){ continue; }
                presentIdDic.Add( headKeyName+i, presentIdList[i] );
            }
        }
        return presentIdDic;
    }
    /// サブイベントのクリアフラグ取得
    public int IsSubEventClear(){
        int result = SingletonMonoBehaviour<EventManager>.instance.IsFinishedSubEventClear() ? 1 : 0;
        return result;       
    }
    /// リクエストされているかどうか
    public int IsRequestFood(){    
        if( SingletonMonoBehaviour<EventManager>.instance.shopNpcObject==null 
            || SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam==null ){
            return 0;
        }
        bool result = SingletonMonoBehaviour<EventManager>.instance.IsEventRun( SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam, false );
        return result ? 1 : 0;
    }
    /// リクエストされるかどうか
    public int IsNextRequestFood(){    
        if( SingletonMonoBehaviour<EventManager>.instance.shopNpcObject==null 
            || SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam==null ){
            return 0;
        }
        bool result = SingletonMonoBehaviour<EventManager>.instance.IsNextRequestFood( 
                            SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam);
        return result ? 1 : 0;
    }
    ///グローバルシーン駆動の実行速度の取得
    public float GetGlobalFieldDataRunSpeed(){
        float result = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldRunSpeed;
        return result;
    }
    ///参照する計数データを取得する
    public int GetGameFlowReferenceCounter(){
        int count = -1;
        if( SingletonMonoBehaviour<EventManager>.instance.IsGameFlowEventRunning() ){
            string counterKey = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam.m_referenceCounter;
            count = !counterKey.IsNullOrEmpty() ? SingletonMonoBehaviour<SaveDataManager>.instance.GetCount(counterKey) : 0;
        }
        else if( SingletonMonoBehaviour<EventManager>.instance.IsSubEventFlowEventRunning() ){
            string counterKey = SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam.m_referenceCounter;
            count = !counterKey.IsNullOrEmpty() ? SingletonMonoBehaviour<SaveDataManager>.instance.GetCount(counterKey) : 0;
        }
        return count;
    }
    /// <summary>
    /// Looks for a scene object first and falls back to an effect with the same ID only when none
    /// is found. The effect lookup does not use index. Returns the world position through
    /// GetPositionDic, or null.
    /// </summary>
    public Dictionary<object,object> GetObjectPosition( string id,int index=0 )
    {
        SceneObject so = FindObject( id, index );
        RenderEffectUnit res = so==null ? FindEffect(id) : null;
        if( so==null && res==null ){ return null; }
        Vector3 targetPos = so!=null ? so.transform.position : res.transform.position;
        return GetPositionDic(targetPos);
    }
    /// <summary>
    /// Returns the object's world Euler angles through GetAngleDic, or null when the object is not
    /// found.
    /// </summary>
    public Dictionary<object,object> GetObjectAngle( string id, int index=0 )
    {
        SceneObject so = FindObject( id, index );
        if( so==null ){ return null; }
        Vector3 targetAngle = so.transform.eulerAngles;
        return GetAngleDic( targetAngle );
    }
    /// <summary>
    /// Gives the Euler angles a viewer at (x,y,z) needs in order to face the object. The direction
    /// from the point to the object is normalized and turned into a rotation with LookRotation. For
    /// example, an object at (0,0,10) seen from the origin gives direction (0,0,1) and angles
    /// (0,0,0).
    /// </summary>
    public Dictionary<object,object> GetAngleToObjectDirection( float x, float y, float z, string id, int index=0 ){
        SceneObject so = FindObject( id, index );
        if( so==null ){ return null; }
        Vector3 axis = ( so.transform.position - new Vector3(x,y,z) ).normalized;
        Vector3 resultAngle = Quaternion.LookRotation(axis).eulerAngles;
        return GetAngleDic(resultAngle);
    }
    /// <summary>
    /// Any active value above 0 enables and 0 or less disables. With nodeName, only the named
    /// descendant is toggled, but the owning SceneObject is still returned. When the object or
    /// child is not found, the result is null and nothing changes.
    /// </summary>
    public SceneObject SetObjectActive( string id, int active, int index=0, string nodeName=null ){
        SceneObject so = FindObject( id, index );
        if( so==null ){ return null; }
        //アクティブ状態を変えるオブジェクトを取得
        GameObject go = null;
        if( nodeName.IsNullOrEmpty() ){
            go = so.gameObject;
        }else {
            go = so.gameObject.FindInChildren(nodeName);
            if( go == null ){ return null; }
        }
        bool enable = ( active <= 0 ) ? false : true;
        go.SetActive( enable );
        return so;
    }
    /// <summary>
    /// Acts on every gimmick registered under the ID, not on one index. With nodeName, each
    /// gimmick's own child is toggled, and gimmicks without that child are skipped without error.
    /// </summary>
    public void SetGimmickActive( string id, int active, string nodeName=null ){
        List<FieldGimmick> list = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList(id);
        if( list.IsNullOrEmpty() ){ return; }
        bool enable = ( active <= 0 ) ? false : true;
        for( int i=0; i<list.Count; i++){
            if( nodeName.IsNullOrEmpty() ){
                list[i].gameObject.SetActive(enable);
            }else {
                Transform child = list[i].transform.FindInChildren(nodeName);
                if( child != null ){
                    child.gameObject.SetActive(enable);
                }
            }
        }
    }
    /// <summary>
    /// Reads activeSelf, the object's own flag, so an object switched on under an inactive parent
    /// still gives 1. A missing object or child gives 0.
    /// </summary>
    public int IsObjectActive( string id, int index=0, string nodeName=null ){
        SceneObject so = FindObject( id, index );
        if( so==null ){ return 0; }
        //アクティブ状態を確認
        GameObject go = null;
        if( !nodeName.IsNullOrEmpty() ){
            Transform t = so.transform.FindInChildren(nodeName);
            go = (t!=null) ? t.gameObject : null;
        }else {
            go = so.gameObject;
        }
        if( go==null ){ return 0; }
        return go.gameObject.activeSelf ? 1 : 0;
    }
    /// <summary>
    /// Changes the SceneObject's isVisible flag rather than the GameObject's active state. A
    /// visible value above 0 shows the object.
    /// </summary>
    public SceneObject SetObjectVisible( string id, int visible, int index=0 ){
        SceneObject so = FindObject( id, index );
        if( so==null ){ return null; }
        //表示状態を変更
        bool enable = ( visible <= 0 ) ? false : true;
        so.isVisible = enable;
        return so;
    }
    /// <summary>
    /// Characters fade through their color controller. Anything else fades the first
    /// RenderEffectUnit found in its hierarchy. When the object is neither, the result is null and
    /// nothing fades.
    /// </summary>
    public SceneObject FadeObject( string id, float fromAlpha, float toAlpha, float fadeTime, int index=0 ){
        EventObject eo = FindObject( id, index );
        if( eo==null ){ return null; }
        FieldCharacter fc = eo as FieldCharacter;
        //キャラクター
        if( fc != null ){
            // The signal effect is switched only when the target alpha is exactly 1 (enabled) or
            // exactly 0 (disabled). A partial target such as 0.5 leaves it as it is.
            System.Action callback = ()=>{
                //シグナルエフェクト切り替え
                if( toAlpha.SafeEquals(1f) ){
                    fc.isDisableSignalEffect = false;
                //シグナルエフェクト切り替え
                }else if( toAlpha.SafeEquals(0f) ){
                    fc.isDisableSignalEffect = true;
                }
             };
            //同じアルファの時も念のためコールバック
            if( fc.colorController.alpha.SafeEquals(toAlpha) ){
                callback.Call();
                return eo;
            }
            fc.colorController.SetFade( fromAlpha, toAlpha, fadeTime, callback );
            // The character is added to m_characterList here, as in the other methods of this
            // class that animate characters.
            m_characterList.SafeAdd( fc );
            return eo;
        }
        //エフェクトやアニメーションオンのみ
        RenderEffectUnit res = eo.transform.GetComponentInChildren<RenderEffectUnit>();
        if( res!=null ){
            res.SetInterporateAlpha( fromAlpha, toAlpha, fadeTime );
            return eo;
        }
        return null;
    }
    /// <summary>
    /// Returns 1 only when the alpha equals 0 by SafeEquals. A character without a color controller
    /// falls through to the effect check. The effect path needs an EffectColorController on the
    /// same GameObject as the RenderEffectUnit, and gives 0 without one.
    /// </summary>
    public int IsAlphaZero(string id,int index=0){
        EventObject eo = FindObject( id, index );
        if( eo==null ){ return 0; }
        FieldCharacter fc = eo as FieldCharacter;
        //キャラクター
        if( fc != null && fc.colorController!=null ){
            return fc.colorController.alpha.SafeEquals(0f) ? 1 : 0;
        }
        //エフェクトやアニメーションオンのみ
        RenderEffectUnit res = eo.transform.GetComponentInChildren<RenderEffectUnit>();
        if( res!=null ){
            EffectColorController ecc = res.gameObject.GetComponent<EffectColorController>();
            if( ecc == null ){ return 0; }
            return ecc.alpha.SafeEquals(0f) ? 1 : 0;
        }
        return 0;
    }
    //カプセルコライダの半径取得
    public float GetObjectColliderRadius( string id, int index=0 ){
        SceneObject so = FindObject( id, index );
        if( so==null ){ return 0f; }
        CapsuleCollider cap = so.GetComponent<CapsuleCollider>();
        if( cap!=null ){ return cap.radius; }
        SphereCollider sph = so.GetComponent<SphereCollider>();
        if( sph!=null ){ return sph.radius; }
        return 0f;
    }
    //カプセルコライダの高さ取得
    public float GetObjectColliderHeight( string id, int index=0 ){
        SceneObject so = FindObject( id, index );
        if( so==null ){ return 0f; }
        CapsuleCollider cap = so.GetComponent<CapsuleCollider>();
        if( cap!=null ){ return cap.height; }
        SphereCollider sph = so.GetComponent<SphereCollider>();
        if( sph!=null ){ return sph.radius; }
        return 0f;
    }
    //コンタクト対象オブジェクト
    public string GetContactObjectId(){
        if( SingletonMonoBehaviour<EventManager>.instance.contactCollider!=null ){
            return SingletonMonoBehaviour<EventManager>.instance.contactCollider.name;
        }else if( SingletonMonoBehaviour<EventManager>.instance.contactObject!=null ){
            return SingletonMonoBehaviour<EventManager>.instance.contactObject.GetUniqueId();
        }
        return null;
    }
    /// <summary>
    /// Passing sceneObj skips the ID lookup. The layer is looked up by name with
    /// LayerMask.NameToLayer, which gives -1 for a name that is not defined.
    /// </summary>
    public void SetLayer( string id, string layerName, int index=0, string nodeName=null, int childAll=0, SceneObject sceneObj=null )
    {
        sceneObj = (sceneObj!=null) ? sceneObj : FindObject( id, index );
        if( sceneObj==null ){ return; }
        //レイヤを変えるオブジェクトを取得
        GameObject go = null;
        if( nodeName.IsNullOrEmpty() ){
            go = sceneObj.gameObject;
        }else {
            Transform t = sceneObj.transform.FindInChildren(nodeName);
            if( t==null ){ return; }
            go = t.gameObject;
        }
        //レイヤ反映
        int layerMask = LayerMask.NameToLayer(layerName);
        go.gameObject.layer = LayerMask.NameToLayer(layerName);
        //子供に伝播
        if( childAll > 0 ){
            this.SetLayerChildAll( go, layerMask );
        }
    }
    /// <summary>
    /// Walks every descendant depth-first and gives each one the same layer index. The parent
    /// itself is not changed here, which is why SetLayer sets it first.
    /// </summary>
    private void SetLayerChildAll( GameObject parent, int layerMask )
    {
        for( int i = 0; i<parent.transform.childCount; i++){
            GameObject child = parent.transform.GetChild(i).gameObject;
            child.layer = layerMask;
            SetLayerChildAll( child, layerMask );
        }
    }
    //座標セット
    public void SetCharacterPosition( string id, float x, float y, float z, int index=0 ){
        FieldCharacter fc = FindCharacter( id, index );
        if( fc==null ){ return; }
        fc.transform.position = new Vector3(x,y,z);
    }
    //XYZ座標への移動
    public void MoveCharacterToXYZ( string id, float speed, float x, float y, float z,
                                    string motion=null, string motionEnd=null,
                                    int autoSpin=1, int index=0, int ease=0,
                                    float? midPosX=null, float? midPosY=null, float? midPosZ=null,
                                    FieldCharacter character=null )
    {
        FieldCharacter fc = (character!=null) ? character : FindCharacter( id, index );
        if( fc==null ){ return; }
        if( motion.IsNullOrEmpty() ){ motion=fc.walkStateName; }
        if( motionEnd.IsNullOrEmpty() ){ motionEnd=fc.idleStateName; }
        //到着時のアニメーション終了モーション
        System.Action moveEnd = ( ) =>{
            PlayAnimation( null, motionEnd, 0.1f, null, 0, null, 0, null, fc );
        };
        Vector3 goPos = new Vector3(x,y,z);
        Vector3? switchPos=null;
        //切り替えポジションがどれか指定されていたら設定
        if( midPosX!=null || midPosY!=null || midPosZ!=null ){
            if( midPosY==null ){ midPosY=goPos.y; }
            switchPos = new Vector3( midPosX!=null ? midPosX.Value : 0f,
                                     midPosY!=null ? midPosY.Value : goPos.y,
                                     midPosZ!=null ? midPosZ.Value : 0f );
        }
        //NavMesh上での目的地の指定、回転補間後、アニメーションモーション
        fc.transMoveCtrl.MoveToPos( speed, goPos, switchPos, switchPos,  autoSpin > 0,  false,  moveEnd, moveEnd, (Ease)ease );
        //移動開始したら、歩行モーションへ
        if( fc.transMoveCtrl.moving ){
            PlayAnimation( null, motion, 0.1f, null, 0, null, 0, null, fc );
        }
        //移動中に削除しないようリストに格納
        m_characterList.SafeAdd( fc );
    }
    /// <summary>
    /// Keeps the character's current height as the destination Y and passes no mid Y. Any switch
    /// point therefore also sits at that height. The character is looked up again inside
    /// MoveCharacterToXYZ.
    /// </summary>
    public void MoveCharacterToXZ( string id, float speed, float x, float z,
                                   string motion=null, string motionEnd=null,
                                   int autoSpin=1, int index=0, int ease=0,
                                   float? midPosX=null, float? midPosZ=null )
    {
        FieldCharacter fc = FindCharacter( id, index );
        if( fc==null ){ return; }
        float height = fc.transform.position.y;
        this.MoveCharacterToXYZ(  id,  speed,  x,  height,  z,  motion, motionEnd, 
                           autoSpin, index, ease, midPosX, null, midPosZ, null );
    }
    //XYZ座標へ回転
    public FieldCharacter SpinCharacterToXYZ( string id, float speed, float x, float y, float z, int index=0,
                                            int ease=0, string motion=null, string endMotion=null,
                                            FieldCharacter character=null  ){
        FieldCharacter fc = (character!=null) ? character : FindCharacter( id, index );
        if( fc==null ){ return null; }
        SpinCharacterToXYZ( fc, speed, x, y, z, ease, motion, endMotion );
        m_characterList.SafeAdd( fc );
        return fc;
    }
    /// <summary>
    /// The signal effect is disabled for the whole spin and turned back on by the end callback,
    /// either at once or after SpinEnd finishes.
    /// </summary>
    private void SpinCharacterToXYZ( FieldCharacter character, float speed, float x, float y, float z,
                                            int ease=0, string motion=null, string endMotion=null ){
        string stepMotion = !motion.IsNullOrEmpty() ? motion : character.walkStateName;
        string eMotion = !endMotion.IsNullOrEmpty() ? endMotion : character.idleStateName;
        //到着時のアニメーション終了モーション
        System.Action spinEnd = ( ) =>{
            if( m_spinCharacterDic==null ){             
                PlayAnimation( null, endMotion, 0.1f, null, 0, null, 0, null, character );
                character.isDisableSignalEffect = false;
            }else {
                IEnumerator spin = SpinEnd(character, eMotion);
                if( m_spinCharacterDic.ContainsKey(character) ){
                    StopCoroutine(m_spinCharacterDic[character]);
                    m_spinCharacterDic[character] = spin;
                }else {
                    m_spinCharacterDic.Add(character,spin);
                }
                StartCoroutine(spin);
            }
        };
        character.isDisableSignalEffect = true;
        //目的地の指定、回転補間終了時にコールバック
        character.transMoveCtrl.SpinToPos( speed, x, y, z, true,false,true, spinEnd, null, (Ease)ease );
        //モーションをトランジション
        if( character.transMoveCtrl.spinning ){         
            // The angle is measured against the target point at the character's own height, so
            // only horizontal direction counts. At 45 degrees or less, for example a target
            // straight ahead at 0 degrees, the clip already playing is kept instead of the step
            // motion.
            if( Vector3.Angle(
                character.transform.forward,
                new Vector3(x,character.transform.position.y,z) - character.transform.position) <= 45f ){
                stepMotion = character.animCtrl.GetPlayingAnimationClipName();
            }
            PlayAnimation( null, stepMotion, 0.1f, null, 0, null, 0, null, character );
        }
    }
    /// 回転終了後、少し待ってからモーション強制コールバック
    /// 回転から待機モーションに変わる瞬間HIGHLIGHTに戻る事があるため、
    private IEnumerator SpinEnd( FieldCharacter character, string endMotion ) {
        PlayAnimation( null, endMotion, 0.1f, null, 0, null, 0, null, character );
        //一フレーム待たないとAnimControllerでループ設定したアニメーションがすぐにonLoopCompleteする
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Waits until the animation transition has ended and the spin has stopped. After that
        // comes a further 0.1 second wait before the cleanup.
        yield return new WaitWhile(()=>{
            return character.animCtrl.isTransition
                || (character.transMoveCtrl.spinning==true);
        });
        yield return new WaitForSeconds( 0.1f );
        // Removing the entry lets the next spin add a fresh coroutine instead of stopping this
        // one. The signal effect is turned back on last, after the motion has settled.
        if( m_spinCharacterDic.ContainsKey(character) ){
            m_spinCharacterDic.Remove(character);
        }
        character.isDisableSignalEffect = false;
    }
    //Y軸回転
    public FieldCharacter SpinCharacterToAngleY( string id, float speed, float y, int index=0,  
                                            int ease=0, string motion=null, string endMotion=null){
        FieldCharacter fc = FindCharacter( id, index );
        if( fc==null ){ return null; }
        string stepMotion = !motion.IsNullOrEmpty() ? motion : fc.walkStateName;
        string eMotion = !endMotion.IsNullOrEmpty() ? endMotion : fc.idleStateName;
        Vector3 point = Quaternion.Euler(0f,y,0f) * Vector3.forward;
        point = fc.transform.position + point.normalized*10f;
        this.SpinCharacterToXYZ( fc, speed, point.x, point.y, point.z, ease, stepMotion, eMotion );
        m_characterList.SafeAdd( fc );
        return fc;
    }
    /// 操作キャラクターの向きに回転
    public FieldCharacter SpinCharacterToControlCharacter( string id, float speed, int index=0,  
                                            int ease=0, string motion=null, string endMotion=null,
                                            FieldCharacter character=null ){
        FieldCharacter controlChara = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
        if( controlChara==null ){ return null; }
        return SpinCharacterToXYZ( id, speed, controlChara.transform.position.x, controlChara.transform.position.y, controlChara.transform.position.z, index, ease, motion, endMotion );
    }
    /// <summary>
    /// Sets the target object's transform as the character's look-at target. The target is always
    /// looked up at index 0, and the result is null when either object is not found.
    /// </summary>
    public FieldCharacter LookAtTransfom(string id,string targetObject,int index=0){
        FieldCharacter fc = FindCharacter(id,index);
        if( fc==null ){ return null; }
        EventObject eo = FindObject( targetObject,0 );
        if( eo==null ){ return null; }
        fc.lookAtTransform = eo.transform;
        m_characterList.SafeAdd(fc);
        return fc;
    }
    /// <summary>
    /// Only clears the look-at target. The character stays in m_characterList.
    /// </summary>
    public void LookAtTransfomClear(string id,int index=0){
        FieldCharacter fc = FindCharacter(id,index);
        if( fc==null ){ return; }
        fc.lookAtTransform = null;
    }
	/// <summary>
	/// Does nothing when a party character with this ID already exists. Otherwise it starts Create
	/// as a coroutine and returns at once, so the character exists only once Create's callback has
	/// run.
	/// </summary>
	public void AppearanceCharacter(string id,float posX,float posY,float posZ,float angleY,string stateName="f_idleLoop",int characterIndex=-1) {
        //フィールドに配置されているキャラクターか調べ、配置されているキャラクターが存在したら配置処理を終了する
        FieldCharacter fc = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(id);
        if (fc != null) {return;}
        ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Event;
        //キャラクター生成
        StartCoroutine(SingletonMonoBehaviour<FieldPartyManager>.instance.Create(id,characterIndex,false,false,(chara)=>{
            // The character starts at alpha 0, so it stays invisible until something fades it in,
            // for example FadeObject.
            chara.colorController.SetAlpha(0f);
            chara.navMeshCtrl.SetDisable();//移動後に敵に座標を戻されるのを防ぐ
            chara.isFloorSnap = true;
            chara.gameObject.SetActive(true);
            chara.PlayAnimation(stateName,true,0.1f);//アニメーションさせておかないとYを調整できないので盗賊召喚を参考に追加
            chara.transform.SetEulerAnglesY(angleY);
            Vector3 cp;
            FieldCharacter cCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            // With a control character present, the position comes from GetNavMeshConnectPosition
            // measured against it. When there is no control character, or that lookup fails, the
            // raw coordinates are used.
            if (cCharacter != null && chara.GetNavMeshConnectPosition(cCharacter, new Vector3(posX, posY, posZ), out cp))
            {
                chara.SetPosition(cp);
            } else
            {
                chara.SetPosition(posX,posY,posZ);
            }
            // The character goes into both lists. Only m_appearanceCharacterList marks it as
            // spawned here.
            m_characterList.SafeAdd(chara);
            m_appearanceCharacterList.SafeAdd(chara);
        },loadCategory));
    }
    /// <summary>
    /// Matches by GetUniqueId and removes only the first match, and only from
    /// m_appearanceCharacterList. The character is not destroyed and stays in m_characterList.
    /// </summary>
    public void RemoveAppearanceCharacter (string id) {
        if (id.IsNullOrEmpty ()) {
            return;
        }
        FieldCharacter fc = m_appearanceCharacterList.Find ((chara)=>{return id.Equals(chara.GetUniqueId());});
        if (fc!=null) {
            m_appearanceCharacterList.Remove (fc);
        }
    }
    public void SetEnableFloorSnap (string id, int snap, int index=0) {
        FieldCharacter fc = FindCharacter (id,index);
        if (fc==null) {
            return;
        }
        bool enableSnap = (snap <= 0) ? false : true;
        fc.isFloorSnap = enableSnap;
    }
    /// <summary>
    /// Matches on the CharacterParameter characterId rather than on the unique ID used by
    /// RemoveAppearanceCharacter.
    /// </summary>
    public int IsAppearanceCharacter (string id) {
        FieldCharacter fc = m_appearanceCharacterList.Find((chara)=>{
            return chara.GetParameter<CharacterParameter>().characterId == id;
        });
        if (fc==null) {
            return 0;
        }
        return 1;
    }
    /// <summary>
    /// Checks the field party manager, so the answer reflects characters present on the field.
    /// </summary>
    public int IsFieldPartyMember (string id) {
        FieldCharacter fc = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(id);
        if (fc==null) {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Reads the isPartyIn flag from save data, so it can differ from IsFieldPartyMember for
    /// characters not placed on the field.
    /// </summary>
    public int IsPartyMember(string id){
        PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(id);
        if (!param.isPartyIn) {
            return 0;
        }
        return 1;
    }

	/// <summary>
	/// Looks up the character at index 0 only.
	/// </summary>
	public int IsCharacterFind(string id) {
        FieldCharacter fc = FindCharacter( id, 0 );
        if( fc==null ){ return 0; }
		return 1;
	}
    /// <summary>
    /// Returns null when there is no control character or it has no PlayerParameter.
    /// </summary>
    public string GetControlCharacterId(){
        FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
        if (controlCharacter == null) {
            return null;
        }
        PlayerParameter param = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.GetParameter<PlayerParameter>();
        if (param == null) {
            return null;
        }
        return param.characterId;
    }
    /// <summary>
    /// number counts from 1, so 1 maps to characterList[0]. A value of 0 or below, or above
    /// characterCount, gives null. By default a member found in m_appearanceCharacterList gives
    /// null. A flag above 0 includes those members.
    /// </summary>
    public string GetFieldPartyCharacterId(int number,int isSearchAppearanceCharacterList=0){
        if (SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount < number || number <= 0) {//指定した値が居る人数より多い
            return null;
        }
        CharacterParameter param = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[number-1].GetParameter<CharacterParameter>();
        if (param == null) {
            return null;
        }
        if (isSearchAppearanceCharacterList <= 0) {
            FieldCharacter fc = m_appearanceCharacterList.Find((chara)=>{return chara.GetUniqueId()==param.characterId;});
            if (fc != null) {return null;}
        }
        return param.characterId;
    }
    /// <summary>
    /// Joins the IDs with commas and no spaces, so IDs a, b, c give "a,b,c". An empty array gives
    /// an empty string.
    /// </summary>
    public string GetAllPlayerCharacterId () {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i=0; i < Common.m_playerCharacterIdArray.Length; i++) {
            if (i != 0) {
                sb.Append(",");
            }
            sb.Append(Common.m_playerCharacterIdArray[i]);
        }
        return sb.ToString();
    }
    /// <summary>
    /// Returns 1 when the character's isMachinery flag is set, and 0 when it is not set or the
    /// character is not found.
    /// </summary>
    public int IsBoardingMachinery(string id, int index=0) {
        FieldCharacter fc = FindCharacter(id,index);
        if (fc == null) {
            return 0;
        }
        if (fc.isMachinery) {
            return 1;
        } else {
            return 0;
        }
        
    }
    /// <summary>
    /// Passes each field party character in list order to SetPlayerPlacementPosition.
    /// </summary>
    public void SetFieldPartyPlacementPosition(){
        for( int i=0; i<SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++ ){
            FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
            this.SetPlayerPlacementPosition(null, character);
        }
    }
    /// <summary>
    /// Nothing changes without a control character. With one, SetPlayerPosition(1.2f) is applied
    /// and the character's Y rotation is copied from the control character.
    /// </summary>
    public void SetPlayerPlacementPosition( string id, FieldCharacter character=null){
        character =  (character!=null) ? character : FindCharacter(id, 0);
        if( character == null ){ return; }
        FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
        if( controlCharacter != null ){
            character.SetPlayerPosition(1.2f);
            character.transform.SetEulerAnglesY( controlCharacter.transform.eulerAngles.y );
        }
    }
}
}
