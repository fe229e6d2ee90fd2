/*
 * Maps boss enemy keys to an integer for the start of their death sequence. A float offset exists
 * only for the two EB_HUNE keys.
 */
using System.Collections.Generic;
namespace Garveto
{
	public class se_en
	{
		/// <summary>
		/// Keys come in pairs that share a value, such as 669 for both EB_TANK keys; EB_LAST_01 and
		/// EB_LAST_02 differ.
		/// </summary>
		public static readonly Dictionary<string, int> ENEMY_B_DEATH_START_SE_DIC = new Dictionary<string, int>
		{
			{
				"EB_TANK_01",
				669
			},
			{
				"EB_TANK_02",
				669
			},
			{
				"EB_DOOR_01",
				218
			},
			{
				"EB_DOOR_02",
				218
			},
			{
				"EB_HUNE_01",
				670
			},
			{
				"EB_HUNE_02",
				670
			},
			{
				"EB_LAST_01",
				635
			},
			{
				"EB_LAST_02",
				674
			}
		};

		public static readonly Dictionary<string, float> ENEMY_B_DEATH_START_SE_OFFSET_DIC = new Dictionary<string, float>
		{
			{
				"EB_HUNE_01",
				1f
			},
			{
				"EB_HUNE_02",
				1f
			}
		};
	}
}
