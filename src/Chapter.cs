namespace Garveto
{
	/// <summary>
	/// シナリオの章。EventManager.GetCurrentChapter picks one from the scenario progress.
	/// </summary>
	public enum Chapter
	{
		None,
		Chapter_1_0,
		Chapter_1_1,
		Chapter_1_2,
		Chapter_1_3,
		Chapter_2_1,
		Chapter_2_2,
		Chapter_2_3,
		Chapter_3_1,
		Chapter_3_2,
		Chapter_3_3,
		Chapter_4_1,
		Chapter_4_2,
		Chapter_4_3,
		Chapter_4_4,
	}
}
