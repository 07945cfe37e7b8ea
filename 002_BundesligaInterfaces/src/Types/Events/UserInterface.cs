/*
 * Names the three user-interface areas: results, history and statistics.
 */
namespace Bundesliga.Interfaces.Types.Events
{
	public enum UserInterface
	{
		Results,
		History,
		Statistics
	}
}
