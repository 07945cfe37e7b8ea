/*
 * Rating scale for comments, from -3 to +3 with zero as neutral.
 */
namespace Bundesliga.Interfaces.Types
{
	public enum KommentarBewertung
	{
		Plus3 = 3, 
		Plus2 = 2,
		Plus1 = 1,
		Neutral = 0,
		Minus1 = -1,
		Minus2 = -2,
		Minus3 = -3,
	}
}
