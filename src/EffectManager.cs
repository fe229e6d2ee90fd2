/*
 * Plays pooled visual effects by prefab name and tracks each running instance until it ends.
 * LoadAndPooling loads a prefab through ResourcesManager, files it in one of three dictionaries by
 * load category and pool size, and may build an ObjectPoolManager pool. Play takes an instance
 * from that pool, places and replays it, and registers an EffectInfo in the managed list. Update,
 * Stop and a unit's destroy callback take entries out of that list; Update and Stop also run the
 * finish callback and return the instance to its pool. Move, trace and fade requests find entries
 * by instance ID or prefab name and drive controller components added to the effect on demand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Assertions;


namespace Garveto
{
	public class EffectManager : SingletonMonoBehaviour<EffectManager>
	{
		/// <summary>
		/// Prefabs loaded as Static with no pool; UnloadAndClearPool removes their pool but keeps
		/// the prefab entry.
		/// </summary>
		Dictionary<string, GameObject> m_effectPrefabDicResidentRes = new Dictionary<string, GameObject>();
		/// <summary>
		/// Prefabs loaded as Static with a positive pool size; UnloadAndClearPool leaves these
		/// alone and only calls its callback.
		/// </summary>
		Dictionary<string, GameObject> m_effectPrefabDicResidentResAndPool = new Dictionary<string, GameObject>();
		/// <summary>
		/// Prefabs loaded under any other category; unloading removes the pool, drops the entry and
		/// unloads the asset.
		/// </summary>
		Dictionary<string, GameObject> m_effectPrefabDic = new Dictionary<string, GameObject>();
		/// <summary>
		/// Record tying one played effect instance to its prefab name, finish callback and the
		/// helper controllers created for it.
		/// </summary>
		public class EffectInfo
		{
			private string m_effectPrefabName;
			public string effectPrefabName { get { return m_effectPrefabName; } }
			private RenderEffectUnit m_effectUnit;
			public RenderEffectUnit effectUnit { get { return m_effectUnit; } }
			private System.Action m_callbackFinish;
			public System.Action callbackFinish { get { return m_callbackFinish; } }

			private TransformMoveController m_transformMoveCtrl;
			/// <summary>
			/// Takes the component from the effect's GameObject, or adds one, on first use and
			/// caches it; ReturnToPool resets only controllers reached through these getters.
			/// </summary>
			public TransformMoveController transMoveCtrl
			{
				get
				{
					if (m_transformMoveCtrl == null)
					{
						m_transformMoveCtrl = this.effectUnit.gameObject.GetComponent<TransformMoveController>();
						if (m_transformMoveCtrl == null)
						{
							m_transformMoveCtrl = this.effectUnit.gameObject.AddComponent<TransformMoveController>();
						}
					}
					return m_transformMoveCtrl;
				}
			}

			private TransformTraceController m_transformTraceCtrl;
			/// <summary>
			/// Same fetch-or-add caching as transMoveCtrl.
			/// </summary>
			public TransformTraceController transformTraceCtrl
			{
				get
				{
					if (m_transformTraceCtrl == null)
					{
						m_transformTraceCtrl = this.effectUnit.gameObject.GetComponent<TransformTraceController>();
						if (m_transformTraceCtrl == null)
						{
							m_transformTraceCtrl = this.effectUnit.gameObject.AddComponent<TransformTraceController>();
						}
					}
					return m_transformTraceCtrl;
				}
			}

			private EffectTraceCharaAlphaController m_charaAlphaTraceCtrl;
			public EffectTraceCharaAlphaController charaAlphaTraceCtrl
			{
				get
				{
					if (m_charaAlphaTraceCtrl == null)
					{
						m_charaAlphaTraceCtrl = this.effectUnit.gameObject.GetComponent<EffectTraceCharaAlphaController>();
						if (m_charaAlphaTraceCtrl == null)
						{
							m_charaAlphaTraceCtrl = this.effectUnit.gameObject.AddComponent<EffectTraceCharaAlphaController>();
						}
					}
					return m_charaAlphaTraceCtrl;
				}
			}

			private EffectColorController m_colorController;
			public EffectColorController colorController
			{
				get
				{
					if (m_colorController == null)
					{
						m_colorController = this.effectUnit.gameObject.GetComponent<EffectColorController>();
						if (m_colorController == null)
						{
							// Only a newly added color controller is initialized with the unit;
							// one already on the object is used as it is.
							m_colorController = this.effectUnit.gameObject.AddComponent<EffectColorController>();
							m_colorController.Initialize(m_effectUnit);
						}
					}
					return m_colorController;
				}
			}

			public EffectInfo(string effectPrefabName, RenderEffectUnit effectUnit, System.Action callbackFinish)
			{
				m_effectPrefabName = effectPrefabName;
				m_effectUnit = effectUnit;
				m_callbackFinish = callbackFinish;
			}

			/// <summary>
			/// Cancels move and spin, clears both traces and stops any fade, so a pooled instance
			/// carries none of them into its next Play, then gives the transform back to
			/// ObjectPoolManager.
			/// </summary>
			public void ReturnToPool()
			{
				if (m_transformMoveCtrl != null)
				{
					m_transformMoveCtrl.MoveCancel();
					m_transformMoveCtrl.SpinCancel();
				}
				if (m_transformTraceCtrl != null)
				{
					m_transformTraceCtrl.ClearTrace();
				}
				if (m_charaAlphaTraceCtrl != null)
				{
					m_charaAlphaTraceCtrl.ClearTrace();
				}
				if (m_colorController != null)
				{
					m_colorController.Stop();
				}

				SingletonMonoBehaviour<ObjectPoolManager>.instance.ReturnToPool(this.effectUnit.transform);
			}
		}
		/// <summary>
		/// Effects started by Play that have not yet finished, been stopped or been destroyed;
		/// entries are matched by their RenderEffectUnit.
		/// </summary>
		private List<EffectInfo> m_manageEffectList = new List<EffectInfo>();

		/// <summary>
		/// Listeners called with the effect's GameObject when an entry enters or leaves the managed
		/// list.
		/// </summary>
		List<System.Action<GameObject>> m_onAddList = new List<System.Action<GameObject>>(4);
		List<System.Action<GameObject>> m_onDeleteList = new List<System.Action<GameObject>>(4);


		private void Update()
		{
			if (OtherExtension.IsNullOrEmpty(m_manageEffectList))
			{
				return;
			}

			// Walks backwards because Remove deletes from the list inside the loop; an entry that
			// has stopped playing and is marked isDiscard gets its finish callback, goes back to
			// the pool and leaves the list.
			for (int i = m_manageEffectList.Count - 1; i >= 0; i--)
			{
				if (!m_manageEffectList[i].effectUnit.isPlaying && m_manageEffectList[i].effectUnit.isDiscard)
				{
					EffectInfo info = m_manageEffectList[i];
					info.callbackFinish.Call();

					info.ReturnToPool();
					this.Remove(info.effectUnit);
				}
			}
		}

		private void Add(string effectPrefabName, RenderEffectUnit effectUnit, System.Action callbackFinish)
		{
			// Add listeners run before the record is created.
			int onAddLength = m_onAddList.Count;
			for (int i = 0; i < onAddLength; i++)
			{
				m_onAddList[i].Call(effectUnit.gameObject);
			}
			EffectInfo addInfo = new EffectInfo(effectPrefabName, effectUnit, callbackFinish);
			// If the unit is destroyed this only removes its entry: no finish callback runs and
			// nothing goes back to the pool.
			addInfo.effectUnit.SetDestroyCallBack(() =>
			{
				this.Remove(addInfo.effectUnit);
			});
			m_manageEffectList = m_manageEffectList.SafeAdd(addInfo, 64);
		}

		private void Remove(RenderEffectUnit effectUnit)
		{
			int onDeleteLength = m_onDeleteList.Count;
			for (int i = 0; i < onDeleteLength; i++)
			{
				m_onDeleteList[i].Call(effectUnit.gameObject);
			}

			// Removes every entry holding this unit, so a unit listed twice leaves entirely.
			m_manageEffectList.RemoveAll(x => x.effectUnit == effectUnit);
		}

		/// <summary>
		/// 再生中エフェクトリスト取得
		/// </summary>
		private List<EffectInfo> GetManageList(string effectPrefabName, bool isPlaying = false)
		{
			// With isPlaying left false this returns only entries of the prefab that are not
			// playing; the Move, Trace and fade overloads by name pass true.
			return m_manageEffectList.FindAll(
				info => info.effectPrefabName == effectPrefabName
				&& info.effectUnit.isPlaying == isPlaying
			);
		}

		/// <summary>
		/// 再生中・未再生のエフェクトリスト取得
		/// </summary>
		private List<EffectInfo> GetManageListAll(string effectPrefabName)
		{
			// Matches entries whether playing or not; Stop by name relies on this.
			return m_manageEffectList.FindAll(
				info => info.effectPrefabName == effectPrefabName
			);
		}

		/// <summary>
		/// ロードとオブジェクトプール作成
		/// </summary>
		public void LoadAndPooling(string effectPrefabName, int poolNum, System.Action<string, bool> finishCallBack = null, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Dynamic)
		{
			// Runs as a coroutine on this component; finishCallBack later receives the loaded path
			// and true, or false on an empty name or a missing asset.
			StartCoroutine(LoadAndPoolingCoroutine(effectPrefabName, poolNum, finishCallBack, loadCategory));
		}

		private IEnumerator LoadAndPoolingCoroutine(string effectPrefabName, int poolNum, System.Action<string, bool> finishCallBack, ResourcesLoadCategory loadCategory)
		{
			if (effectPrefabName.IsNullOrEmpty())
			{
				// An empty name reports failure with a null path and loads nothing.
				finishCallBack.Call(null, false);
				yield break;
			}

			//ロード
			yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadEffect(effectPrefabName,
				(string filePath, GameObject asset) =>
				{
				//ロードしたアセットを保持
				if (asset != null)
				{
					// If the name is already filed, the new asset replaces it in the dictionary
					// that holds it, so the category and pool size of the first load decide where
					// the name lives.
					if (m_effectPrefabDicResidentRes.ContainsKey(effectPrefabName))
					{
						m_effectPrefabDicResidentRes[effectPrefabName] = asset;
					}
					else if (m_effectPrefabDicResidentResAndPool.ContainsKey(effectPrefabName))
					{
						m_effectPrefabDicResidentResAndPool[effectPrefabName] = asset;
					}
					else if (m_effectPrefabDic.ContainsKey(effectPrefabName))
					{
						m_effectPrefabDic[effectPrefabName] = asset;
					}
					else
					{
						// Example: Static with poolNum 3 goes to
						// m_effectPrefabDicResidentResAndPool, Static with poolNum 0 to
						// m_effectPrefabDicResidentRes, Dynamic with any poolNum to
						// m_effectPrefabDic.
						if (loadCategory == ResourcesLoadCategory.Static)
						{
							if (poolNum > 0)
							{
								m_effectPrefabDicResidentResAndPool.Add(effectPrefabName, asset);
							}
							else
							{
								m_effectPrefabDicResidentRes.Add(effectPrefabName, asset);
							}
						}
						else
						{
							m_effectPrefabDic.Add(effectPrefabName, asset);
						}
					}

						//オブジェクトプール作成
						if (poolNum > 0)
					{
						// With a positive pool size, success is reported only once CreatePool
						// calls back.
						SingletonMonoBehaviour<ObjectPoolManager>.instance.CreatePool(asset, poolNum, 5,
							() =>
							{
								finishCallBack.Call(filePath, true);
							}
						);
					}
					else
					{
						finishCallBack.Call(filePath, true);
					}
				}
				else
				{
					// A null asset leaves every dictionary unchanged.
					finishCallBack.Call(filePath, false);
				}
			}, loadCategory
			);

			yield break;
		}

		/// <summary>
		/// アンロードとオブジェクトプール解放
		/// </summary>
		public void UnloadAndClearPool(string effectPrefabName, int destroyLimitAtFrame = -1, System.Action finishCallBack = null)
		{
			//指定エフェクトを全て停止
			this.Stop(effectPrefabName);

			// The dictionary holding the name picks the work: resident-with-pool names keep pool
			// and prefab, resident names lose only their pool, other names lose pool, entry and
			// asset, and unknown names just get the callback.
			if (m_effectPrefabDicResidentResAndPool.ContainsKey(effectPrefabName))
			{
				finishCallBack.Call();
			}
			else if (m_effectPrefabDicResidentRes.ContainsKey(effectPrefabName))
			{
				//オブジェクトプール削除（オブジェクトプールのリソースはアンロードしない）
				SingletonMonoBehaviour<ObjectPoolManager>.instance.RemoveObjectPool(m_effectPrefabDicResidentRes[effectPrefabName], destroyLimitAtFrame, finishCallBack);
			}
			else if (m_effectPrefabDic.ContainsKey(effectPrefabName))
			{
				//オブジェクトプール削除
				SingletonMonoBehaviour<ObjectPoolManager>.instance.RemoveObjectPool(m_effectPrefabDic[effectPrefabName], destroyLimitAtFrame, () =>
				{
					//アンロード
					m_effectPrefabDic[effectPrefabName] = null;
					// Runs inside the RemoveObjectPool callback, so the asset is unloaded only
					// after its pool is gone.
					m_effectPrefabDic.Remove(effectPrefabName);
					SingletonMonoBehaviour<ResourcesManager>.instance.UnloadEffect(effectPrefabName);

					finishCallBack.Call();
				});
			}
			else
			{
				finishCallBack.Call();
			}
		}

		/// <summary>
		/// オブジェクトプールにあるすべてのエフェクトをアンロードとオブジェクトプール解放
		/// </summary>
		public void UnloadAndClearPoolAll()
		{
			// Gathers names from the resident and dynamic dictionaries; names in
			// m_effectPrefabDicResidentResAndPool are not visited.
			List<string> keyList = m_effectPrefabDicResidentRes.Keys.ToList();
			keyList.AddRange(m_effectPrefabDic.Keys.ToList());
			for (int i = 0; i < keyList.Count; i++)
			{
				UnloadAndClearPool(keyList[i]);
			}
		}

		/// <summary>
		/// 再生
		/// </summary>
		public RenderEffectUnit Play(string effectPrefabName, Transform parent, Vector3 localPosition, Vector3? localAngle = null, Vector3? localScale = null, System.Action callbackFinish = null)
		{
			// An empty name returns null without calling callbackFinish, while a failed pool fetch
			// below does call it.
			if (effectPrefabName.IsNullOrEmpty()) return null;

			//エフェクト取得
			RenderEffectUnit renderEffectUnit = GetFromPool(effectPrefabName);
			if (renderEffectUnit == null)
			{
				callbackFinish.Call();
				return null;
			}

			//初期化
			if (parent == null)
			{
				// With no parent the effect goes under this manager; passing false keeps the
				// values set below as local ones.
				renderEffectUnit.transform.SetParent(this.transform, false);
			}
			else
			{
				renderEffectUnit.transform.SetParent(parent, false);
			}
			renderEffectUnit.transform.localPosition = localPosition;
			// Missing angle or scale fall back to zero rotation and unit scale, and alpha and
			// speed reset to 1, because a pooled instance may keep values from its last use.
			renderEffectUnit.transform.localEulerAngles = localAngle ?? Common.VECTOR3_ZERO;
			renderEffectUnit.transform.localScale = localScale ?? Common.VECTOR3_ONE;

			renderEffectUnit.alpha = 1f;
			renderEffectUnit.speed = 1f;

			//エフェクト再生
			renderEffectUnit.Replay();
			// Registered after Replay, so add listeners receive an effect that is already playing.
			Add(effectPrefabName, renderEffectUnit, callbackFinish);

			return renderEffectUnit;
		}

		private RenderEffectUnit GetFromPool(string effectPrefabName)
		{
			// Returns null unless at least one of the three dictionaries holds a non-null prefab
			// for the name.
			if (!m_effectPrefabDicResidentRes.ContainsKey(effectPrefabName) || m_effectPrefabDicResidentRes[effectPrefabName] == null)
			{
				if (!m_effectPrefabDicResidentResAndPool.ContainsKey(effectPrefabName) || m_effectPrefabDicResidentResAndPool[effectPrefabName] == null)
				{
					if (!m_effectPrefabDic.ContainsKey(effectPrefabName) || m_effectPrefabDic[effectPrefabName] == null)
					{
						return null;
					}
				}
			}

			Transform retInstance = null;
			// Checked in the same order as above; the first dictionary containing the name
			// supplies the pool key.
			if (m_effectPrefabDicResidentRes.ContainsKey(effectPrefabName))
			{
				retInstance = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool(m_effectPrefabDicResidentRes[effectPrefabName]);
			}
			else if (m_effectPrefabDicResidentResAndPool.ContainsKey(effectPrefabName))
			{
				retInstance = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool(m_effectPrefabDicResidentResAndPool[effectPrefabName]);
			}
			else if (m_effectPrefabDic.ContainsKey(effectPrefabName))
			{
				retInstance = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool(m_effectPrefabDic[effectPrefabName]);
			}
			// A pooled object without a RenderEffectUnit yields null; otherwise reuseFlag is set
			// before the unit is handed out.
			RenderEffectUnit unit = (retInstance != null) ? retInstance.GetComponent<RenderEffectUnit>() : null;
			if (unit == null) return null;
			unit.reuseFlag = true;
			return unit;
		}

		/// <summary>
		/// 停止
		/// </summary>
		public void Stop(RenderEffectUnit effectUnit)
		{
			if (effectUnit == null) { return; }

			// Works by instance ID, so only effects still in the managed list are affected.
			this.Stop(effectUnit.GetInstanceID());
		}
		/// <summary>
		/// InstanceIDで停止
		/// </summary>
		public void Stop(int instanceId)
		{
			EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return; }

			// Finish callback, pool return and removal wait until the unit reports its stop is
			// done; the entry stays in the list until then.
			info.effectUnit.Stop(() =>
			{
				info.callbackFinish.Call();
				info.ReturnToPool();
				this.Remove(info.effectUnit);
			});
		}
		/// <summary>
		/// エフェクト名で停止
		/// </summary>
		public void Stop(string effectPrefabName)
		{
			// Stops every entry of the name, playing or not, with the same deferred cleanup as the
			// ID overload.
			List<EffectInfo> effectList = GetManageListAll(effectPrefabName);
			if (effectList.IsNullOrEmpty()) { return; }

			for (int i = 0; i < effectList.Count; i++)
			{
				EffectInfo info = effectList[i];
				info.effectUnit.Stop(() =>
				{
					info.callbackFinish.Call();
					info.ReturnToPool();
					this.Remove(info.effectUnit);
				});
			}
		}
		public void Stop(List<string> effectNameList)
		{
			// A null or empty list does nothing; otherwise each name is stopped in order.
			if(OtherExtension.IsNullOrEmpty(effectNameList))
			{
				return;
			}

			for (int i = 0; i < effectNameList.Count; i++)
			{
				this.Stop(effectNameList[i]);
			}
		}

		/// <summary>
		/// 移動
		/// </summary>
		public void Move(RenderEffectUnit effectUnit, float speed, float toX, float toY, float toZ)
		{
			// Expects a non-null unit, since GetInstanceID is called without a check.
			this.Move(effectUnit.GetInstanceID(), speed, toX, toY, toZ);
		}
		/// <summary>
		/// InstanceIDで移動
		/// </summary>
		public void Move(int instanceId, float speed, float toX, float toY, float toZ)
		{
			EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return; }

			// Starts a linear-eased move toward the given point at the given speed; an unknown ID
			// is ignored.
			info.transMoveCtrl.MoveToPos(speed, new Vector3(toX, toY, toZ), null, null, true, false, null, null, Ease.Linear);
		}
		/// <summary>
		/// エフェクト名で移動
		/// </summary>
		public void Move(string effectPrefabName, float speed, float toX, float toY, float toZ)
		{
			// Only playing instances of the prefab are moved.
			List<EffectInfo> effectList = GetManageList(effectPrefabName, true);
			if (effectList.IsNullOrEmpty()) { return; }

			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].transMoveCtrl.MoveToPos(speed, new Vector3(toX, toY, toZ), null, null, true, false, null, null, Ease.Linear);
			}
		}

		/// <summary>
		/// 移動中か
		/// </summary>
		public bool IsMoving(RenderEffectUnit effectUnit)
		{
			return this.IsMoving(effectUnit.GetInstanceID());
		}
		/// <summary>
		/// InstanceIDで移動中か
		/// </summary>
		public bool IsMoving(int instanceId)
		{
			EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return false; }

			// True while either a move or a spin runs; the lookup adds a move controller if the
			// effect had none.
			return info.transMoveCtrl.moving || info.transMoveCtrl.spinning;
		}

		/// <summary>
		/// 追従
		/// </summary>
		public void Trace(RenderEffectUnit effectUnit, Transform tracePositionTarget, Transform traceAngleTarget, Transform traceScaleTarget, Vector3 posOffset, Vector3 angleOffset, Vector3 scaleOffset)
		{
			this.Trace(effectUnit.GetInstanceID(), tracePositionTarget, traceAngleTarget, traceScaleTarget, posOffset, angleOffset, scaleOffset);
		}
		/// <summary>
		/// InstanceIDで追従
		/// </summary>
		public void Trace(int instanceId, Transform tracePositionTarget, Transform traceAngleTarget, Transform traceScaleTarget, Vector3 posOffset, Vector3 angleOffset, Vector3 scaleOffset)
		{
			EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return; }

			// Each kind of tracing is enabled only when its target is non-null; passing only a
			// position target follows position and leaves angle and scale alone.
			info.transformTraceCtrl.StartTrace(tracePositionTarget, traceAngleTarget, traceScaleTarget, posOffset, angleOffset, scaleOffset, tracePositionTarget != null, traceAngleTarget != null, traceScaleTarget != null, false);
		}
		public void Trace(string effectPrefabName, Transform tracePositionTarget, Transform traceAngleTarget, Transform traceScaleTarget, Vector3 posOffset, Vector3 angleOffset, Vector3 scaleOffset)
		{
			List<EffectInfo> effectList = GetManageList(effectPrefabName, true);
			if (effectList.IsNullOrEmpty()) { return; }

			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].transformTraceCtrl.StartTrace(tracePositionTarget, traceAngleTarget, traceScaleTarget, posOffset, angleOffset, scaleOffset, tracePositionTarget != null, traceAngleTarget != null, traceScaleTarget != null, false);
			}
		}

		/// <summary>
		/// 追従中か
		/// </summary>
		public bool IsTracing(RenderEffectUnit effectUnit)
		{
			return this.IsTracing(effectUnit.GetInstanceID());
		}
		/// <summary>
		/// InstanceIDで追従中か
		/// </summary>
		public bool IsTracing(int instanceId)
		{
			EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return false; }

			// Reading tracing adds a trace controller to an effect that had none.
			return info.transformTraceCtrl.tracing;
		}

		/// <summary>
		/// キャラのアルファ値に追従
		/// </summary>
		public void TraceCharaAlpha(RenderEffectUnit effectUnit, FieldCharacter fieldChara)
		{
			this.TraceCharaAlpha(effectUnit.GetInstanceID(), fieldChara);
		}
		/// <summary>
		/// キャラのアルファ値に追従
		/// </summary>
		public void TraceCharaAlpha(int instanceId, FieldCharacter fieldChara)
		{
			EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return; }

			// The alpha trace runs until ReturnToPool clears it.
			info.charaAlphaTraceCtrl.StartTrace(fieldChara);
		}

		/// <summary>
		/// α値フェード開始
		/// </summary>
		public void AlphaFade(RenderEffectUnit effectUnit, float fromA, float toA, float time, System.Action<RenderEffectUnit> finishCallback = null)
		{
			this.AlphaFade(effectUnit.GetInstanceID(), fromA, toA, time, finishCallback);
		}
		/// <summary>
		/// α値フェード開始
		/// </summary>
		public void AlphaFade(int instanceId, float fromA, float toA, float time, System.Action<RenderEffectUnit> finishCallback = null)
		{
			EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return; }

			// First use adds and initializes a color controller; finishCallback is passed on to
			// SetFade.
			info.colorController.SetFade(fromA, toA, time, finishCallback);
		}
		public void AlphaFade(string effectPrefabName, float fromA, float toA, float time, System.Action<RenderEffectUnit> finishCallback = null)
		{
			List<EffectInfo> effectList = GetManageList(effectPrefabName, true);
			if (effectList.IsNullOrEmpty()) { return; }

			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].colorController.SetFade(fromA, toA, time, finishCallback);
			}
		}

		/// <summary>
		/// α値フェード停止
		/// </summary>
		public void StopAlphaFade(RenderEffectUnit effectUnit)
		{
			this.StopAlphaFade(effectUnit.GetInstanceID());
		}
		/// <summary>
		/// α値フェード停止
		/// </summary>
		public void StopAlphaFade(int instanceId)
		{
			EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return; }

			info.colorController.Stop();
		}
		public void StopAlphaFade(string effectPrefabName)
		{
			List<EffectInfo> effectList = GetManageList(effectPrefabName, true);
			if (effectList.IsNullOrEmpty()) { return; }

			for (int i = 0; i < effectList.Count; i++)
			{
				effectList[i].colorController.Stop();
			}
		}

		/// <summary>
		/// α値フェード中か
		/// </summary>
		public bool IsAlphaFading(RenderEffectUnit effectUnit)
		{
			return this.IsAlphaFading(effectUnit.GetInstanceID());
		}
		/// <summary>
		/// α値フェード中か
		/// </summary>
		public bool IsAlphaFading(int instanceId)
		{
			EffectManager.EffectInfo info = m_manageEffectList.FirstOrDefault(i => i.effectUnit != null && i.effectUnit.GetInstanceID() == instanceId);
			if (info == null) { return false; }

			// Reading isAnimation adds a color controller when absent.
			return info.colorController.isAnimation;
		}

		public void SetCallback(System.Action<GameObject> onAdd, System.Action<GameObject> onDelete)
		{
			// Add and delete listeners are stored as a pair; DeleteCallback takes the same pair to
			// remove them.
			m_onAddList.SafeAdd(onAdd, 64);
			m_onDeleteList.SafeAdd(onDelete, 64);
		}

		public void DeleteCallback(System.Action<GameObject> onAdd, System.Action<GameObject> onDelete)
		{
			// Removes every equal delegate, so a listener added twice is dropped in one call.
			m_onAddList.RemoveAll((item => item == onAdd));
			m_onDeleteList.RemoveAll((item => item == onDelete));
		}
	}
}
