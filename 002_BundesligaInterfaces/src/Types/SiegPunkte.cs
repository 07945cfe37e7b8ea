/*
 * Points per win; Tabellenstand multiplies the win count by this numeric value.
 */
namespace Bundesliga.Interfaces.Types
{
	public enum SiegPunkte
	{
		Faktor2 = 2,
		Faktor3 = 3
	}
}
