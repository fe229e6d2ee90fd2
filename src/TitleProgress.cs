namespace Garveto
{
	/// <summary>
	/// タイトル画面の進行度。ID is the m_id of a MstTitleProgressData row.
	/// </summary>
	public static class TitleProgress
	{
		public enum ID
		{
			Dirty = 1,
			SeaDirty,
			RiverDirty,
			Ship,
			Airship,
			AirshipPowerUpRepair,
			DarkCastle,
			MoonBig,
			MoonEnd1,
			MoonEnd2,
		}
	}
}
