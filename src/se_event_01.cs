/*
 * Declares an empty class with no members.
 */
namespace Garveto
{
	public class se_event_01
	{
	}
}
