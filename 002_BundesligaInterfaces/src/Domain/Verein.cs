/*
 * Club entity with an id, a name, and lists of its away matches, home matches and season links.
 * Both constructors create these lists empty, so they are never null after construction.
 */
using System;
using System.Collections.Generic;

namespace Bundesliga.Interfaces.Domain
{
	[Serializable]
	public class Verein
	{
		public int    Id   { get; set; }
		public string Name { get; set; }

		public List<Spiel> GastVereinSpiele { get; set; }
		public List<Spiel> HeimVereinSpiele { get; set; }
		public List<SaisonVereine> SaisonVereine { get; set; }

		public Verein()
		{
			GastVereinSpiele = new List<Spiel>();
			HeimVereinSpiele = new List<Spiel>();
			SaisonVereine = new List<SaisonVereine>();
		}

		public Verein(int id, string name): this()
		{
			Id = id;
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
