/*
 * ScriptableObject holding named sheets of Param rows. Each row is a flat set of ints and bools
 * plus string ids for setsuna, sequence, machinery sequence, collision and voice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstSkillData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_usablePlace;

			public int m_selectTarget;

			public bool m_enableSealed;

			public int m_bombedNum;

			public int m_linkMemberCount;

			public int m_linkMemberType;

			public int m_costMp;

			public int m_addSp;

			public int m_addSpKill;

			public int m_afterAtb;

			/// <summary>
			/// m_afterAtb, m_coolTurn and m_addSp each come with Setsuna, Kill or Init variants,
			/// and every variant is its own stored field.
			/// </summary>
			public int m_afterAtbSetsuna;

			public int m_afterAtbKill;

			public int m_coolTurnInit;

			public int m_coolTurn;

			public int m_coolTurnSetsuna;

			public string m_setsunaId;

			public string m_sequenceId;

			public string m_machinerySequenceId;

			/// <summary>
			/// m_collisionId is the only array in the row and has no initializer, so a Param built
			/// in code starts with it null.
			/// </summary>
			public string[] m_collisionId;

			public string m_voiceId;
		}

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
