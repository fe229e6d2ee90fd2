/*
 * Builds a battle sequence from a master row and scans it for the motions, effects, SE packs,
 * voice packs and enemy IDs its commands use. A BattleSequenceParameter holds a list of events,
 * and each event holds a list of commands. Each command keeps the master row it came from, so the
 * scanners can read param1 and param2. The constructors chain, so one row yields one event holding
 * one command. Every scanner walks all events and their commands in order, resolves IDs through
 * the MasterDataManager singleton, and returns null rather than an empty collection when nothing
 * matched.
 */
namespace Garveto
{
	using System.Collections.Generic;

	public class BattleSequenceParameter
	{
		public string m_sequenceId;

		public List<BattleSequenceEventParameter> m_eventList;

		public BattleSequenceParameter(string sequenceId, MstBattleSequenceData.Param param)
		{
			m_sequenceId = sequenceId;
			var eventParam = new BattleSequenceEventParameter(param);
			// SafeAdd is called on the still-null field, and the list it returns becomes
			// m_eventList.
			m_eventList = m_eventList.SafeAdd(eventParam); // ほとんどの場合はコレ一つ
		}

		/// <summary>
		/// Collects the motion names used by one performer. With memberNo 0 it takes commands aimed
		/// at the skill user. With another number it takes commands that follow a
		/// ChangeControlChara whose param1 parses to that number.
		/// </summary>
		public List<string> GetUseMotionNameList(int memberNo = 0)
		{
			List<string> motionNameList = null;
			for (int i = 0; i < m_eventList.Count; i++)
			{
				// The target is reset to the user at the start of each event, so a
				// ChangeControlChara only governs the later commands of its own event.
				string controlTarget = BattleCommon.SEQUENCE_CONTROL_USER;
				BattleSequenceEventParameter eventParam = m_eventList[i];
				for (int j = 0; j < eventParam.m_commandList.Count; j++)
				{
					BattleSequenceCommandParameter commandParam = eventParam.m_commandList[j];
					string motionId = null;
					switch (commandParam.m_command)
					{
						// 操作対象キャラクター指定
						case ExcelDefine.BattleSequenceCommand.ChangeControlChara:
							// param1 is kept as given. Below it is compared with the user
							// constant, and any other value is treated as a member target.
							controlTarget = commandParam.m_param.m_param1;
							break;
						// キャラモーション再生系全て
						case ExcelDefine.BattleSequenceCommand.CharaMove:
						case ExcelDefine.BattleSequenceCommand.CharaSpin:
						case ExcelDefine.BattleSequenceCommand.CharaMotionPlay:
							motionId = commandParam.m_param.m_param1;
							break;
					}
					// The filter runs for every command, including ChangeControlChara itself, but
					// only motion commands set motionId, so only they can add a name.
					if (controlTarget == BattleCommon.SEQUENCE_CONTROL_USER)
					{
						//スキルを使うユーザーを絞ってる
						if (memberNo != 0)
						{
							continue;
						}
					}
					else
					{
						// The member number is what remains of param1 once the member prefix is
						// removed. For example, with commands [motion A, ChangeControlChara to the
						// prefix followed by 2, motion B], memberNo 0 yields A and memberNo 2
						// yields B.
						int targetNo = controlTarget.Replace(BattleCommon.SEQUENCE_CONTROL_MEMBER, string.Empty).ToInt();
						if (memberNo != targetNo)
						{
							continue;
						}
					}
					if (!motionId.IsNullOrEmpty() && motionId != BattleCommon.SEQUENCE_PARAM_STRING_NONE)
					{
						List<MstMotionData.Param> motionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(motionId);
						// Only the first motion row's name is used, while the effect, SE and voice
						// scanners read every row of a motion.
						if (!motionData.IsNullOrEmpty() && !motionData[0].m_motionName.IsNullOrEmpty())
						{
							// SafeAdd skips a name already listed, so a motion used twice appears
							// once in the list.
							motionNameList = motionNameList.SafeAdd(motionData[0].m_motionName);
						}
					}
				}
			}

			return motionNameList;
		}

		/// <summary>
		/// Maps each effect name to a load count, adding skillUseMemberCount for each occurrence.
		/// For example, effect X played once directly and once through a motion, with
		/// skillUseMemberCount 3, gives X = 6. Unlike the motion-name scan, commands are not
		/// filtered by control target.
		/// </summary>
		public Dictionary<string, int> GetUseEffectNameAndCountDic(int skillUseMemberCount)
		{
			Dictionary<string,int> effectNameAndCountDic = null;
			for (int i = 0; i < m_eventList.Count; i++)
			{
				BattleSequenceEventParameter eventParam = m_eventList[i];
				for (int j = 0; j < eventParam.m_commandList.Count; j++)
				{
					BattleSequenceCommandParameter commandParam = eventParam.m_commandList[j];
					switch (commandParam.m_command)
					{
						// エフェクト再生
						case ExcelDefine.BattleSequenceCommand.EffectPlay:
						{
							// EffectPlay names its effect in param1; empty IDs and effects without
							// a master name are skipped.
							string effectId = commandParam.m_param.m_param1;
							if (!effectId.IsNullOrEmpty())
							{
								MstEffectData.Param effectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(effectId);
								if (effectData != null && !effectData.m_effectName.IsNullOrEmpty())
								{
									if (effectNameAndCountDic == null)
									{
										// The dictionary is created only on the first hit, so a
										// sequence with no usable effect returns null.
										effectNameAndCountDic = new Dictionary<string, int>(32);
									}
									if (effectNameAndCountDic.ContainsKey(effectData.m_effectName))
									{
										effectNameAndCountDic[effectData.m_effectName] += skillUseMemberCount;
									}
									else
									{
										effectNameAndCountDic.Add(effectData.m_effectName, skillUseMemberCount);
									}
								}
							}
						}
							break;
						// キャラモーション再生
						case ExcelDefine.BattleSequenceCommand.CharaMove:
						case ExcelDefine.BattleSequenceCommand.CharaSpin:
						case ExcelDefine.BattleSequenceCommand.CharaMotionPlay:
						{
							string motionId = commandParam.m_param.m_param1;
							if (!motionId.IsNullOrEmpty() && motionId != BattleCommon.SEQUENCE_PARAM_STRING_NONE)
							{
								List<MstMotionData.Param> motionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(motionId);
								if (!motionData.IsNullOrEmpty())
								{
									// Each row of the motion can carry its own effect ID, and
									// every row counts.
									for (int k = 0; k < motionData.Count; k++)
									{
										string effectId = motionData[k].m_effectId;
										if (!effectId.IsNullOrEmpty())
										{
											MstEffectData.Param effectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(effectId);
											if (effectData != null && !effectData.m_effectName.IsNullOrEmpty())
											{
												if (effectNameAndCountDic == null)
												{
													effectNameAndCountDic = new Dictionary<string, int>(32);
												}
												if (effectNameAndCountDic.ContainsKey(effectData.m_effectName))
												{
													effectNameAndCountDic[effectData.m_effectName] += skillUseMemberCount;
												}
												else
												{
													effectNameAndCountDic.Add(effectData.m_effectName, skillUseMemberCount);
												}
											}
										}
									}
								}
							}
						}
							break;
						// 敵召喚
						case ExcelDefine.BattleSequenceCommand.SummonEnemy:
						{
							// SummonEnemy names its effect in param2, because param1 holds the
							// enemy ID that GetSummonOrCostumeEnemyIdList reads.
							string effectId = commandParam.m_param.m_param2;
							if (!effectId.IsNullOrEmpty())
							{
								MstEffectData.Param effectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(effectId);
								if (effectData != null && !effectData.m_effectName.IsNullOrEmpty())
								{
									if (effectNameAndCountDic == null)
									{
										effectNameAndCountDic = new Dictionary<string, int>(32);
									}
									if (effectNameAndCountDic.ContainsKey(effectData.m_effectName))
									{
										effectNameAndCountDic[effectData.m_effectName] += skillUseMemberCount;
									}
									else
									{
										effectNameAndCountDic.Add(effectData.m_effectName, skillUseMemberCount);
									}
								}
							}
						}
							break;
					}
				}
			}
			
			return effectNameAndCountDic;
		}

		/// <summary>
		/// Lists SE pack names from SePlay commands and from the motions' own SE packs; duplicates
		/// are skipped and null is returned when there are none.
		/// </summary>
		public List<string> GetUseSePackList()
		{
			List<string> sePackNameList = null;
			for (int i = 0; i < m_eventList.Count; i++)
			{
				BattleSequenceEventParameter eventParam = m_eventList[i];
				for (int j = 0; j < eventParam.m_commandList.Count; j++)
				{
					BattleSequenceCommandParameter commandParam = eventParam.m_commandList[j];
					switch (commandParam.m_command)
					{
						// SE再生
						case ExcelDefine.BattleSequenceCommand.SePlay:
							// SePlay names the pack directly in param1, with no master lookup.
							if (!commandParam.m_param.m_param1.IsNullOrEmpty())
							{
								sePackNameList = sePackNameList.SafeAdd(commandParam.m_param.m_param1);
							}
							break;
						// キャラモーション再生
						case ExcelDefine.BattleSequenceCommand.CharaMove:
						case ExcelDefine.BattleSequenceCommand.CharaSpin:
						case ExcelDefine.BattleSequenceCommand.CharaMotionPlay:
							string motionId = commandParam.m_param.m_param1;
							if (!motionId.IsNullOrEmpty() && motionId != BattleCommon.SEQUENCE_PARAM_STRING_NONE)
							{
								List<MstMotionData.Param> motionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(motionId);
								if (!motionData.IsNullOrEmpty())
								{
									for (int k = 0; k < motionData.Count; k++)
									{
										if (!motionData[k].m_sePack.IsNullOrEmpty())
										{
											sePackNameList = sePackNameList.SafeAdd(motionData[k].m_sePack);
										}
									}
								}
							}
							break;
					}
				}
			}

			return sePackNameList;
		}

		/// <summary>
		/// Lists voice pack names from VoicePlay commands and from the voice IDs of played motions,
		/// and returns null when none are found.
		/// </summary>
		public List<string> GetUseVoicePackList()
		{
			List<string> voicePackNameList = null;
			for (int i = 0; i < m_eventList.Count; i++)
			{
				BattleSequenceEventParameter eventParam = m_eventList[i];
				for (int j = 0; j < eventParam.m_commandList.Count; j++)
				{
					BattleSequenceCommandParameter commandParam = eventParam.m_commandList[j];
					switch (commandParam.m_command)
					{
						// ボイス再生
						case ExcelDefine.BattleSequenceCommand.VoicePlay:
						{
							// The VoicePlay param1 goes to the voice lookup without an empty
							// check, and each returned row's pack name is added without one as
							// well.
							List<MstVoiceBattleSkillData.Param> voiceBattleSkillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetVoiceBattleSkillData(commandParam.m_param.m_param1);
							if (!voiceBattleSkillData.IsNullOrEmpty())
							{
								for (int k = 0; k < voiceBattleSkillData.Count; k++)
								{
									voicePackNameList = voicePackNameList.SafeAdd(voiceBattleSkillData[k].m_packName);
								}
							}
						}
							break;
						// キャラモーション再生
						case ExcelDefine.BattleSequenceCommand.CharaMove:
						case ExcelDefine.BattleSequenceCommand.CharaSpin:
						case ExcelDefine.BattleSequenceCommand.CharaMotionPlay:
							string motionId = commandParam.m_param.m_param1;
							if (!motionId.IsNullOrEmpty() && motionId != BattleCommon.SEQUENCE_PARAM_STRING_NONE)
							{
								List<MstMotionData.Param> motionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(motionId);
								if (!motionData.IsNullOrEmpty())
								{
									for (int k = 0; k < motionData.Count; k++)
									{
										// Motion rows with an empty voice ID are skipped before
										// the lookup.
										if (!motionData[k].m_voiceId.IsNullOrEmpty())
										{
											List<MstVoiceBattleSkillData.Param> voiceBattleSkillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetVoiceBattleSkillData(motionData[k].m_voiceId);
											if (!voiceBattleSkillData.IsNullOrEmpty())
											{
												for (int l = 0; l < voiceBattleSkillData.Count; l++)
												{
													voicePackNameList = voicePackNameList.SafeAdd(voiceBattleSkillData[l].m_packName);
												}
											}
										}
									}
								}
							}
							break;
					}
				}
			}

			return voicePackNameList;
		}

		/// <summary>
		/// Both summon and costume change name the enemy in param1; each ID is added once, with
		/// no empty check.
		/// </summary>
		public List<string> GetSummonOrCostumeEnemyIdList()
		{
			List<string> enemyIdList = null;
			for (int i = 0; i < m_eventList.Count; i++)
			{
				BattleSequenceEventParameter eventParam = m_eventList[i];
				for (int j = 0; j < eventParam.m_commandList.Count; j++)
				{
					BattleSequenceCommandParameter commandParam = eventParam.m_commandList[j];
					switch (commandParam.m_command)
					{
						// 敵召喚・敵衣装変更
						case ExcelDefine.BattleSequenceCommand.SummonEnemy:
						case ExcelDefine.BattleSequenceCommand.CostumeEnemy:
							enemyIdList = enemyIdList.SafeAdd(commandParam.m_param.m_param1);
							break;
					}
				}
			}

			return enemyIdList;
		}

	}

	/// <summary>
	/// One trigger within a sequence: the event kind and its numeric parameter, plus the commands
	/// it runs.
	/// </summary>
	public class BattleSequenceEventParameter
	{
		public ExcelDefine.BattleSequenceEvent m_event;

		public int m_eventParam;

		public List<BattleSequenceCommandParameter> m_commandList;

		public BattleSequenceEventParameter(MstBattleSequenceData.Param param)
		{
			// The event and its single command are both read from the same master row passed in by
			// BattleSequenceParameter.
			m_event = (ExcelDefine.BattleSequenceEvent)param.m_event;
			m_eventParam = param.m_eventParam;
			var commandParam = new BattleSequenceCommandParameter(param);
			m_commandList = m_commandList.SafeAdd(commandParam); // ほとんどの場合はコレ一つ
		}
	}

	/// <summary>
	/// One command: its kind, cast from the master row, plus the row itself so the scanners can
	/// read its string parameters.
	/// </summary>
	public class BattleSequenceCommandParameter
	{
		public ExcelDefine.BattleSequenceCommand m_command;

		public MstBattleSequenceData.Param m_param;

		public BattleSequenceCommandParameter(MstBattleSequenceData.Param param)
		{
			m_command = (ExcelDefine.BattleSequenceCommand)param.m_command;
			m_param = param;
		}
	}
}
