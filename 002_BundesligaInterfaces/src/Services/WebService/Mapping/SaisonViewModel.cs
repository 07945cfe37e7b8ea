/*
 * Data contract for a season and its matchdays. Only members marked DataMember are serialised.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bundesliga.Interfaces.Services.WebService.Mapping
{
	[DataContract]
	public class SaisonViewModel
	{
		public SaisonViewModel() { }

		public SaisonViewModel(int id, int endYear)
		{
			ID      = id;
			EndYear = endYear;
		}

		[DataMember]
		public int ID { get; set; }

		[DataMember]
		public int EndYear { get; set; }

		[DataMember]
		public List<SpieltagViewModel> Spieltage { get; set; }

		/// <summary>
		/// Computed display text; for example, EndYear 2000 gives "1999/2000". It is not
		/// serialised.
		/// </summary>
		public string Period => $"{EndYear - 1}/{EndYear}";

		public override string ToString()
		{
			return Period;
		}
	}
}
