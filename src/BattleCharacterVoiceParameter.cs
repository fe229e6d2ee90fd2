/*
 * Loads a character's battle voice lines from master data, groups them by situation id, registers
 * their sound packs with the sound manager, and plays a random line for a situation on request.
 * The constructor runs the loading, and Clear removes the registered cue sheets and drops the
 * tables. PlaySituationVoice is the shared gate. It refuses when there is no line for the
 * situation, when another voice of the character is playing and override is off, or when a
 * once-per-turn line already played this battle turn. The player and enemy damage helpers choose a
 * situation and share a one-second cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class BattleCharacterVoiceParameter
	{
		public BattleCharacterVoiceParameter(string characterId, bool isPlayer)
		{
			m_characterId  = characterId;
			m_isPlayer     = isPlayer;
			// The enemy flag is the negation of the player flag, so only one of the player or
			// enemy helpers ever acts for an instance.
			m_isEnemy      = !isPlayer;
			InitializeVoice();
		}

		public bool noSituationVoice { get; private set; }

		//================================================================
		// 初期化
		//================================================================
		void InitializeVoice()
		{
			List<MstVoiceBattleCharacterData.Param> voiceParams = SingletonMonoBehaviour<MasterDataManager>.instance.GetVoiceBattleCharacterData(m_characterId);
			// With null or empty data, only the flag is set and the collections stay null. Every
			// public method checks the flag before touching them.
			if(voiceParams.IsNullOrEmpty())
			{
				noSituationVoice = true;
				return;
			}

			noSituationVoice = false;
			m_packNameList                = new List<string>();
			m_situationVoiceDic           = new Dictionary<int, List<VoiceInfo>>(32);
			m_situationVoicePlayedTurnDic = new Dictionary<int, int>(32);

			for(int i = 0; i < voiceParams.Count; ++i)
			{
				// Each row's pack name goes through SafeAdd, and its returned list replaces
				// m_packNameList. The cue sheets registered below come from this list.
				m_packNameList = m_packNameList.SafeAdd(voiceParams[i].m_packName, 64);

				VoiceInfo info = new VoiceInfo(voiceParams[i].m_packName, voiceParams[i].m_voiceName);
				// Rows sharing a situation id collect into one list, so a situation becomes a pool
				// of alternatives that PlaySituationVoice draws from at random.
				if(m_situationVoiceDic.ContainsKey(voiceParams[i].m_battleVoiceSituation))
				{
					m_situationVoiceDic[voiceParams[i].m_battleVoiceSituation] = m_situationVoiceDic[voiceParams[i].m_battleVoiceSituation].SafeAdd(info, 64);
				}
				else
				{
					List<VoiceInfo> infoList = new List<VoiceInfo>();
					infoList.Add(info);
					m_situationVoiceDic.Add(voiceParams[i].m_battleVoiceSituation, infoList);
				}
			}

			for(int i = 0; i < m_packNameList.Count; ++i)
			{
				SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(m_packNameList[i]);
			}
		}

		/// <summary>
		/// Removes the cue sheets registered during loading, then nulls all three collections. Each
		/// step null-checks first, so this works on an instance that had no voice data.
		/// </summary>
		public void Clear()
		{
			if( ! m_packNameList.IsNullOrEmpty())
			{
				for(int i = 0; i < m_packNameList.Count; ++i)
				{
					SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(m_packNameList[i]);
				}
				m_packNameList.Clear();
			}
			m_packNameList = null;
			
			if(m_situationVoiceDic != null)	{ m_situationVoiceDic.Clear(); }
			m_situationVoiceDic = null;

			if(m_situationVoicePlayedTurnDic != null) { m_situationVoicePlayedTurnDic.Clear(); }
			m_situationVoicePlayedTurnDic = null;
		}

		//================================================================
		// 演出ボイス
		//================================================================
		public bool HasSituationVoice(ExcelDefine.BattleVoiceSituation situation)
		{
			if(noSituationVoice) { return false; }
			return m_situationVoiceDic.ContainsKey((int)situation);
		}

		public bool PlaySituationVoice(ExcelDefine.BattleVoiceSituation situation, bool onceOnTurn, bool overrideOtherVoice, ExcelDefine.BattleVoiceSituation waitSituation = ExcelDefine.BattleVoiceSituation.None)
		{
			if(noSituationVoice) { return false; }

			int situationIndex = (int)situation;
			if( ! m_situationVoiceDic.ContainsKey(situationIndex)) { return false; }

			// Without override, any voice the battle manager reports as playing for this character
			// blocks the request.
			if( ! overrideOtherVoice && SingletonMonoBehaviour<BattleManager>.instance.IsPlayingCharacterVoice(m_characterId)) { return false; }

			// The table holds the battle turn of the last once-per-turn play for each situation.
			// If a line played on turn 3, a request on turn 3 returns false, and a request on turn
			// 4 plays and stores 4.
			if(onceOnTurn && m_situationVoicePlayedTurnDic.ContainsKey(situationIndex) && m_situationVoicePlayedTurnDic[situationIndex] == SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTurn)
			{
				return false;
			}

			VoiceInfo voice = m_situationVoiceDic[situationIndex].GetRandom();
			SingletonMonoBehaviour<BattleManager>.instance.PlayVoice(m_characterId, voice.m_packName, voice.m_voiceName, null, situation, waitSituation);

			// The turn is stored only after a successful play and only for onceOnTurn calls, so
			// other calls neither read nor update the table.
			if(onceOnTurn)
			{
				if(m_situationVoicePlayedTurnDic.ContainsKey(situationIndex))
				{
					m_situationVoicePlayedTurnDic[situationIndex] = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTurn;
				}
				else
				{
					m_situationVoicePlayedTurnDic.Add(situationIndex, SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTurn);
				}
			}

			return true;
		}

		public void PlayDamageVoicePlayer(DamageReactionType damageReaction)
		{
			if(noSituationVoice || !m_isPlayer) { return; }

			float nowTime = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTime;
			// Cooldown example: with the last damage voice at 5.0, a hit at 5.8 (gap 0.8) is
			// skipped and a hit at 6.1 can play.
			if(nowTime - m_lastPlayedDamageVoiceTime <= 1.0f) { return; }


			// A playing debuff voice is cut off only by an Over reaction. Smaller reactions return
			// without playing, and the cooldown is left unchanged.
			if(SingletonMonoBehaviour<BattleManager>.instance.IsPlayingCharacterSituationVoice(m_characterId, ExcelDefine.BattleVoiceSituation.ReceiveDebuff))
			{
				if(damageReaction == DamageReactionType.Over)
				{
					SingletonMonoBehaviour<BattleManager>.instance.StopCharacterSituationVoice(m_characterId, ExcelDefine.BattleVoiceSituation.ReceiveDebuff);
				}
				else
				{
					return;
				}
			}


			bool playSuccess = false;
			switch(damageReaction)
			{
			// Any reaction outside these three cases plays nothing, so the cooldown time is not
			// advanced.
			case DamageReactionType.None:   playSuccess = PlaySituationVoice(ExcelDefine.BattleVoiceSituation.ReceiveDamageSmall,  false, false, ExcelDefine.BattleVoiceSituation.None); break;
			case DamageReactionType.Normal: playSuccess = PlaySituationVoice(ExcelDefine.BattleVoiceSituation.ReceiveDamageMedium, false, false, ExcelDefine.BattleVoiceSituation.None); break;
			case DamageReactionType.Over:   playSuccess = PlaySituationVoice(ExcelDefine.BattleVoiceSituation.ReceiveDamageLarge,  false, false, ExcelDefine.BattleVoiceSituation.None); break;
			}
			if(playSuccess) { m_lastPlayedDamageVoiceTime = nowTime; }
		}

		public void PlayDebuffVoicePlayer()
		{
			if(noSituationVoice || !m_isPlayer) { return; }

			// The debuff line yields to a large-damage line already playing. It is also limited to
			// once per turn through the onceOnTurn argument.
			if(SingletonMonoBehaviour<BattleManager>.instance.IsPlayingCharacterSituationVoice(m_characterId, ExcelDefine.BattleVoiceSituation.ReceiveDamageLarge))
			{
				return;
			}

			PlaySituationVoice(ExcelDefine.BattleVoiceSituation.ReceiveDebuff, true, false, ExcelDefine.BattleVoiceSituation.None);
		}

		public void PlayDamageVoiceEnemy(int nowHitPointRatio)
		{
			if(noSituationVoice || !m_isEnemy) { return; }

			float nowTime = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTime;
			if(nowTime - m_lastPlayedDamageVoiceTime <= 1.0f) { return; }

			bool playSuccess = false;
			// A ratio of 30 or more uses the taunt-damage and normal-damage lines, and below 30
			// uses the pinch lines. A roll of 20 or lower tries the once-per-turn taunt first. If
			// the taunt does not play, the plain damage line is tried instead.
			if(nowHitPointRatio >= 30)
			{
				if(Common.RandomRange(1, 100) <= 20)
				{
					playSuccess = PlaySituationVoice(ExcelDefine.BattleVoiceSituation.TauntDamage, true, false, ExcelDefine.BattleVoiceSituation.None);
				}

				if( ! playSuccess)
				{
					playSuccess = PlaySituationVoice(ExcelDefine.BattleVoiceSituation.ReceiveDamageNormal, false, false, ExcelDefine.BattleVoiceSituation.None);
				}
			}
			else
			{
				if(Common.RandomRange(1, 100) <= 20)
				{
					playSuccess = PlaySituationVoice(ExcelDefine.BattleVoiceSituation.TauntPinch, true, false, ExcelDefine.BattleVoiceSituation.None);
				}

				if( ! playSuccess)
				{
					playSuccess = PlaySituationVoice(ExcelDefine.BattleVoiceSituation.ReceiveDamagePinch, false, false, ExcelDefine.BattleVoiceSituation.None);
				}
			}

			if(playSuccess) { m_lastPlayedDamageVoiceTime = nowTime; }
		}

		/// <summary>
		/// Pairs a cue sheet (pack) name with a voice name inside it, as passed to
		/// BattleManager.PlayVoice.
		/// </summary>
		private class VoiceInfo
		{
			public VoiceInfo(string packName, string voiceName)
			{
				m_packName  = packName;
				m_voiceName = voiceName;
			}

			public string m_packName;
			public string m_voiceName;
		}

		//================================================================
		/// メンバ変数
		//================================================================
		private string m_characterId;

		private bool m_isPlayer;
		private bool m_isEnemy;

		private List<string> m_packNameList;
		private Dictionary<int, List<VoiceInfo>> m_situationVoiceDic;
		private Dictionary<int, int> m_situationVoicePlayedTurnDic;

		/// <summary>
		/// Battle time of the last damage voice that played. Both the player and the enemy damage
		/// helpers read and update it.
		/// </summary>
		private float m_lastPlayedDamageVoiceTime;
	}
}
