namespace Garveto
{
	/// <summary>
	/// The ground that the airship sets the party down on: the walkable navigation area, and the
	/// highest area cost that still counts as walkable.
	/// </summary>
	public static class Walkable
	{
		public const string walkableName = NavMeshAreaName.Walkable;
		public const float walkableCost = 1f;
	}
}
