namespace Garveto
{
	/// <summary>
	/// Cues of the built-in sound cue sheet that field gimmicks play by id. The sheet's id table is
	/// not in the sources, so the cues are numbered in the order listed.
	/// </summary>
	public class BuildinCueSheet
	{
		public enum CueId
		{
			SE_GMK_SWITCH_01,
			SE_GMK_SWITCH_02,
			SE_GMK_SWITCH_03,
			SE_GMK_WORK_01,
			SE_GMK_TELEPORT_01,
		}
	}
}
