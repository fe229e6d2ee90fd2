/*
 * Numbers enemy mode changes, with None at zero and three modes after.
 */
using Garveto;

namespace Garveto
{
	public enum EnemyModeChangeType
	{
		None = 0,
		Mode1 = 1,
		Mode2 = 2,
		Mode3 = 3
	}
}
