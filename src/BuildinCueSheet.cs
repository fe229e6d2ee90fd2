namespace Garveto
{
	/// <summary>
	/// Cues of the system cue sheet that field gimmicks play by id (SoundManager.PlaySe(int)). The
	/// sheet's names for them are not in the sources: the switch and work cues take the gimmick
	/// cues between the doors' and the elevator doors' that no caller plays, and the teleport the
	/// cue that the extra dungeon's warp plays in the same place.
	/// </summary>
	public class BuildinCueSheet
	{
		public enum CueId
		{
			SE_GMK_SWITCH_01 = se_sys.GIMMICK_08,
			SE_GMK_SWITCH_02 = se_sys.GIMMICK_09,
			SE_GMK_SWITCH_03 = se_sys.GIMMICK_10,
			SE_GMK_WORK_01 = se_sys.GIMMICK_11,
			SE_GMK_TELEPORT_01 = se_sys.GIMMICK_17,
		}
	}
}
