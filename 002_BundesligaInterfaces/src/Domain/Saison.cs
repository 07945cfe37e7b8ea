/*
 * Season entity holding its id, its end year, and lists of matches, matchdays and club links. Both
 * constructors create these lists empty, so they are never null after construction.
 */
using System;
using System.Collections.Generic;

namespace Bundesliga.Interfaces.Domain
{
	[Serializable]
	public sealed class Saison : IEqualityComparer<Saison>
	{
		public int    Id      { get; set; }
		public int    EndYear { get; set; }

		public List<Spiel>       Spiele       { get; set; }
		public List<Spieltag>    Spieltage    { get; set; }
		public List<SaisonVereine> SaisonVereine { get; set; }

		public Saison()
		{
			Spiele       = new List<Spiel>();
			Spieltage    = new List<Spieltag>();
			SaisonVereine = new List<SaisonVereine>();
		}

		public Saison(int id, int endYear): this()
		{
			Id      = id;
			EndYear = endYear;
		}

		/// <summary>
		/// Shows the season as start and end year; for example, EndYear 2000 gives "1999 / 2000".
		/// </summary>
		public override string ToString()
		{
			return $"{EndYear - 1} / {EndYear}";
		}

        /// <summary>
        /// Two seasons are equal when both Id and EndYear match. A null on either side, or on both,
        /// gives false. The instance's own fields are ignored, so any Saison object can serve as
        /// the comparer.
        /// </summary>
        public bool Equals(Saison x, Saison y)
        {
            if (x == null || y == null)
                return false;

            return x.Id == y.Id && x.EndYear == y.EndYear;
        }

        /// <summary>
        /// Hashes on Id alone, which stays consistent with Equals because equal seasons always
        /// share an Id.
        /// </summary>
        public int GetHashCode(Saison obj)
        {
            return obj.Id;
        }
    }
}
