namespace Garveto
{
	/// <summary>
	/// 画面の解像度。The values rise with the resolution, as UiSystemConfigWindow compares them.
	/// </summary>
	public enum DisplaySize
	{
		Resolution_720p,
		Resolution_1080p,
		Resolution_1440p,
		Resolution_2160p,
	}
}
