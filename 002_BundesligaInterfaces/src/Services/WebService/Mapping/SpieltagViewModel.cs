/*
 * Data contract for a matchday with its season, number, date and matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace Bundesliga.Interfaces.Services.WebService.Mapping
{
	[DataContract]
	public class SpieltagViewModel
	{
		public SpieltagViewModel() { }

		/// <summary>
		/// The date is stored as invariant-culture text, so readers must parse it with the
		/// invariant culture.
		/// </summary>
		public SpieltagViewModel(int id, SaisonViewModel saison, List<SpielViewModel> spiele, int nummer, DateTime datum)
		{
			ID    = id;
			Saison   = saison;
			Nummer  = nummer;
			Datum = datum.ToString(CultureInfo.InvariantCulture);
			Spiele = spiele;
		}

		[DataMember]
		public int ID { get; set; }

		[DataMember]
		public SaisonViewModel Saison { get; set; }

		[DataMember]
		public int Nummer { get; set; }

		[DataMember]
		public string Datum { get; set; }

		[DataMember]
		public List<SpielViewModel> Spiele { get; set; }
	}
}
