/*
 * Exposes the event controller's scripting commands for camera clip reset, time-of-day zones,
 * event time stop, neck look-at targets, node moves and reparenting, effects, gimmicks and the
 * reverse-summon sequence. Most commands resolve their subject by id and index through
 * FindCharacter or FindObject and return quietly when it or a named child node is missing, so
 * scripts see nothing happen rather than an error. Several share state on the partial class:
 * m_timeStopExceptObject links SetTimeStopExceptObject, TimeStop and TimeStopResume,
 * m_nodeControllerList pairs node moves with their clear commands, and m_effectList records
 * effects started by PlayEffect.
 */
using UnityEngine;
using System.Collections.Generic;
using NLua;
using System.Collections;
using static Garveto.ExcelDefine;

namespace Garveto
{
	/// <summary>
	/// イベントコントローラー
	/// </summary>
	public partial class EventController : PauseMonoBehaviour
	{
		/// <summary>
		/// カメラのFarClipPlaneをリセットする
		/// </summary>
		/// <param name="time">リセットする時間。指定しない場合はすぐにリセットされる</param>
		public void ResetCameraFarClipPlane(float time = 0.0f)
		{
			float defaultValue;
			// The default far clip plane is read from the camera manager each call, so a reset
			// always targets its current default rather than a value cached here.
			SingletonMonoBehaviour<MainCameraManager>.instance.GetDefaultFarClipPlane(out defaultValue);
			SetCameraFarClipPlane(time, defaultValue);
		}

		/// <summary>
		/// イベント終了時のカメラの設定をリセットを無効にする
		/// </summary>
		public void DisableEventEndResetCamera()
		{
			// Only raises the flag on EventManager; the event-end reset that reads it lives
			// outside this class.
			SingletonMonoBehaviour<EventManager>.instance.disableEventEndResetCamera = true;
		}

		/// <summary>
		/// 時間帯の設定.(0:朝, 1:昼, 2:夕, 3:夜)
		/// </summary>
		public void SetWTimeZone(int timeZone)
		{
			// The int is cast straight to the enum, and a C# enum cast does no range check, so a
			// script value outside the defined zones passes through unchanged.
			SingletonMonoBehaviour<GameManager>.instance.SetWTimeZone((WTimeZone)timeZone);
		}

		/// <summary>
		/// 時間帯を取得(0:朝, 1:昼, 2:夕, 3:夜)
		/// </summary>
		public int GetWTimeZone()
		{
			// The enum is returned as its underlying int so a Lua script can compare it with plain
			// numbers.
			return (int)SingletonMonoBehaviour<GameManager>.instance.GetWTimeZone();
		}

		/// <summary>
		/// 重い時間帯の設定.(0:朝, 1:昼, 2:夕, 3:夜)
		/// </summary>
		public void SetFTimeZone(int timeZone)
		{
			SingletonMonoBehaviour<GameManager>.instance.SetFTimeZone((FTimeZone)timeZone);
		}

		/// <summary>
		/// 重い時間帯を取得(0:朝, 1:昼, 2:夕, 3:夜)
		/// </summary>
		public int GetFTimeZone()
		{
			return (int)SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone();
		}

		/// <summary>
		/// Registers objects that keep moving while TimeStop is active, saving each one's current
		/// ignorePauseFlag so TimeStopResume can put it back. Call it before TimeStop: objects
		/// added afterwards do not get the Event flag until TimeStop runs again.
		/// </summary>
		public void SetTimeStopExceptObject(LuaTable table)
		{
			// The Lua table maps object id to index; keys are copied into a list first so the
			// dictionary is not iterated while being indexed.
			var dic = m_lua.GetTableDict(table);
			var keyList	= new List<object>( dic.Keys );
			for( int i = 0; i < keyList.Count; i++ ) {
				var id = keyList[i] as string;
				// The as-cast yields null for any value not boxed as an int, and then index 0 is
				// used.
				var index = dic[ id ] as int?;
				var character = FindObject( id, index == null ? 0 : index.Value );
				// Skipping objects already present keeps the first saved flag, so repeated
				// registration cannot overwrite the pre-stop value with one that already has Event
				// set.
				if( character != null && !m_timeStopExceptObject.ContainsKey( character ) ) {
					m_timeStopExceptObject.Add( character, character.ignorePauseFlag );
				}
			}
			keyList.Clear();
			keyList = null;
		}

		/// <summary>
		/// Adds PauseFlag.Event to every registered object's ignore mask before the event pause
		/// starts, so those objects keep running while everything else stops.
		/// </summary>
		public void TimeStop()
		{
			if( m_timeStopExceptObject.Count > 0 ) {
				var characterList = new List<EventObject>( m_timeStopExceptObject.Keys );
				for( int i = 0; i < characterList.Count; i++ ) {
					var character = characterList[ i ];
					// The flag is OR-ed in, keeping whatever the object already ignored; the saved
					// dictionary value is left untouched for the restore.
					character.SetIgnorePauseFlag( character.ignorePauseFlag | PauseFlag.Event );
				}
				characterList.Clear();
				characterList = null;
			}
			StartCoroutine( TimeStopCoroutine() );
		}

		/// <summary>
		/// Pauses with the Event flag at once but waits until end of frame before enabling the
		/// camera's transform move controller, so the camera reconfiguration happens after the
		/// frame's other updates.
		/// </summary>
		private IEnumerator TimeStopCoroutine()
		{
			SingletonMonoBehaviour<PauseManager>.instance.Pause( PauseFlag.Event );
			//カメラの再設定を一番最後に行う
			yield return new WaitForEndOfFrame();
			SingletonMonoBehaviour<MainCameraManager>.instance.EnableTransformMoveController();
		}

		/// <summary>
		/// Resumes the Event pause, then restores each registered object's saved ignore flags and
		/// empties the dictionary, so the next time stop starts from an empty exception set.
		/// </summary>
		public void TimeStopResume()
		{
			SingletonMonoBehaviour<PauseManager>.instance.Resume( PauseFlag.Event );
			if( m_timeStopExceptObject.Count > 0 ) {
				var characterList = new List<EventObject>( m_timeStopExceptObject.Keys );
				for( int i = 0; i < characterList.Count; i++ ) {
					var character = characterList[ i ];
					character.SetIgnorePauseFlag( m_timeStopExceptObject[ character ] );
				}
				characterList.Clear();
				characterList = null;
			}
			m_timeStopExceptObject.Clear();
		}

		/// <summary>
		/// ボーンの位置を取得する.
		/// </summary>
		/// <returns></returns>
		/// <param name="id">キャラクターID</param>
		/// <param name="nodeName">適用先</param>
		/// <param name="index">index</param>
		public Dictionary<object, object> GetNodePosition(string id, string nodeName, int index = 0)
		{
			// Returns null to Lua when either the character or the named child node is missing.
			FieldCharacter character = FindCharacter(id, index);
			if(character == null) return null;

			// FindInChildren searches below the character's root transform by name, so nodeName
			// names a child node, not the character.
			Transform node = character.transform.FindInChildren(nodeName);
			if(node == null) return null;

			// The world-space position is read, not the local one.
			Vector3 position = node.transform.position;
			return GetPositionDic(position);
		}

		/// <summary>
		/// ボーンの角度を取得する.
		/// </summary>
		/// <returns></returns>
		/// <param name="id">キャラクターID</param>
		/// <param name="nodeName">適用先</param>
		/// <param name="index">index</param>
		public Dictionary<object, object> GetNodeAngle(string id, string nodeName, int index = 0)
		{
			FieldCharacter character = FindCharacter(id, index);
			if(character == null) return null;

			Transform node = character.transform.FindInChildren(nodeName);
			if(node == null) return null;

			// World-space Euler angles in degrees, as Unity reports them, are passed to
			// GetAngleDic.
			Vector3 eulerAngles = node.transform.eulerAngles;
			return GetAngleDic(eulerAngles);
		}

		/// <summary>
		/// 注視対象を指定したオブジェクトに設定する。
		/// </summary>
		/// <param name="id">注視させるキャラクター</param>
		/// <parma name="posX">注視対象の位置(X)</parma>
		/// <parma name="posY">注視対象の位置(Y)</parma>
		/// <parma name="posZ">注視対象の位置(Z)</parma>
		/// <param name="time">補間時間</param>
		/// <param name="index">index</param>
		/// <param name="character">その他演出中ではインスタンスが取れず探せないキャラクターが存在するため、インスタンスを渡した場合はそのキャラクターを使用する</param>
		public void LookAt(string id, float posX, float posY, float posZ, float time = 0.5f, int index = 0, FieldCharacter character = null)
		{
			// A passed-in character instance takes priority over the id lookup, for characters
			// that FindCharacter cannot resolve.
			character = character == null ? FindCharacter(id, index) : character;
			if(character == null) return;

			// Characters without a neck controller cannot look at anything, so the command is
			// ignored for them.
			if( character.neckController == null ) return;

			character.neckController.SetNeckTarget(posX, posY, posZ, time);
			character.neckController.enableNeck = true;
			// Each character given a look target is recorded in m_characterList.
			m_characterList.SafeAdd(character);
		}

		/// <summary>
		/// 注視対象を指定した角度に設定する。
		/// </summary>
		/// <param name="id">注視させるキャラクター</param>
		/// <parma name="angleY">注視対象の角度</parma>
		/// <param name="time">補間時間</param>
		/// <param name="index">index</param>
		public void LookAngleY(string id, float angleY, float time = 0.5f, int index = 0)
		{
			// Turns the head to a yaw angle by building a point 100 units away from the character
			// in that direction and passing its x and z, so only the horizontal heading is set.
			var character = FindCharacter( id, index );
			if( character == null )
			{
				return;
			}
			if( character.neckController == null ) return;
			// Angles are measured in the frame of the neck's parent, falling back to the character
			// root when the neck has no parent.
			Transform groundTransform = character.neckController.neckTransform.parent;
			groundTransform = groundTransform != null ? groundTransform : character.transform;
			// The parent's forward is rotated about its up axis by angleY degrees; for example
			// angleY 90 gives the parent's right direction, and the target lands 100 units out
			// along it.
			Vector3 vec = Quaternion.AngleAxis( angleY, groundTransform.up ) * groundTransform.forward;
			vec = character.transform.position + vec.normalized * 100;
			character.neckController.SetNeckTarget( vec.x, vec.z, time );
			character.neckController.enableNeck = true;
			m_characterList.SafeAdd( character );
		}

		/// <summary>
		/// Tilts the head to a pitch angle by building a point 100 units away along the parent's
		/// forward rotated about its right axis. All three coordinates are passed, so the target
		/// has a height too.
		/// </summary>
		public void LookAngleX(string id, float angleX, float time = 0.5f, int index = 0)
		{
			var character = FindCharacter( id, index );
			if( character == null )
			{
				return;
			}
			if( character.neckController == null ) return;
			Transform groundTransform = character.neckController.neckTransform.parent;
			groundTransform = groundTransform != null ? groundTransform : character.transform;
			// In Unity's left-handed frame a positive angle about the right axis tips forward
			// downward; angleX 90 aims straight down along the parent's up axis.
			Vector3 vec = Quaternion.AngleAxis( angleX, groundTransform.right ) * groundTransform.forward;
			vec = character.transform.position + vec.normalized * 100;
			character.neckController.SetNeckTarget( vec, time );
			character.neckController.enableNeck = true;
			m_characterList.SafeAdd( character );
		}

		/// <summary>
		/// 注視対象を水平のみ設定する。
		/// </summary>
		/// <param name="id">注視させるキャラクター</param>
		/// <parma name="posX">注視対象の位置(X)</parma>
		/// <parma name="posZ">注視対象の位置(Z)</parma>
		/// <param name="time">補間時間</param>
		/// <param name="index">index</param>
		public void LookAtH(string id, float posX, float posZ, float time = 0.5f, int index = 0)
		{
			var character = FindCharacter( id, index );
			if( character == null )
			{
				return;
			}
			if( character.neckController == null ) return;
			// The two-coordinate overload sets only the horizontal target position.
			character.neckController.SetNeckTarget( posX, posZ, time );
			character.neckController.enableNeck = true;
			m_characterList.SafeAdd( character );
		}
		/// <summary>
		/// 注視対象を指定したキャラクターに設定する。
		/// </summary>
		/// <param name="id">注視させるキャラクター</param>
		/// <param name="toCharacterId">注視対象のキャラクター</param>
		/// <param name="time">補間時間</param>
		/// <param name="index">index</param>
		public void LookAtCharacter(string id, string toCharacterId, float time = 0.5f, int index = 0, FieldCharacter character = null, Transform lookAtNode = null)
		{
			// The looking character may be passed in directly; the target character is always
			// looked up with index 0.
			character = character == null ? FindCharacter(id, index) : character;
			if(character == null) return;

			if( character.neckController == null ) return;

			var targetChara = FindCharacter(toCharacterId, 0);
			if(targetChara == null) return;

			// Without an explicit lookAtNode the target's child named "head" is tracked; if that
			// node is missing the command does nothing.
			var target = lookAtNode == null ? targetChara.transform.FindInChildren("head") : lookAtNode;
			if(target == null) return;

			// The transform itself is handed to the neck controller, so the look follows the
			// target as it moves.
			character.neckController.SetNeckTarget(target, time);
			character.neckController.enableNeck = true;
			m_characterList.SafeAdd(character);
		}

		/// <summary>
		/// 注視対象をクリアする
		/// </summary>
		public void LookAtClear(  string id, float time = 0.5f, int index = 0 )
		{
			var character = FindCharacter( id, index );
			if( character == null )
			{
				return;
			}
			if( character.neckController == null ) return;
			// The neck is enabled before ResetTarget so the controller can interpolate back over
			// the given time.
			character.neckController.enableNeck = true;
			character.neckController.ResetTarget( time, true );
		}
		
		/// <summary>
		/// 特定の位置まで移動する.
		/// </summary>
		/// <param name="id">キャラクターID</param>
		/// <param name="nodeName">適用先</param>
		/// <param name="speed">移動速度</param>
		/// <param name="x">移動先のx座標の値</param>
		/// <param name="y">移動先のy座標の値</param>
		/// <param name="z">移動先のz座標の値</param>
		/// <param name="index">index</param>
		/// <param name="easeType">イージングの種類</param>
		public void MoveNodeToXYZ(string id, string nodeName, float speed, float x, float y, float z, int index = 0, int easeType = 0)
		{
			// Moves a named child node of a character to a world position, adding a
			// TransformMoveController that runs in LateUpdate when the node has none yet.
			FieldCharacter character = FindCharacter(id, index);
			if(character == null)
			{
				return;
			}

			Transform node = character.transform.FindInChildren(nodeName);
			if (node == null)
			{
				return;
			}

			TransformMoveController transformCtl = node.gameObject.GetComponent<TransformMoveController>();
			if(transformCtl == null)
			{
				transformCtl = node.gameObject.AddComponent<TransformMoveController>();
				transformCtl.isLateUpdate = true;
			}

			// Each controller is wrapped once in an EventNodeControl kept in m_nodeControllerList;
			// NodePositionClear and NodeAngleClear only work on nodes registered here.
			var nodeCtl = m_nodeControllerList.Find( n => { return n.m_nodeController == transformCtl; } );
			if( nodeCtl == null ) {
				nodeCtl = new EventNodeControl( transformCtl );
				m_nodeControllerList.SafeAdd( nodeCtl );	
			} else {
				// When reused, the stored end position is cleared so it stays null until the new
				// move finishes.
				nodeCtl.m_nodeController.nodeEndPos = null;
			} 
			var endPos = new Vector3( x, y, z ); 
			// The completion callback records the final position on the controller; a move
			// interrupted before completion leaves nodeEndPos null.
			transformCtl.MoveToPos(speed, endPos, null, null, false, false, () => {
				transformCtl.nodeEndPos = endPos;
			}, null, (Ease)easeType);
		}

		/// <summary>
		/// 特定の角度まで回転する.
		/// </summary>
		/// <param name="id">キャラクターID</param>
		/// <param name="nodeName">適用先</param>
		/// <param name="speed">移動速度</param>
		/// <param name="x">移動先のx軸方向の値</param>
		/// <param name="y">移動先のy軸方向の値</param>
		/// <param name="z">移動先のz軸方向の値</param>
		/// <param name="index">index</param>
		/// <param name="easeType">イージングの種類</param>
		public void SpinNodeToXYZ(string id, string nodeName, float speed, float x, float y, float z, int index = 0, int easeType = 0)
		{
			// Same registration path as MoveNodeToXYZ, but rotating the node toward x, y, z with
			// SpinToPos.
			FieldCharacter character = FindCharacter(id, index);
			if(character == null)
			{
				return;
			}

			Transform node = character.transform.FindInChildren(nodeName);
			if (node == null)
			{
				return;
			}

			TransformMoveController transformCtl = node.gameObject.GetComponent<TransformMoveController>();
			if(transformCtl == null)
			{
				transformCtl = node.gameObject.AddComponent<TransformMoveController>();
				transformCtl.isLateUpdate = true;
			}

			var nodeCtl = m_nodeControllerList.Find( n => { return n.m_nodeController == transformCtl; } );
			if( nodeCtl == null ) {
				nodeCtl = new EventNodeControl( transformCtl );
				m_nodeControllerList.SafeAdd( nodeCtl );	
			} else {
				nodeCtl.m_nodeController.nodeEndRot = null;
			}
			var vec3 = new Vector3( x, y, z );
			// On completion nodeEndRot is stored as the rotation facing from the node's position
			// at that moment toward x, y, z taken as a point.
			transformCtl.SpinToPos(speed, x , y, z, false, false, false, () => {
				transformCtl.nodeEndRot = Quaternion.LookRotation( ( vec3 - node.position ).normalized );
			}, null, (Ease)easeType);
		}

		/// <summary>
		/// ノードの位置を指定した位置に戻す.
		/// </summary>
		/// <param name="id">キャラクターID</param>
		/// <param name="nodeName">適用先</param>
		/// <param name="speed">速度</param>
		/// <param name="index">index</param>
		/// <param name="easeType">イージングの種類</param>
		public void NodePositionClear(string id, string nodeName, float speed, int index = 0, int easeType = 0)
		{
			// Does nothing unless the node already carries a TransformMoveController that this
			// class registered through a move or spin.
			FieldCharacter character = FindCharacter(id, index);
			if(character == null)
			{
				return;
			}

			Transform node = character.transform.FindInChildren(nodeName);
			if (node == null)
			{
				return;
			}

			TransformMoveController transformCtl = node.gameObject.GetComponent<TransformMoveController>();
			if(transformCtl == null)
			{
				return;
			}

			var nodeCtl = m_nodeControllerList.Find( n => { return n.m_nodeController == transformCtl; } );
			if( nodeCtl == null ) {
				return;
			}
			// The restore is delegated to the EventNodeControl wrapper with the given speed and
			// easing.
			nodeCtl.PositionClear( speed, (Ease)easeType );
		}

		/// <summary>
		/// ノードの角度を指定した角度に戻す.
		/// </summary>
		/// <param name="id">キャラクターID</param>
		/// <param name="nodeName">適用先</param>
		/// <param name="speed">速度</param>
		/// <param name="index">index</param>
		/// <param name="easeType">イージングの種類</param>
		public void NodeAngleClear(string id, string nodeName, float speed, int index = 0, int easeType = 0)
		{
			FieldCharacter character = FindCharacter(id, index);
			if(character == null)
			{
				return;
			}

			Transform node = character.transform.FindInChildren(nodeName);
			if (node == null)
			{
				return;
			}

			TransformMoveController transformCtl = node.gameObject.GetComponent<TransformMoveController>();
			if(transformCtl == null)
			{
				return;
			}

			var nodeCtl = m_nodeControllerList.Find( n => { return n.m_nodeController == transformCtl; } );
			if( nodeCtl == null ) {
				return;
			}
			// Angle restore goes through the same wrapper lookup as NodePositionClear.
			nodeCtl.AngleClear( speed, (Ease)easeType );
		}

		/// <summary>
		/// ノードの親を変更する.
		/// </summary>
		/// <param name="id">キャラクターID</param>
		/// <param name="nodeName">適用先</param>
		/// <param name="targetId">変更先のキャラクターID</param>
		/// <param name="targetNodeName">変更先適用先</param>
		/// <param name="index">index</param>
		/// <param name="targetIndex">変更先index</param>
		/// <param name="offsetX">X軸方向のオフセット</param>
		/// <param name="offsetY">Y軸方向のオフセット</param>
		/// <param name="offsetZ">Z軸方向のオフセット</param>
		public void SetNodeParent(string id, string nodeName, string targetId, string targetNodeName, int index = 0, int targetIndex = 0, float offsetX = 0f, float offsetY = 0f, float offsetZ = 0f, string uniqueName = null )
		{
			// Reparents a named node of one character under a node of another. With uniqueName
			// set, an intermediate object of that name sits between them and takes the offset.
			FieldCharacter character = FindCharacter(id, index);
			if(character == null)
			{
				return;
			}

			Transform node = character.transform.FindInChildren(nodeName);
			if (node == null)
			{
				return;
			}

			FieldCharacter targetChara = FindCharacter(targetId, targetIndex);
			if(targetChara == null)
			{
				return;
			}

			Transform targetNode = targetChara.transform.FindInChildren(targetNodeName);
			if (targetNode == null)
			{
				return;
			}

			GameObject parentObj = null;
			// An empty uniqueName attaches directly to targetNode. Otherwise a child with that
			// name anywhere under the target character is reused, or a fresh empty object is
			// created under targetNode with zero local position and rotation and unit scale.
			if( uniqueName.IsNullOrEmpty() ) {
				parentObj = targetNode.gameObject;
			} else {
				var child = targetChara.transform.FindInChildren( uniqueName );
				if( child != null ) {
					parentObj = child.gameObject;
				} else {
					parentObj = new GameObject( uniqueName );
					parentObj.transform.SetParent( targetNode.transform, false );
					parentObj.transform.localPosition = Common.VECTOR3_ZERO;
					parentObj.transform.localEulerAngles = Common.VECTOR3_ZERO;
					parentObj.transform.localScale = Common.VECTOR3_ONE;
				}
			}
			// A reused uniqueName object may live elsewhere in the hierarchy, so it is moved under
			// targetNode here.
			if( parentObj != targetNode.gameObject ) parentObj.transform.parent = targetNode.transform;
			//扇風機は中身だけ持つ
			if( node.childCount > 0 ) {
				// Each reparent takes a child out of node, so the children are listed first and
				// all of them move on one pass.
				var children = new List<Transform>();
				// When the node has children only they move and the node stays in place; a node
				// without children moves itself.
				foreach( Transform c in node ) children.Add( c );
				for( int i = 0; i < children.Count; i++ ) {
					var child = children[ i ];
					// Assigning parent keeps world scale and changes localScale, so the old local
					// value is saved and written back; position and rotation are zeroed to snap
					// onto the new parent.
					var localScale = child.localScale;
					child.parent = parentObj.transform;
					child.transform.localPosition = Common.VECTOR3_ZERO;
					child.transform.localEulerAngles = Common.VECTOR3_ZERO;
					child.transform.localScale = localScale;
				}
			} else {
				var localScale = node.localScale;
				node.parent = parentObj.transform;
				node.transform.localPosition = Common.VECTOR3_ZERO;
				node.transform.localEulerAngles = Common.VECTOR3_ZERO;
				node.transform.localScale = localScale;
			}
			// The offset applies only to an intermediate object; with no uniqueName the moved
			// nodes sit exactly at targetNode.
			if( parentObj != targetNode.gameObject ) parentObj.transform.localPosition = new Vector3(offsetX, offsetY, offsetZ);
			// If the new parent carries a registered move controller, its wrapper is dropped from
			// m_nodeControllerList and the component destroyed, so later clear commands ignore it.
			TransformMoveController transformCtl = parentObj.GetComponent<TransformMoveController>();
			if( transformCtl != null ) {
				var nodeCtl = m_nodeControllerList.Find( n => { return n.m_nodeController == transformCtl; } );
				if( nodeCtl != null ) {
					m_nodeControllerList.Remove( nodeCtl );
					Destroy( nodeCtl.m_nodeController );
				}
			}
		}

		/// <summary>
		/// ノードが存在しているかを返す.
		/// </summary>
		/// <param name="id">キャラクターID</param>
		/// <param name="nodeName">適用先</param>
		/// <param name="index">index</param>
		/// <returns>存在していれば1、存在していなければ0</returns>
		public int IsNodeExist(string id, string nodeName, int index = 0)
		{
			// Uses FindObject, so any event object, not only characters, can be checked; the
			// result is 1 or 0 for Lua.
			EventObject character = FindObject(id, index);
			if(character == null) return 0;

			Transform node = character.transform.FindInChildren(nodeName);

			return node == null ? 0 : 1;
		}

		/// <summary>
		/// エフェクトを再生する
		/// </summary>
		/// <param name="effectUniqueId">再生するエフェクトの一意ID</param>
		/// <param name="effectId">再生するID</param>
		/// <param name="x">X座標</param>
		/// <param name="y">Y座標</param>
		/// <param name="z">Z座標</param>
		/// <param name="parentId">親にするID</param>
		/// <param name="index">親にするインデックス</param>
		/// <param name="angleX">X方向の角度</param>
		/// <param name="angleY">Y方向の角度</param>
		/// <param name="angleZ">Z方向の角度</param>
		/// <param name="scaleX">X方向のスケール</param>
		/// <param name="scaleY">Y方向のスケール</param>
		/// <param name="scaleZ">Z方向のスケール</param>
		/// <param name="alpha">alpha</param>
		/// <param name="parent">親</param>
		/// <returns>常に0</returns>
		public int PlayEffect(string effectId, float x, float y, float z,
		                              string effectUniqueId = null, string parentId = null, string nodeName = null, int index = 0,
		                              float? angleX = null, float? angleY = null, float? angleZ = null,
		                              float? scaleX = null, float? scaleY = null, float? scaleZ = null, 
		                              float alpha = 1f, Transform parent = null)
		{
			//親の取得
			if(!parentId.IsNullOrEmpty())
			{
				// parentId is used only when no parent transform was passed in. With nodeName
				// empty the character root is the parent; a missing node leaves parent null and
				// the effect plays unparented.
				var fieldChara = FindCharacter(parentId, index);
				if(fieldChara != null && parent == null)
				{
					parent = nodeName.IsNullOrEmpty() ? fieldChara.transform : 
						fieldChara.transform.FindInChildren(nodeName);
				}
			}

			var pos = new Vector3(x, y, z);
			// Angle axes default to 0 and scale axes to 1; for example only scaleY 2 gives a scale
			// of 1, 2, 1.
			var eulerAngles = Common.VECTOR3_ZERO;
			var localScale = Common.VECTOR3_ONE;
			if(angleX!= null || angleY != null || angleZ != null)
			{
				eulerAngles.x = (float)(angleX == null ? eulerAngles.x : (float)angleX);
				eulerAngles.y = (float)(angleY == null ? eulerAngles.y : (float)angleY);
				eulerAngles.z = (float)(angleZ == null ? eulerAngles.z : (float)angleZ);
			}

			if(scaleX != null || scaleY != null || scaleZ != null)
			{
				localScale.x = (float)(scaleX == null ? localScale.x : (float)scaleX);
				localScale.y = (float)(scaleY == null ? localScale.y : (float)scaleY);
				localScale.z = (float)(scaleZ == null ? localScale.z : (float)scaleZ);
			}

			// A null result from the effect manager returns before anything is recorded; the
			// method returns 0 whether or not an effect started.
			var effectUnit = SingletonMonoBehaviour<EffectManager>.instance.Play(effectId, parent, pos, eulerAngles, localScale, null);
			if(effectUnit == null)
			{
				return 0;
			}

			// Update is called right after setting alpha so the new alpha takes effect before the
			// next frame.
			effectUnit.alpha = alpha;
			effectUnit.Update();

			// The effect ignores the Event pause and is resumed immediately, so it keeps playing
			// during TimeStop.
			effectUnit.SetIgnorePauseFlag(PauseFlag.Event);
			effectUnit.OnResume();
			// The effect is recorded in m_effectList with its unique id and effect name; a null
			// unique id is recorded too.
			var effect = new EventEffect();
			effect.m_uniqueId = effectUniqueId;
			effect.m_effectName = effectId;
			effect.m_effectUnit = effectUnit;
			m_effectList.SafeAdd(effect);

			return 0;
		}
		
		/// <summary>
		/// エフェクトを停止する
		/// </summary>
		/// <param name="effectUniqueId">エフェクトの一意ID</param>
		public void StopEffect(string effectUniqueId)
		{
			// The unique id is resolved by FindEffect; an unknown id is a silent no-op.
			RenderEffectUnit unit = FindEffect(effectUniqueId);
			if(unit == null) return;

			SingletonMonoBehaviour<EffectManager>.instance.Stop(unit);
		}
                
                public void StopMotionDataEffect( string id, string MotionDataId, int index = 0 ) {
			// Motion data effects belong to the object's motion controller in
			// m_charaMotionCtrlList, found by matching fieldCharacter to the object.
			var obj = FindObject( id, index );
			if( obj == null ) {
				return;
			}
			var motionController = m_charaMotionCtrlList.Find( ctrl => { return ctrl.fieldCharacter == obj; } );
			if( motionController != null ) {
				motionController.StopEffect( MotionDataId );
			}
                      }

                /// <summary>
		/// エフェクトを移動する
		/// </summary>
		/// <param name="effectUniqueId">エフェクトの一意ID</param>
		/// <param name="speed">速さ</param>
		/// <param name="x">x座標</param>
		/// <param name="y">y座標</param>
		/// <param name="z">z座標</param>
		/// <param name="ease">イージング</param>
		public void MoveEffectToXYZ(string effectUniqueId, float speed, float x, float y, float z, int ease = 0)
		{
			RenderEffectUnit unit = FindEffect(effectUniqueId);
			if(unit == null) return;
			
			// The ease argument is not passed to the effect manager's Move.
			SingletonMonoBehaviour<EffectManager>.instance.Move(unit, speed, x, y, z);
		}

		/// <summary>
		/// エフェクトを徐々に透明にする
		/// </summary>
		/// <param name="effectUniqueId">エフェクトの一意ID</param>
		/// <param name="time">時間</param>
		public void FadeOutEffect(string effectUniqueId, float time)
		{
			RenderEffectUnit unit = FindEffect(effectUniqueId);
			if(unit == null) return;

			// The fade always starts from alpha 1, whatever alpha the effect had.
			SingletonMonoBehaviour<EffectManager>.instance.AlphaFade(unit, 1f, 0f, time);
		}

		/// <summary>
		/// エフェクトを徐々に表示する
		/// </summary>
		/// <param name="effectUniqueId">エフェクトの一意ID</param>
		/// <param name="time">時間</param>
		public void FadeInEffect(string effectUniqueId, float time)
		{
			RenderEffectUnit unit = FindEffect(effectUniqueId);
			if(unit == null) return;

			// The fade always starts from alpha 0, so a visible effect jumps to transparent first.
			SingletonMonoBehaviour<EffectManager>.instance.AlphaFade(unit, 0f, 1f, time);
		}

		/// <summary>
		/// エフェクトを徐々に透明にする
		/// </summary>
		/// <param name="MotionDataId">対象のモーションデータID</param>
		/// <param name="time">時間</param>
		public void FadeOutMotionDataEffect( string id, string MotionDataId, float time, int index = 0 )
		{
			var obj = FindObject( id, index );
			if( obj == null ) {
				return;
			}
			var motionController = m_charaMotionCtrlList.Find( ctrl => { return ctrl.fieldCharacter == obj; } );
			if( motionController != null ) {
				// Fades from 1 to 0 over time on the effect tied to MotionDataId.
				motionController.FadeEffect( MotionDataId, time, 1f, 0f );
			}
		}

		/// <summary>
		/// エフェクトを徐々に表示する
		/// </summary>
		/// <param name="MotionDataId">対象のモーションデータID</param>
		/// <param name="time">時間</param>
		public void FadeInMotionDataEffect( string id, string MotionDataId, float time, int index = 0 )
		{
			var obj = FindObject( id, index );
			if( obj == null ) {
				return;
			}
			var motionController = m_charaMotionCtrlList.Find( ctrl => { return ctrl.fieldCharacter == obj; } );
			if( motionController != null ) {
				motionController.FadeEffect( MotionDataId, time, 0f, 1f );
			}
		}
                
                /// <summary>
                /// Plays an effect described by a data row, choosing separate reference nodes for
                /// position, angle and scale, and optionally makes the effect trace those nodes.
                /// </summary>
                private static RenderEffectUnit PlayEffectData(MstEffectData.Param effectData, EventObject character, EventObject targetCharacter, EffectParent nodePosType, EffectParent nodeAngleType, EffectParent nodeScaleType)
		{
			if(effectData == null) return null;

			Transform node = null;
			Vector3 posOffset = Vector3.zero;
			bool is2d = false;
			switch( nodePosType )
			{
				// None and User use the user's model node named in the row; Target uses the
				// target's node when a target is given; Distortion2d uses the 2D distortion
				// object's position and marks the effect as 2D.
				case EffectParent.None:
				case EffectParent.User:
					node = character.prefabModel.transform.FindInChildren(effectData.m_startPositionNode);
				break;
				case EffectParent.Target:
					node = targetCharacter == null ? node : targetCharacter.transform.FindInChildren(effectData.m_startPositionNode);
				break;
				case EffectParent.Distortion2d:
					posOffset = RenderManager.CameraManager.distortion2D.transform.position;
					is2d = true;
				break;
			}

			// Any unresolved position node falls back to the user's model root, including in the
			// Distortion2d case.
			if(node == null)
			{
				node = character.prefabModel.transform;
			}

			// Except for Distortion2d, the base position is the chosen node's world position.
			if( nodePosType != EffectParent.Distortion2d ) {
				posOffset = node.position;
			} 

			// The row's position offset is applied with the node's Euler angles through
			// Common.AddLocalPositionOffset; the raw offset is kept as localPos for tracing.
			var worldPos = Common.AddLocalPositionOffset(
				posOffset, 
				node == null ? Common.VECTOR3_ZERO : node.eulerAngles,
				effectData.m_posX, effectData.m_posY, effectData.m_posZ);
			var localPos = new Vector3(effectData.m_posX, effectData.m_posY, effectData.m_posZ);
			Transform angleNode = null;
			switch( nodeAngleType )
			{
				case EffectParent.None:
				case EffectParent.User:
					angleNode = character.prefabModel.transform.FindInChildren(effectData.m_startAngleNode);
				break;
				case EffectParent.Target:
					angleNode = targetCharacter == null ? angleNode : targetCharacter.transform.FindInChildren(effectData.m_startAngleNode);
				break;
				case EffectParent.CenterScreen:
				break;
			}

			// Angle resolution mirrors position: CenterScreen and unresolved nodes fall back to
			// the user's model root.
			if(angleNode == null)
			{
				angleNode = character.prefabModel.transform;
			}

			Vector3 angle = angleNode == null ? Common.VECTOR3_ZERO : angleNode.eulerAngles;
			var offsetAngle = new Vector3(effectData.m_angleX, effectData.m_angleY, effectData.m_angleZ);
			// The row's angles are added component-wise to the node's world Euler angles.
			angle = angle + offsetAngle; 
			Transform scaleNode = null;
			// Only None and Target pick a scale node; User, CenterScreen and a missing target all
			// end at the user's model root.
			switch( nodeScaleType )
			{
				case EffectParent.None:
					scaleNode = character.prefabModel.transform;
				break;
				case EffectParent.Target:
					scaleNode = targetCharacter == null ? null : targetCharacter.prefabModel.transform;
				break;
				case EffectParent.CenterScreen:
				break;
			}

			if(scaleNode == null)
			{
				scaleNode = character.prefabModel.transform;
			}

			Vector3 localScale = scaleNode == null ? Common.VECTOR3_ONE : scaleNode.localScale;
			var scale = effectData.m_scale;
			// The row's scale multiplies every axis equally; for example a node scale of 1, 2, 1
			// with a scale of 2 gives 2, 4, 2.
			localScale *= scale;
			// Only 2D effects get a parent, the distortion object; others play unparented at the
			// computed world pose.
			var trans2d = is2d ? RenderManager.CameraManager.distortion2D.transform : null;
			var effectUnit = SingletonMonoBehaviour<EffectManager>.instance.Play(effectData.m_effectName, trans2d,
				worldPos,
				angle,
				localScale,
				null);

			if(effectUnit != null)
			{
				// Each trace flag passes its node, or null when off; scale tracing always follows
				// the user's model root regardless of nodeScaleType.
				if( effectData.m_tracePosition || effectData.m_traceAngle || effectData.m_traceScale )
				{
					SingletonMonoBehaviour<EffectManager>.instance.Trace(
						effectUnit,
						effectData.m_tracePosition ? node : null,
						effectData.m_traceAngle ? angleNode : null,
						effectData.m_traceScale ? character.prefabModel.transform : null,
						localPos,
						offsetAngle,
						new Vector3(scale, scale, scale));
				}
			}

			return effectUnit;
		}

		/// <summary>
		/// キャラクターにマナエフェクトを表示する.
		/// </summary>
		/// <returns></returns>
		/// <param name="id">キャラクターID</param>
		/// <param name="effectId">エフェクトID</param>
		/// <param name="index">index</param>
		/// <param name="offsetPosX">X軸オフセット座標</param>
		/// <param name="offsetPosY">Y軸オフセット座標</param>
		/// <param name="seId">再生するSEのID</param>
		public void PlayManp(string id, string effectId, int index = 0, float offsetPosX = 0f, float offsetPosY = 0f, int seId = -1)
		{
			// A missing character still plays the effect, at the origin plus the offsets and with
			// no parent.
			FieldCharacter character = FindCharacter(id, index);
			Transform statusPos = null;

			if(character != null)
			{
				statusPos = character.transform.FindInChildren("PG_STATUS_01");
			}

			// The offsets are added along world right and up from the status node's world
			// position, or from the origin when that node is missing.
			Vector3 pos = statusPos != null ? statusPos.position : Common.VECTOR3_ZERO;
			pos += Vector3.right * offsetPosX + Vector3.up * offsetPosY;
			// The point is converted into the character's local space because PlayEffect treats x,
			// y, z as local when a parent is given; z is dropped and passed as 0.
			if(character != null) pos = character.transform.InverseTransformPoint(pos);

			PlayEffect(effectId, pos.x, pos.y, 0f, index: index, parent: character != null ? character.transform : null);
			// Only a positive seId plays a sound, so the default -1 and 0 play none.
			if( seId > 0 ) {
				PlaySystemSe( seId );
			}
		}

		/// <summary>
		/// ギミックをON状態にする
		/// </summary>
		/// <param name="id">ギミックのID</param>
		/// <param name="isAnimation">ギミックの動作するかどうか</param>
		public void GimmickOn(string id, int isAnimation = 1)
		{			
			// Gimmicks are always looked up with index 0; objects that are not FieldGimmick are
			// ignored.
			FieldGimmick gimmick = FindObject(id, 0) as FieldGimmick;
			if(gimmick == null) return;
			gimmick.SetOn(isAnimation > 0);
		}

		/// <summary>
		/// ギミックをOFF状態にする
		/// </summary>
		/// <param name="id">ギミックのID</param>
		/// <param name="isAnimation">ギミックの動作するかどうか</param>
		public void GimmickOff(string id, int isAnimation = 1)
		{
			FieldGimmick gimmick = FindObject(id, 0) as FieldGimmick;
			if(gimmick == null) return;
			
			// A patrol gimmick that isInvalid is left untouched; otherwise its faint state is
			// written to save data by placementId before it is switched off.
			var gimmickPatrol = gimmick as FieldGimmickPatrol;
			if(gimmickPatrol != null)
			{
				if(gimmickPatrol.isInvalid) 
				{
					return;
				}
				SingletonMonoBehaviour<SaveDataManager>.instance.SetPatrolFaint(gimmickPatrol.placementId, true);
			}
			gimmick.SetOff(isAnimation > 0);
		}

		/// <summary>
        /// 逆召喚演出
        /// </summary>
        /// <param name="id">対象のID</param>
        public void ReverseGenerateSystem(string id, int index = 0)
        {
            // The object is added to m_LostObjectList at once, before the dissolve coroutine
            // starts.
            EventObject obj = FindObject(id, index);
            if(obj == null) return;

            m_LostObjectList.SafeAdd(obj);

            StartCoroutine(ReverseGenerateSystemCoroutine(id, obj));
        }

        private IEnumerator ReverseGenerateSystemCoroutine(string id, EventObject obj)
        {
            // When a lost-present key exists, NPCs and enemies found under it are passed to the
            // list overload of ReverseGenerateSystem before this object's dissolve begins.
            var key = GetGameFlowKeyLostPresentId();
            if( !key.IsNullOrEmpty() ) {
                var charaList = SingletonMonoBehaviour<FieldNpcManager>.instance.FindFromKeyPresentId( key );
                ReverseGenerateSystem( charaList );
                charaList = SingletonMonoBehaviour<FieldEnemyManager>.instance.FindFromKeyPresentId( key );
                ReverseGenerateSystem( charaList );
            }
            //演出で動作を止められても止まらない様に
            {
                var seIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySeLoop( 686 );
                // The looping sound starts before the dissolve and stops only after the dissolve
                // coroutine completes, so it covers the whole fade.
                yield return StartCoroutine(obj.StartGeneShaderAnimationCoroutine(null, RenderUtility.DissolveFadeType.FadeOut, 0.5f, 0.5f));
                SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop( seIndex, 1000 );
            }
            // After the fade the object is released, its release key for this id is saved, and its
            // animation resumed; characters start wandering again and gimmicks are switched on
            // with animation.
            obj.DisableGeneShader();

            //逆召喚したオブジェクトを出して動作を止めない
            obj.SetLostRelease();

            SingletonMonoBehaviour<SaveDataManager>.instance.SetLostObjectReleaseKey( id, true );

            obj.AnimationResume();

            var chara = obj as FieldCharacter;
            if(chara != null)
            {
                chara.EnableWandering();
            }

            var gimmick = obj as FieldGimmick;
            if(gimmick != null)
            {
                gimmick.SetOn(true);
            }
        }
	}
}
