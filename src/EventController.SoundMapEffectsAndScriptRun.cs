/*
 * Gives event scripts their commands for lost-object save flags, character weapons and equipment,
 * BGM, sound effects, footsteps, rain, fog, albedo and ripple effects, animations, end credits,
 * and dungeon and colosseum menus, and it also runs events. The string overload of Run builds an
 * NLua interpreter, registers functions, loads the event file as global Func, runs the common and
 * coroutine modules, then keeps calling the coroutine function and reads its first return value as
 * a wait instruction. The other Run overloads run conversations, party chats and forced map-jump
 * questions, and all of them set isRunning while active. Rain, fog and albedo each keep one
 * coroutine field, so a new request stops the previous blend of the same kind. EventManager holds
 * the state that calls share: a saved lost-object ID and its release state, and the SE volume from
 * before the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NLua;
using UnityEngine;
using UnityEngine.UI;
using static Garveto.ExcelDefine;

namespace Garveto
{
	/// <summary>
	/// イベント・コントローラ.
	/// </summary>
	public partial class EventController : PauseMonoBehaviour
	{
		/// <summary>
		/// リリースシステム逆生成.
		/// </summary>
		/// <typeparam name="T">オブジェクトタイプ.</typeparam>
		/// <param name="obj">オブジェクト.</param>
		private void ReverseGenerateSystem<T>(List<T> obj) where T : EventObject
		{
			// A null or empty list does nothing, and no coroutine is started.
			if (obj.IsNullOrEmpty() == false)
			{
				for (int i = 0; i < obj.Count; ++i)
				{
					// Copying the element into a local inside the loop gives each lambda its own
					// object to capture. Capturing i instead would make every callback read the
					// final index.
					T targetObj = obj[i];
					// Runs only after the dissolve fade-out finishes. It turns the dissolve shader
					// off, marks the object as released and resumes its animation. Only objects
					// that are FieldCharacter also get wandering turned back on.
					Action completeCallback = () =>
						{
							targetObj.DisableGeneShader();
							targetObj.SetLostRelease();
							targetObj.AnimationResume();

							FieldCharacter targetCharacter = targetObj as FieldCharacter;
							if (targetCharacter != null)
							{
								targetCharacter.EnableWandering();
							}
						};

					// Every object gets its own coroutine, and all of them run in parallel. The
					// method returns at once and does not wait for any fade to finish.
					StartCoroutine(
						targetObj.StartGeneShaderAnimationCoroutine(completeCallback, RenderUtility.DissolveFadeType.FadeOut, 0.5f, 0.5f));
				}
			}
		}

		#region イベント中のみ変更可能な GameData

		/// <summary>
		/// ロストオブジェクト取得情報設定.
		/// </summary>
		/// <param name="id">配置済みID.</param>
		/// <param name="isRelease">取得たらtrue:未取得ならfalse.</param>
		public void SetLostObjectReleaseInfo(string id, int isRelease)
		{
			// An ID with no placement entry is ignored, and neither the event flag nor the release
			// key is written.
			MstLostObjectPlacementData.Param param = MasterDataManager.instance.GetLostObjectPlacementDataFromId(id);
			if (param == null)
			{
				return;
			}

			// ロストオブジェクトの生成条件として、セーブデータのイベントフラグが参照されている可能性がある。
			// その場合は、ID単位で取得情報を保持しているだけでは生成数の取得が正しくできなくなるため、以下が必要。
			string lostFlag = param.m_lostFlag;
			// The event flag is written only when it counts as a generation flag. The release key
			// below is always written as a bool: any positive isRelease is true and zero or a
			// negative value is false, so 2 gives true and -1 gives false.
			if (SaveDataManager.instance.IsGenFlag(lostFlag))
			{
				// 取得判定に使用しているイベントフラグに、取得情報を設定する.
				SaveDataManager.instance.SetEventValue(lostFlag, isRelease);
			}

			// セーブデータ管理側はC#専用のBool型を要求しているが、ロストオブジェクトは
			// 他のオブジェクトと違いStateを持っていないので、int型をそのままBool型にキャスト出来ない.
			SaveDataManager.instance.SetLostObjectReleaseKey(id, isRelease > 0 ? true : false);
		}

		/// <summary>
		/// ロストオブジェクト取得情報を保存する.
		/// </summary>
		/// <param name="id">配置済みID.</param>
		public void SaveLostObjectReleaseInfo(string id)
		{
			// Takes a snapshot of the current release state into EventManager so that
			// WritingLostObjectReleaseInfo can write it back later through
			// SetLostObjectReleaseInfo.
			EventManager.instance.saveLostObjectId = id;
			EventManager.instance.saveLostObjectRelease = SaveDataManager.instance.IsLostObjectReleaseKey(id);
		}

		/// <summary>
		/// 保存したロストオブジェクト取得情報を書き込む.
		/// </summary>
		public void WritingLostObjectReleaseInfo()
		{
			string lostObjectId = EventManager.instance.saveLostObjectId;
			// Turns the saved bool back into the 1/0 int that SetLostObjectReleaseInfo expects, so
			// true becomes 1 and the release key ends up true again.
			int isRelease = EventManager.instance.saveLostObjectRelease ? 1 : 0;

			SetLostObjectReleaseInfo(lostObjectId, isRelease);

			// 保存した情報を書き込んだので、情報をクリアしておく.
			EventManager.instance.saveLostObjectId = null;
			EventManager.instance.saveLostObjectRelease = false;
		}
		#endregion // イベント中のみ変更可能な GameData

		#region 武器.

		/// <summary>
		/// 持っている武器を取得.
		/// </summary>
		/// <returns>武器アイテムID.</returns>
		/// <param name="id">キャラクターID.</param>
		/// <param name="index">個数判定のインデックス.</param>
		public string GetCurrentWeaponId(string id, int index = 0)
		{
			// index picks among characters that share the same ID. Each lookup step below returns
			// null as soon as something is missing.
			FieldCharacter characterObj = FindCharacter(id, index);
			if (characterObj == null)
			{
				return null;
			}

			CharacterParameter param = characterObj.GetParameter<CharacterParameter>();
			if (param == null)
			{
				return null;
			}

			// Matches the field character's parameter characterId against the saved party list. A
			// character that is not in that list has no saved equipment, so the method returns
			// null.
			PlayerParameter playerParam = SaveDataManager.instance.playerParameterList.Find(p => { return p.characterId.Equals(param.characterId) == true; });
			if (playerParam == null)
			{
				return null;
			}

			Item item = playerParam.GetEquipmentItem(EquipmentIndex.Weapon);
			if (item == null)
			{
				return null;
			}

			return item.itemId;
		}

		/// <summary>
		/// 武器変更.
		/// </summary>
		/// <param name="id">キャラクターID.変更対象キャラクターが指定しているキャラクターがPCの場合は</param>
		///        変更対象キャラクターの装備情報も書き換える.
		/// <param name="weapon">武器アイテムID.</param>
		/// <param name="index">個数判定のインデックス.</param>
		/// <param name="weaponType">武器タイプ.1：手持ち  2：ポケット.</param>
		/// <param name="isSetParameter">反映するかどうか.</param>
		public void SetWeapon(string id, string weapon, int index = 0, int weaponType = 0, int isSetParameter = 0)
		{
			// Both branches end by starting PlacementManager.SetWeaponModel with weaponType cast
			// straight to WeaponType, using the default 0 when none is given. The method does not
			// wait for the model to load.
			FieldCharacter characterObj = FindCharacter(id, index);
			if (characterObj == null)
			{
				return;
			}

			Item item = null;

			// A positive isSetParameter also adds the weapon to the inventory and equips it in
			// save data. Zero or a negative value only builds a temporary Item for the model and
			// leaves save data alone.
			if (isSetParameter > 0)
			{
				string characterId = null;
				PlayerParameter playerParam;

				// The save-data ID is taken from a PlayerParameter first. When that gives nothing,
				// the code falls back to an NpcParameter on the same object.
				if (characterId.IsNullOrEmpty() == true)
				{
					playerParam = characterObj.GetParameter<PlayerParameter>();
					characterId = (playerParam == null) ? null : playerParam.characterId;
				}

				if (characterId.IsNullOrEmpty() == true)
				{
					NpcParameter npcParam = characterObj.GetParameter<NpcParameter>();
					characterId = (npcParam == null) ? null : npcParam.characterId;
				}

				if (characterId.IsNullOrEmpty() == false)
				{
					// An ID that is missing from the saved party list leaves item null and the
					// equipment unchanged.
					playerParam = SaveDataManager.instance.playerParameterList.Find(p => { return p.characterId.Equals(characterId) == true; });

					if (playerParam != null)
					{
						// AddItem returns null when the weapon cannot be added. The retry below
						// first removes the currently equipped weapon from the inventory and then
						// tries again.
						item = ItemManager.instance.AddItem(weapon, 1, true);

						if (item == null)
						{
							// 追加できなかったので、装備中の武器を外してからもう一度試す.
							item = playerParam.GetEquipmentItem(EquipmentIndex.Weapon);
							ItemManager.instance.SubItem(item);
							item = ItemManager.instance.AddItem(weapon, 1, true);
						}

						// 対象キャラクターの装備を変更する.
						playerParam.SetEquipmentItem(item);
					}
				}
			}
			else
			{
				// This Item goes to the model call only and is never added to the inventory.
				item = new Item();
				item.Initialize(weapon);

				if (item == null)
				{
					return;
				}
			}

			// 武器変更.
			StartCoroutine(PlacementManager.instance.SetWeaponModel(item, characterObj, (WeaponType)weaponType, ResourcesLoadCategory.Main));
		}

		/// <summary>
		/// 装備品削除.
		/// </summary>
		/// <param name="id">リソースID.</param>
		public void RemoveEquipment(string id)
		{
			// An ID that is not in the saved party list makes the method do nothing.
			PlayerParameter playerParam = SaveDataManager.instance.playerParameterList.Find(p => { return p.characterId.Equals(id) == true; });
			if (playerParam == null)
			{
				return;
			}

			// 装備品の取り外し.
			for (EquipmentIndex i = EquipmentIndex.Weapon; i < EquipmentIndex.Max; ++i)
			{
				// Removes each slot from EquipmentIndex.Weapon up to Max, but not Max itself.
				playerParam.RemoveEquipmentItem(i);
			}

			// スピリタス開放数.
			int releaseNum = playerParam.GetSpriniteReleaseNumber();

			// Only the unlocked Spritnite slots are cleared, each at SpritniteIndex.Base. With a
			// release number of 3, slots 0, 1 and 2 are removed.
			for (int i = 0; i < releaseNum; ++i)
			{
				// スピリタスも外しとく
				playerParam.RemoveSpritniteItem(i, SpritniteIndex.Base);
			}
		}
		#endregion // 武器.

		#region サウンド・音関係.

		#region BGM.

		/// <summary>
		/// BGM再生.
		/// </summary>
		/// <param name="bgmName">ファイル名.</param>
		/// <param name="fadeTime">フェード時間.</param>
		/// <param name="isLoop">ループ再生フラグ.</param>
		public void PlayBgm(string bgmName, float fadeTime = 1.0f, int isLoop = 1)
		{
			// Any positive value loops, so PlayBgm("x", 1.0f, 0) plays the track once.
			bool isLoopFlag = isLoop > 0 ? true : false;
			SoundManager.instance.PlayBgm(bgmName, fadeTime, isLoopFlag, false, false);
		}

		/// <summary>
		/// BGM停止.
		/// </summary>
		/// <param name="fadeTime">フェード時間.</param>
		public void StopBgm(float fadeTime = 1.0f)
		{
			SoundManager.instance.StopBgm(fadeTime);
		}

		/// <summary>
		/// BGMをデフォルトに戻す.
		/// </summary>
		/// <param name="fadeTime">フェード時間.</param>
		/// <param name="isLoop">ループ再生フラグ.</param>
		public void ResetBgm(float fadeTime = 1.0f, int isLoop = 1)
		{
			string bgm = null;
			bool isLoopFlag = isLoop > 0 ? true : false;

			// 今のシーンで変更予定のBGMは無いかチェック.
			MasterDataManager.ChangeBgmData bgmData = EventManager.instance.GetGameFlowChangeSceneBgm(SceneChangeManager.currentSceneName);

			// With no scene-specific entry, the default field BGM plays. isStopBgm is checked
			// before isResetBgm, so stopping wins when both are set. On the stop path bgm stays
			// null and the check below plays nothing.
			if (bgmData == null)
			{
				bgm = GameManager.instance.GetDefaultFieldBgmId();
			}
			else if (bgmData.isStopBgm == true)
			{
				// BGM停止かどうか.
				SoundManager.instance.StopBgm(fadeTime);
			}
			else if (bgmData.isResetBgm == true)
			{
				bgm = GameManager.instance.GetDefaultFieldBgmId();
			}
			else
			{
				bgm = bgmData.changeBgm;
			}

			// Skips playback when bgm is null or empty. This covers the stop path and an empty
			// default ID.
			if (bgm.IsNullOrEmpty() == false)
			{
				SoundManager.instance.PlayBgm(bgm, fadeTime, isLoopFlag, false, false);
			}
		}
		#endregion BGM.

		#region SE.

		/// <summary>
		/// SE再生.
		/// </summary>
		/// <param name="sePack">SEパック名.</param>
		/// <param name="seName">SEファイル名.</param>
		public void PlaySe(string sePack, string seName)
		{
			// While an event is fast-forwarding, 2D SEs are dropped at once and never played
			// later. PlaySe3d does not make this check.
			if (EventManager.instance.isFastForward)
			{
				return;
			}

			SoundManager.instance.PlaySe(sePack, seName, SoundManager.SeCategory.Normal);
		}

		/// <summary>
		/// システムSE再生.
		/// </summary>
		/// <param name="cueId">CueID.</param>
		public void PlaySystemSe(int cueId)
		{
			// Uses the same fast-forward suppression as PlaySe.
			if (EventManager.instance.isFastForward)
			{
				return;
			}

			SoundManager.instance.PlaySe(cueId);
		}

		/// <summary>
		/// 3D空間上のSE再生.
		/// </summary>
		/// <param name="sePack">SEパック名.</param>
		/// <param name="seName">SEファイル名.</param>
		/// <param name="posX">再生位置X.</param>
		/// <param name="posY">再生位置Y.</param>
		/// <param name="posZ">再生位置Z.</param>
		public void PlaySe3d(string sePack, string seName, float posX, float posY, float posZ)
		{
			Vector3 pos = new Vector3(posX, posY, posZ);
			SoundManager.instance.PlaySe3D(sePack, seName, ref pos);
		}

		/// <summary>
		/// SE音量を設定.
		/// </summary>
		/// <param name="Volume">音量.</param>
		public void SetSeVolume(float Volume)
		{
			// Stores the volume from before the event only on the first call. Later calls change
			// the live volume but keep that first value. With an original volume of 0.8,
			// SetSeVolume(0.3) then SetSeVolume(0.5) still leaves 0.8 stored for ResetSeVolume.
			if (EventManager.instance.seVolume.HasValue == false)
			{
				EventManager.instance.seVolume = SoundManager.instance.volumeSe;
			}

			SoundManager.instance.SetVolumeSe(Volume);
		}

		/// <summary>
		/// SE音量をリセット.
		/// </summary>
		public void ResetSeVolume()
		{
			float? seVolume = EventManager.instance.seVolume;

			// Does nothing when SetSeVolume was never called. After restoring, it clears the
			// stored value so the next SetSeVolume saves a fresh original.
			if (seVolume.HasValue == true)
			{
				SoundManager.instance.SetVolumeSe(EventManager.instance.seVolume.Value);

				EventManager.instance.seVolume = null;
			}
		}

		/// <summary>
		/// SE停止.
		/// </summary>
		/// <param name="sePack">SEパック名.</param>
		/// <param name="seName">SEファイル名.</param>
		public void StopSe(string sePack, string seName)
		{
			SoundManager.instance.StopSe(sePack, seName);
		}

		/// <summary>
		/// SEループ停止.
		/// </summary>
		/// <param name="sePack">SEパック名.</param>
		/// <param name="seName">SEファイル名.</param>
		public void StopSeLoop(string sePack, string seName)
		{
			SoundManager.instance.StopSeLoop(sePack, seName, 1000);
		}

		/// <summary>
		/// 3D空間上のSE停止.
		/// </summary>
		/// <param name="sePack">SEパック名.</param>
		/// <param name="seName">SEファイル名.</param>
		public void StopSe3d(string sePack, string seName)
		{
			SoundManager.instance.StopSe3D(sePack, seName);
		}
		#endregion SE.

		#region 環境音BGM.

		/// <summary>
		/// 環境音BGM再生.
		/// </summary>
		/// <param name="bgmName">ファイル名.</param>
		/// <param name="fadeTime">フェード時間.</param>
		public void PlayEnvironmentBgm(string bgmName, float fadeTime = 1.0f)
		{
			SoundManager.instance.PlayEnvironmentBgm(bgmName, fadeTime, true, false);
		}

		/// <summary>
		/// 環境音BGM停止.
		/// </summary>
		/// <param name="fadeTime">フェード時間.</param>
		public void StopEnvironmentBgm(float fadeTime = 1.0f)
		{
			SoundManager.instance.StopEnvironmentBgm(fadeTime);
		}

		/// <summary>
		/// 環境音BGMをデフォルトに戻す.
		/// </summary>
		/// <param name="fadeTime">フェード時間.</param>
		public void ResetEnvironmentBgm(float fadeTime = 1.0f)
		{
			string bgm = GameManager.instance.GetDefaultFieldEnvironmentBgmId();

			// When there is no default environment BGM for the field, the current one is stopped
			// instead of left playing.
			if (bgm.IsNullOrEmpty() == false)
			{
				SoundManager.instance.PlayEnvironmentBgm(bgm, fadeTime, true, false);
			}
			else
			{
				SoundManager.instance.StopEnvironmentBgm(fadeTime);
			}
		}
		#endregion 環境音BGM.

		#region 足音.

		/// <summary>
		/// キャラクターの足音の設定.
		/// </summary>
		/// <param name="id">キャラクターID.</param>
		/// <param name="enable">設定フラグ.</param>
		/// <param name="index">個数判定のインデックス.</param>
		public void SetFootStepsCharacter(string id, int enable, int index = 0)
		{
			FieldCharacter character = FindCharacter(id, index);
			if (character == null)
			{
				return;
			}

			// A positive enable turns footstep sounds on and zero or a negative value turns them
			// off, because the flag stored is the disable flag.
			character.isDisableSignalSe = enable > 0 ? false : true;

			// Records the character in m_characterList after its footstep flag changes.
			m_characterList.SafeAdd(character);
		}

		/// <summary>
		/// 全キャラクターの足音の設定.
		/// </summary>
		/// <param name="enable">設定フラグ.</param>
		public void SetFootStepsAll(int enable)
		{
			// A global switch kept by GameManager, separate from the per-character
			// isDisableSignalSe flags.
			GameManager.instance.SetDisableSignalSe(enable > 0 ? false : true);
		}
		#endregion // 足音.

		#region 音声.

		/// <summary>
		/// 音声再生.
		/// </summary>
		/// <param name="sePack">再生パック名.</param>
		/// <param name="seName">再生するキュー名.</param>
		public void PlayVoice(string sePack, string seName)
		{
		}

		/// <summary>
		/// 音声停止.
		/// </summary>
		public void StopVoice()
		{
			SoundManager.instance.StopVoice(-1);
		}
		#endregion 音声.

		#endregion サウンド・音関係.

		#region マップエフェクト関係.

		#region 雨.

		/// <summary>
		/// 雨の量変更.
		/// </summary>
		/// <param name="time">目標値に変化するまでの時間.</param>
		/// <param name="densityRate">雨の強さ割合.</param>
		/// <param name="alphaRate">雨の濃さ割合.</param>
		/// <param name="dropSpeedRate">降る速さ割合.</param>
		public void SetRainRate(float time, float densityRate, float alphaRate, float dropSpeedRate)
		{
			// A time of zero or less applies the rates at once with no coroutine.
			if (time <= 0.0f)
			{
				RenderUtility.SetRainRate(densityRate, alphaRate, dropSpeedRate);
				return;
			}

			// Only one rain blend runs at a time, and a new timed request cancels the one in
			// progress.
			if (m_rainCoroutine != null)
			{
				StopCoroutine(m_rainCoroutine);
			}

			// The callback clears the field when the blend ends, so a later call has no finished
			// coroutine left to stop.
			Action callback = () => { m_rainCoroutine = null; };

			m_rainCoroutine = RenderUtility.SetRainCoroutine(time, densityRate, alphaRate, dropSpeedRate, callback);

			StartCoroutine(m_rainCoroutine);
		}
		#endregion

		/// <summary>
		/// マップエフェクト再生.
		/// </summary>
		public void PlayMapEffect()
		{
			RenderUtility.PlayRenderCalm();
		}

		/// <summary>
		/// マップエフェクト停止.
		/// </summary>
		public void StopMapEffect()
		{
			RenderUtility.StopRenderCalm();
		}

		/// <summary>
		/// フォグのサブパラメータ.カラー・Far・Near・Density.
		/// </summary>
		/// <param name="time">目標値に変化するまでの時間.</param>
		/// <param name="name">設定する種類.</param>
		/// <param name="rate">割合.</param>
		public void BlendFogSubParameter(float time, string name, float rate)
		{
			// Blending and clearing share m_setFogCoroutine, so ClearFogSubParameter cancels a
			// blend in progress and a new blend cancels a clear.
			if (m_setFogCoroutine != null)
			{
				StopCoroutine(m_setFogCoroutine);
			}

			m_setFogCoroutine = RenderUtility.BlendFogSubParameterCoroutine(time, name, rate,
				() => { m_setFogCoroutine = null; });

			StartCoroutine(m_setFogCoroutine);
		}

		/// <summary>
		/// フォグのサブパラメータ解除.
		/// </summary>
		/// <param name="time">解除するまでの時間.</param>
		public void ClearFogSubParameter(float time)
		{
			// Stops any running fog blend first, so the clear starts from whatever values the
			// blend had reached.
			if (m_setFogCoroutine != null)
			{
				StopCoroutine(m_setFogCoroutine);
			}

			m_setFogCoroutine = RenderUtility.ClearFogSubParameterCoroutine(time,
				() => { m_setFogCoroutine = null; });

			StartCoroutine(m_setFogCoroutine);
		}
		#endregion マップエフェクト関係.

		#region モデル関係.

		/// <summary>
		/// 任意のモデルのアニメーションを再生.
		/// </summary>
		/// <param name="id">キャラクターID.</param>
		/// <param name="nodeName">子ノード名.</param>
		/// <param name="motionName">アニメーション名.</param>
		/// <param name="index">個数判定のインデックス.</param>
		public void PlayAnimationFromAnimator(string id, string nodeName, string motionName, int index = 0)
		{
			// index picks among characters that share the same ID. If none is found, no animation
			// plays.
			BaseObject character = FindCharacter(id, index);
			if (character == null)
			{
				return;
			}

			GameObject targetObj = null;

			// A non-empty nodeName is searched for among the character's descendants. An empty one
			// targets the character's root object.
			if (nodeName.IsNullOrEmpty() == false)
			{
				Transform childTrans = character.transform.FindInChildren(nodeName);
				targetObj = childTrans.gameObject;
			}
			else
			{
				targetObj = character.gameObject;
			}

			// BaseObjectから検索が基本.
			character = targetObj.GetComponent<BaseObject>();

			// A BaseObject on the target plays the motion through its animCtrl. Otherwise a plain
			// Animator cross-fades into it, and when neither is present nothing plays. With an
			// empty nodeName the root's own BaseObject is found again, so animCtrl is always the
			// one used.
			if (character != null)
			{
				character.animCtrl.Play(motionName);
			}
			else
			{
				Animator animator = targetObj.GetComponent<Animator>();
				if (animator != null)
				{
					// CrossFadeの仕様に合わせて.
					animator.CrossFade(motionName, 0.1f);
				}
			}
		}
		#endregion // モデル関係.

		#region アルベド関係.

		/// <summary>
		/// アルベドの補間先のレート変更.
		/// </summary>
		/// <param name="id">ギミックのID.</param>
		/// <param name="time">目標値に変化するまでの時間.</param>
		/// <param name="fromRate">補間開始の割合.</param>
		/// <param name="toRate">補間終了の割合.</param>
		public void SetAlbedo2ndRate(string id, float time, float fromRate, float toRate)
		{
			// Every gimmick with this ID is fetched, but only the first one below is changed, and
			// only when it has a FieldGimmickMeshColor.
			List<FieldGimmick> gimmickObjList = FieldGimmickManager.instance.GetGimmickList(id);

			if (gimmickObjList.IsNullOrEmpty() == true)
			{
				return;
			}

			// ひとまず1個目だけ.
			FieldGimmickMeshColor gimmick = gimmickObjList[0].GetComponent<FieldGimmickMeshColor>();

			if (gimmick != null)
			{
				SetAlbedo2ndRate(gimmick, time, fromRate, toRate);
			}
		}

		/// <summary>
		/// アルベドの補間先のレート変更(キャラクター).
		/// </summary>
		/// <param name="id">キャラクターID.</param>
		/// <param name="time">目標値に変化するまでの時間.</param>
		/// <param name="fromRate">補間開始の割合.</param>
		/// <param name="toRate">補間終了の割合.</param>
		/// <param name="index">個数判定のインデックス.</param>
		public void SetAlbedo2ndRateCharacter(string id, float time, float fromRate, float toRate, int index = 0)
		{
			// Uses FindObject rather than FindCharacter, so any EventObject with the ID can be the
			// target.
			EventObject eventObj = FindObject(id, index);
			if (eventObj == null)
			{
				return;
			}

			SetAlbedo2ndRate(eventObj, time, fromRate, toRate);
		}

		/// <summary>
		/// アルベドの補間先のレート変更.
		/// </summary>
		/// <param name="obj">EventObject.</param>
		/// <param name="time">目標値に変化するまでの時間.</param>
		/// <param name="fromRate">補間開始の割合.</param>
		/// <param name="toRate">補間終了の割合.</param>
		private void SetAlbedo2ndRate(EventObject obj, float time, float fromRate, float toRate)
		{
			// Unity's default GetComponentsInChildren leaves out renderers on inactive objects, so
			// those are not blended.
			Renderer[] renderers = obj.gameObject.GetComponentsInChildren<Renderer>();

			// The gimmick and character overloads share one albedo coroutine. A new request stops
			// the running blend even when it belongs to a different object.
			if (m_albedoCoroutine != null)
			{
				StopCoroutine(m_albedoCoroutine);
			}

			m_albedoCoroutine = obj.SetAlbedo2ndRateCoroutine(renderers, time, fromRate, toRate,
				() => { m_albedoCoroutine = null; });

			StartCoroutine(m_albedoCoroutine);
		}
		#endregion アルベド関係.

		#region 波紋エフェクト.

		/// <summary>
		/// 波紋起動.
		/// </summary>
		/// <param name="posX">波紋出現位置.</param>
		/// <param name="posY">波紋出現位置.</param>
		/// <param name="posZ">波紋出現位置.</param>
		/// <param name="time">持続時間.</param>
		public void PlayRipple(float posX, float posY, float posZ, float time = 1.0f)
		{
			// When no ripple manager exists, no ripple appears.
			RenderRippleManager rippleManager = RenderManager.rippleManager;
			if (rippleManager == null)
			{
				return;
			}

			// The ray starts 0.5 above the given point and points straight down toward 0.5 below
			// it. For a point of (2, 0, 3), the origin is (2, 0.5, 3) and the normalized direction
			// is (0, -1, 0).
			Vector3 pos = new Vector3(posX, posY, posZ);
			Vector3 off0 = pos;
			off0.y += 0.5f;
			Vector3 off1 = pos;
			off1.y -= 0.5f;

			// off0 から off1 の方向に飛ばす.
			Vector3 nearVec = off1 - off0;
			nearVec.Normalize();

			rippleManager.RayFootPrint(off0, nearVec, 1.0f);
		}
		#endregion 波紋エフェクト.

		#region エンドロール.

		/// <summary>
		/// エンドロール再生.
		/// </summary>
		/// <param name="scrollTime">スクロール時間.</param>
		/// <param name="startOffsetTime">開始までの時間.</param>
		/// <param name="otherScrollTime">他シーンのスクロール時間.</param>
		public void CreateStuffedRoll(float scrollTime, float startOffsetTime = 0.0f, float? otherScrollTime = null)
		{
			// Fire and forget: the credits coroutine runs on its own, and this call returns before
			// they load.
			StartCoroutine(StuffedRollCoroutine(scrollTime, startOffsetTime, otherScrollTime));
		}

		/// <summary>
		/// エンドロールコルーチン.
		/// </summary>
		/// <param name="scrollTime">スクロール時間.</param>
		/// <param name="startOffsetTime">開始までの時間.</param>
		/// <param name="otherScrollTime">他シーンのスクロール時間.</param>
		private IEnumerator StuffedRollCoroutine(float scrollTime, float startOffsetTime = 0.0f, float? otherScrollTime = null)
		{
			// エンドロールを生成.
			GameObject endrollObj = null;
			// Loads the Endroll scene under the Back UI root, and the callback captures the
			// created object. A failed load or a missing Endroll component ends the coroutine with
			// nothing shown.
			yield return StartCoroutine(UiManager.instance.LoadAndCreateUnderUiRootFromSceneCoroutine("Endroll", UiRootType.Back,
				(scene) => { endrollObj = scene; }));

			// 生成に失敗したら終了.
			if (endrollObj == null)
			{
				yield break;
			}

			Endroll endroll = endrollObj.GetComponent<Endroll>();
			if (endroll == null)
			{
				yield break;
			}

			// Resets the camera to its title parameters before the start offset, so the change is
			// visible during the delay too.
			MainCameraManager.instance.ClearTarget();
			MainCameraManager.instance.SetTitleParameter();

			// otherScrollTime overrides only the UI scroll time, while background players below
			// get scrollTime. With scrollTime 120 and otherScrollTime 90, the text scrolls over 90
			// and the background animations over 120.
			endroll.scrollTime = otherScrollTime == null ? scrollTime : otherScrollTime.Value;

			// WaitForSeconds runs on Unity's scaled time.
			yield return new WaitForSeconds(startOffsetTime);

			// In Chapter_4_3, the background Endroll players keep the length they already had.
			if (EventManager.instance.GetCurrentChapter() != Chapter.Chapter_4_3)
			{
				// 背景オブジェクトのエンドロール時間を設定.
				RenderStaticObjectGroup[] groups = RenderManager.staticObjectGroups;

				if (groups != null)
				{
					for (int i = 0, ii = groups.Length; i < ii; ++i)
					{
						RenderStaticObjectGroup group = groups[i];
						// Every RenderAnimationEndrollPlayer under each static object group gets
						// the same scroll length.
						RenderAnimationEndrollPlayer[] relativeAssets = group.GetComponentsInChildren<RenderAnimationEndrollPlayer>();

						if (relativeAssets != null)
						{
							for (int j = 0, jj = relativeAssets.Length; j < jj; ++j)
							{
								relativeAssets[j].endrollTimeLength = scrollTime;
							}
						}
					}
				}
			}

			// Scrolling starts only after the delay and the background setup.
			endroll.StartScroll();

			// 再生が終わるまで待機.
			while (endroll.isPlaying)
			{
				// ポーズ中はBGMと環境BGMを一時停止.
				if (PauseManager.instance.isAnyPause)
				{
					// Checked every frame, so the BGM and environment BGM follow any pause on and
					// off for as long as the credits play.
					SoundManager.instance.PauseBgm();
					SoundManager.instance.PauseEnvironmentBgm();
				}
				else
				{
					SoundManager.instance.UnPauseBgm();
					SoundManager.instance.UnPauseEnvironmentBgm();
				}

				yield return null;
			}

			// BGM、環境BGMの一時停止を解除.
			SoundManager.instance.UnPauseBgm();
			// Unpauses once more after the loop in case the credits ended while a pause was
			// active. The credits object is then destroyed.
			SoundManager.instance.UnPauseEnvironmentBgm();

			DestroyObject(endrollObj);
		}

		/// <summary>
		/// エンドロール終了.
		/// </summary>
		/// <param name="time">終了までの時間.</param>
		public void StopStuffedRoll(float time)
		{
			// Acts on whichever Endroll is found in the scene, separate from the coroutine that
			// created it. Nothing happens if no Endroll exists.
			Endroll endroll = FindObjectOfType<Endroll>();
			if (endroll == null)
			{
				return;
			}

			endroll.FadeClose(time);
		}
		#endregion // エンドロール.

		#region ダンジョン入口選択.

		/// <summary>
		/// ダンジョン入口を選択するメニューを開く.
		/// </summary>
		/// <param name="messageId">タイトルに表示する文章ID(空要素だと「入り口を選んでください」になる).</param>
		public void ShowDungeonSelectWindow(string messageId)
		{
			List<string> messageList = null;
			// shopNpcObject is set before the text lookup because GetEventTextMessage, during a
			// sub-event flow, reads conversation text instead of static text when shopNpcObject is
			// set.
			if (messageId.IsNullOrEmpty() == false)
			{
				EventManager.instance.shopNpcObject = EventManager.instance.contactObject;
				messageList = GetEventTextMessage(messageId);
			}

			string name = EventManager.instance.talkerName;

			// A null or empty message list opens the menu with an empty title string.
			if (messageList.IsNullOrEmpty())
			{
				GameStateManager.instance.Add(new MainSceneStateDungeonMenu(string.Empty, name));
			}
			else
			{
				GameStateManager.instance.Add(new MainSceneStateDungeonMenu(messageList, name));
			}
		}

		/// <summary>
		/// 入口選択結果を取得.
		/// </summary>
		/// <returns>選択結果.</returns>
		public int GetDungeonSelectResult()
		{
			int result = EventManager.instance.exDungeonSelectIndex;

			// Converts the stored zero-based choice to one-based for the script, so index 0
			// returns 1 and index 2 returns 3.
			result++;

			return result;
		}

		/// <summary>
		/// ダンジョン開始を通知.
		/// </summary>
		/// <param name="dungeonId">ダンジョン番号.</param>
		public void DungeonStartNotice(int dungeonId)
		{
			ExDungeonDataManager.Start(dungeonId);
		}

		/// <summary>
		/// 次のダンジョンを選択.
		/// </summary>
		/// <returns>ダンジョン出口の目的地.</returns>
		/// <param name="dungeonId">ダンジョン番号.</param>
		public string DungeonChooseScene(int dungeonId)
		{
			// The next scene depends on both the dungeon number and the floor currently held by
			// ExDungeonDataManager.
			string destination = ExDungeonDataManager.ChooseScene(dungeonId, ExDungeonDataManager.GetFloor());

			return destination;
		}
		#endregion ダンジョン入口選択.

		#region コロシアム選択.

		/// <summary>
		/// Follows the same message and title pattern as ShowDungeonSelectWindow, but opens the
		/// colosseum menu.
		/// </summary>
		public void ShowColosseumSelectWindow(string messageId)
		{
			List<string> messageList = null;
			if (messageId.IsNullOrEmpty() == false)
			{
				EventManager.instance.shopNpcObject = EventManager.instance.contactObject;
				messageList = GetEventTextMessage(messageId);
			}

			string name = EventManager.instance.talkerName;

			if (messageList.IsNullOrEmpty())
			{
				GameStateManager.instance.Add(new MainSceneStateColosseumMenu(string.Empty, name));
			}
			else
			{
				GameStateManager.instance.Add(new MainSceneStateColosseumMenu(messageList, name));
			}
		}

		/// <summary>
		/// Returns 1 when ColosseumDataManager reports an active colosseum and 0 otherwise.
		/// </summary>
		public int GetColosseumSelectResult()
		{
			if (false == ColosseumDataManager.IsColosseum())
			{
				// スタートじゃなかったのでコロシアムは開始していない
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Ends the colosseum through ColosseumDataManager.
		/// </summary>
		public void ColosseumEndNotice()
		{
			ColosseumDataManager.End();
		}

		/// <summary>
		/// コロシアム抜けて通常フィールドに戻る処理
		/// </summary>
		public void ChangeSceneColosseum()
		{
			if (false == ColosseumDataManager.IsColosseum())
			{
				// 開始してないので何もしない
				return;
			}

			// The return floor comes from the enemy placement linked to the colosseum data. A
			// missing placement entry leaves the method with no end callback set.
			MstColosseumData.Param colosseumData = ColosseumDataManager.GetData();
			MstEnemyPlacementData.Param enemyData = MasterDataManager.instance.GetEnemyPlacementDataFromId(colosseumData.m_enemyPlacementId);

			if (null == enemyData)
			{
				return;
			}

			// The scene change is deferred until the current event ends, and it uses the captured
			// floor and destination ID.
			Action endCallback = () =>
			{
				GameManager.instance.ChangeScene(enemyData.m_floor, colosseumData.m_destinationPosId, MapJumpExitType.None);
			};

			// コロシアムシーンの待機場から戻って、フィールドマップに応じたシーンジャンプをする.
			EventManager.instance.SetEventEndCallback(endCallback);
		}
		#endregion コロシアム選択.

		#region 共通処理.

		/// <summary>
		/// 文章取得. 
		/// </summary>
		/// <param name="messageId">文章ID.</param>
		/// <returns>文章.</returns>
		private List<string> GetEventTextMessage(params string[] messageId)
		{
			// A null separator is passed on to SplitMessage.
			return GetEventTextMessage(null, messageId);
		}

		/// <summary>
		/// 文章取得. 
		/// </summary>
		/// <param name="separator">文章を分割する際のセパレーターとして使用するSTring型配列。</param>
		/// <param name="messageId">文章ID.</param>
		/// <returns>文章.</returns>
		private List<string> GetEventTextMessage(string[] separator, params string[] messageId)
		{
			// A null or empty ID array returns null, not an empty list. Callers test the result
			// with IsNullOrEmpty.
			if (messageId == null || messageId.Length <= 0)
			{
				return null;
			}

			List<string> messageList = new List<string>();
			for (int i = 0; i < messageId.Length; ++i)
			{
				// The source table depends on which flow is running. A game flow reads scenario
				// text. A sub-event flow reads conversation text during a shop talk and static
				// text otherwise. Anything else reads conversation text.
				if (EventManager.instance.IsGameFlowEventRunning() == true)
				{
					// イベントフローに記載.
					string eventText = MasterDataManager.instance.GetScenarioTextData(messageId[i]);

					// Each text is split and appended in ID order, so one ID can add several
					// entries.
					messageList.SafeAddRange(EventManager.instance.SplitMessage(eventText, separator));
				}
				else if (EventManager.instance.IsSubEventFlowEventRunning() == true)
				{
					// イベントフローに記載.
					string eventText = null;
					if (EventManager.instance.shopNpcObject != null)
					{
						// ショップ中の会話だったら別のテーブルから.
						eventText = MasterDataManager.instance.GetConversationText(messageId[i]);
					}
					else
					{
						eventText = MasterDataManager.instance.GetStaticTextData(messageId[i]);
					}

					messageList.SafeAddRange(EventManager.instance.SplitMessage(eventText, separator));
				}
				else
				{
					// サブイベント、会話中の動的イベント.
					string eventText = MasterDataManager.instance.GetConversationText(messageId[i]);

					// When a conversation ID has no text, the ID string itself is added, so an
					// unknown ID "ABC" puts "ABC" in the list.
					if (eventText.IsNullOrEmpty() == false)
					{
						messageList.SafeAddRange(EventManager.instance.SplitMessage(eventText, separator));
					}
					else
					{
						messageList.SafeAdd(messageId[i]);
					}
				}
			}

			return messageList;
		}

		/// <summary>
		/// 座標をセットした辞書.
		/// </summary>
		/// <param name="pos">移動先座標.</param>
		/// <returns>座標辞書.</returns>
		private Dictionary<object, object> GetPositionDic(Vector3 pos)
		{
			// The values are boxed floats under the keys posX, posY and posZ.
			Dictionary<object, object> posDic = new Dictionary<object, object>
			{
				{ "posX", pos.x },
				{ "posY", pos.y },
				{ "posZ", pos.z }
			};

			return posDic;
		}

		/// <summary>
		/// 角度をセットした辞書.
		/// </summary>
		/// <param name="angle">回転角度.</param>
		/// <returns>角度辞書.</returns>
		private Dictionary<object, object> GetAngleDic(Vector3 angle)
		{
			// Uses the same layout as GetPositionDic, with the keys angleX, angleY and angleZ.
			Dictionary<object, object> angleDic = new Dictionary<object, object>
			{
				{ "angleX", angle.x },
				{ "angleY", angle.y },
				{ "angleZ", angle.z }
			};

			return angleDic;
		}

		/// <summary>
		/// デバッグ用ログ.
		/// </summary>
		/// <param name="log">ログ.</param>
		[System.Diagnostics.Conditional("ENABLE_DEBUG_LOG")]
		private void DebugWaitLog(string log)
		{
		}
		#endregion // 共通処理.
		/// <summary>
		/// 実行中かどうか.
		/// </summary>
		public bool isRunning { get; private set; }

		/// <summary>
		/// ルアースクリプト実行.
		/// </summary>
		/// <param name="fileName">ファイル名.</param>
		public IEnumerator Run(string fileName)
		{
			// A non-null m_lua means a script is already running. The call returns without
			// changing isRunning.
			if (m_lua != null)
			{
				// 既に実行中.
				yield break;
			}

			// A null or empty file name also returns without setting isRunning.
			if (fileName.IsNullOrEmpty() == true)
			{
				yield break;
			}

			isRunning = true;

			// luaインタプリタを作成.
			m_lua = new Lua();
			// Functions are registered before any script is loaded, so the scripts can call them
			// as they run.
			RegisterFunctions(m_lua);	// 関数登録.

			// Eventリソースの読み込み.
			LuaFunction eventFunc = null;
			{
				string eventFilePath = ResourcesManager.instance.GetScriptFilePath(fileName);
				// NLua LoadFile compiles the event file without running it. The script is stored
				// as the global Func and runs later, through the coroutine module.
				eventFunc = m_lua.LoadFile(eventFilePath);
			}

			// When the event file cannot be loaded, isRunning is reset and no event UI is opened.
			if (eventFunc == null)
			{
				isRunning = false;
				yield break;
			}

			// 呼び出すためのスクリプトコード用.
			m_lua["Func"] = eventFunc;

			// 共通処理.
			{
				// Runs the common module, then the coroutine module. The coroutine function is
				// then looked up by the same name constant that was used for its file.
				string moduleFilePath = ResourcesManager.instance.GetScriptFilePath(COMMON_MODULE_FILENAME);
				m_lua.DoFile(moduleFilePath);
			}

			// コルーチン.
			{
				string coroutineFilePath = ResourcesManager.instance.GetScriptFilePath(COROUTINE_FILENAME);
				m_lua.DoFile(coroutineFilePath);
			}

			// 実行するスクリプトを呼び出す関数.
			LuaFunction coroutine = m_lua.GetFunction(COROUTINE_FILENAME);
			// Without a coroutine function there is nothing to step, so the method ends before
			// opening the help window.
			if (coroutine == null)
			{
				isRunning = false;
				yield break;
			}

			// Opens the event help window, which is closed again after the loop.
			UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.Event);

			// パーティメンバーの装備武器のモデルを生成しておく.
			{
				// For each saved party member, the character is looked up among party characters
				// first and among NPCs second. A model is built only when one is missing. Each
				// build finishes and its state is applied before the next member is handled.
				List<PlayerParameter> playerList = SaveDataManager.instance.playerParameterList;

				for (int i = 0; i < playerList.Count; ++i)
				{
					PlayerParameter param = playerList[i];
					FieldCharacter character = FieldPartyManager.instance.FindFromCharacterId(param.characterId);

					// PCにいない場合は、NPC.
					if (character == null)
					{
						character = FieldNpcManager.instance.FindFromCharacterId(param.characterId);
					}

					// キャラクターが存在し、モデルが未生成の場合は生成.
					if (character != null && !character.isSetMachineryModel)
					{
						yield return StartCoroutine(PlacementManager.instance.SetMachineryModel(param.machineryParameter.characterId, character, param.machineryParameter, ResourcesLoadCategory.Main));

						// モデル生成が終了した時点で状態を反映.
						character.SetMachinery(GameManager.instance.GetMachineryState(param, false), false, true);
					}
				}
			}

			// Records the camera's trace target from when the event started.
			m_eventStartCameraTarget = MainCameraManager.instance.transTraceTarget;

			// ビネットを戻す.
			IEnumerator setVignetteRateCoroutine = RenderUtility.SetVignetteRateCoroutine(
				1.0f, 0.0f, 1.0f, () => { setVignetteRateCoroutine = null; });
			// Runs on CoroutineManager. The callback clears the local variable so the end of the
			// method can tell whether this first vignette change is still running.
			CoroutineManager.instance.StartIE(setVignetteRateCoroutine);

			while (true)
			{
				// Each call resumes the Lua side. Its first return value says what to do next: a
				// negative value ends the event, a positive value waits that many seconds, and
				// exactly zero waits until IsWait() is false.
				object[] returnValue = coroutine.Call();

				// Convert.ToSingle accepts whatever numeric type NLua returns for a Lua number.
				float waitTime = Convert.ToSingle(returnValue[0]);

				if (waitTime < 0.0f)
				{
					// 負の値で終了.
					break;
				}

				if (waitTime > 0.0f)
				{
					// 指定時間待機.
					float timeCount = 0.0f;

					// Time is counted in GameManager.deltaTime only while
					// IsOtherPause(PauseFlag.Event) is false. A 0.5 wait at a 0.016 step takes
					// about 32 unpaused frames.
					while (timeCount < waitTime)
					{
						if (PauseManager.instance.IsOtherPause(PauseFlag.Event) == false)
						{
							timeCount += GameManager.instance.deltaTime;
						}

						yield return null;
					}
				}
				else if (waitTime.SafeEquals(0.0f))
				{
					// 終了待ち.
					while (IsWait() == true)
					{
						// Resumes the script only after every pending wait that IsWait tracks has
						// finished.
						yield return null;
					}
				}
			}

			// ビネットを入れられるように戻しておく.
			if (setVignetteRateCoroutine != null)
			{
				StopCoroutine(setVignetteRateCoroutine);
			}
			// Starts the reverse vignette change so vignettes can be applied again after the
			// event.
			setVignetteRateCoroutine = RenderUtility.SetVignetteRateCoroutine(
				0.0f, 1.0f, 1.0f, () => { setVignetteRateCoroutine = null; });
			CoroutineManager.instance.StartIE(setVignetteRateCoroutine);

			UiManager.instance.uiButtonHelpWindow.Close();

			// Cleanup finishes before isRunning goes false, so callers that wait on isRunning see
			// a fully cleared controller.
			yield return StartCoroutine(ClearCoroutine());

			isRunning = false;
		}

		/// <summary>
		/// スクリプト実行.
		/// </summary>
		/// <param name="conversationTextData">会話文章マスタデータ.</param>
		public IEnumerator Run(MstConversationTextData.Param conversationTextData)
		{
			// Unlike the script overload, this one refuses to start while isRunning is already
			// true.
			if (conversationTextData == null ||
				isRunning == true)
			{
				yield break;
			}

			isRunning = true;

			yield return StartCoroutine(Conversation(conversationTextData));

			isRunning = false;
		}

		/// <summary>
		/// スクリプト実行.
		/// </summary>
		/// <param name="param">パーティチャットマスタデータ.</param>
		public IEnumerator Run(List<MstPartyChatData.Param> param)
		{
			// There is no isRunning check here. The chat runs only when there is a controlled
			// character.
			FieldCharacter controlPlayer = FieldPartyManager.instance.controlCharacter;
			if (controlPlayer == null)
			{
				yield break;
			}

			isRunning = true;

			yield return StartCoroutine(ShowPartyChatText(param));

			// Flags are set after the chat ends, using the first entry's valid and invalid flags.
			EventManager.instance.SetFlag(param[0].m_validFlag, param[0].m_invalidFlag);

			isRunning = false;
		}
		#region アクセス制御マップジャンプイベント.

		/// <summary>
		/// アクセスなどの制御による強制選択肢イベントの実行.
		/// </summary>
		/// <param name="mapJumpSelect">選択コライダーのスクリプト.</param>
		public IEnumerator Run(EventColliderAccessMapJumpSelect mapJumpSelect)
		{
			if (mapJumpSelect == null)
			{
				yield break;
			}

			isRunning = true;

			string questionId = string.Empty;

			// The question text ID depends on the collider type. Any other type leaves the ID
			// empty.
			switch (mapJumpSelect.type)
			{
				// 1個目.
				case EventColliderAccessMapJumpSelect.Type.Select1:
					questionId = "FLD0601";
					break;
				// 2個目.
				case EventColliderAccessMapJumpSelect.Type.Select2:
					questionId = "FLD0602";
					break;
			}

			// 強制選択肢を表示.
			UiCommon.ShowYesNoSelectWindow(MasterDataManager.instance.GetStaticTextData(questionId, false), 0, true, 0, false);

			// ウィンドウを待機.
			yield return new WaitWhile(() => { return UiCommon.IsYesNoSelectWindowShowing() == true; });

			// 「いいえ」が選択されたら終了.
			if(UiCommon.IsSelectNo())
			{
				// Answering no clears isRunning and leaves without changing the scene.
				isRunning = false;

				yield break;
			}

			// シーン遷移.
			GameManager.instance.ChangeScene(mapJumpSelect.sceneName,
				mapJumpSelect.destinationId,
				mapJumpSelect.mapJumpExitType);

			// isRunning is cleared right after the scene change is requested.
			isRunning = false;
		}
		#endregion アクセス制御マップジャンプイベント.
	}
}
