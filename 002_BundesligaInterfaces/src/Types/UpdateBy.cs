/*
 * Names the two sources an update can come from.
 */
namespace Bundesliga.Interfaces.Types
{
	public enum UpdateBy
	{
		SoccerStats,
		Kicker
	}
}
