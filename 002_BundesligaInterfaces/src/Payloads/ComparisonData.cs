/*
 * Pairs two clubs for comparison, optionally within one season. Constructors that take a match use
 * its home club as Verein1 and its away club as Verein2, and that match must not be null. The
 * two-club form leaves Saison null, and Saison can only be set through a constructor.
 */
using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Payloads
{
	public class ComparisonData
	{
		public Verein Verein1 { get; set; }
		public Verein Verein2 { get; set; }
		public Saison Saison { get; private set; }

		public ComparisonData() { }
		public ComparisonData(Spiel spiel) : this(spiel.HeimVereinEntity, spiel.GastVereinEntity, spiel.SaisonEntity) { }
		public ComparisonData(Spiel spiel, Saison saison) : this(spiel.HeimVereinEntity, spiel.GastVereinEntity, saison) { }
		public ComparisonData(Verein verein1, Verein verein2)
		{
			Verein1 = verein1;
			Verein2 = verein2;
			Saison = null;
		}
		public ComparisonData(Verein verein1, Verein verein2, Saison saison) : this(verein1, verein2)
		{
			Saison = saison;
		}
	}
}
