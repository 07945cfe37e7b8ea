/*
 * Link entry between one season and one club, carrying both the ids and the related objects.
 */
using System;

namespace Bundesliga.Interfaces.Domain
{
	[Serializable]
	public class SaisonVereine
	{
		public int    SaisonId    { get; set; }
		public Saison Saison      { get; set; }

		public int    VereinId    { get; set; }
		public Verein Verein      { get; set; }
	}
}
