/*
 * Data contract for one match between two club view models, with the goals kept as strings.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace Bundesliga.Interfaces.Services.WebService.Mapping
{
	[DataContract]
	public class SpielViewModel
	{
		public SpielViewModel() { }

		/// <summary>
		/// Goals become invariant-culture text; for example, 3 becomes "3".
		/// </summary>
		public SpielViewModel(VereinViewModel heimverein, VereinViewModel gastverein, int heimtore, int gasttore)
		{
			HeimTore = heimtore.ToString(CultureInfo.InvariantCulture);
			GastTore = gasttore.ToString(CultureInfo.InvariantCulture);
			HeimVerein  = heimverein;
			GastVerein  = gastverein;
		}

		/// <summary>
		/// Unplayed match: both goals are "-", the same placeholder Spiel uses for a match without
		/// a result.
		/// </summary>
		public SpielViewModel(VereinViewModel heimverein, VereinViewModel gastverein)
		{
			HeimTore = @"-";
			GastTore = "-";
			HeimVerein = heimverein;
			GastVerein = gastverein;
		}

		[DataMember]
		public VereinViewModel HeimVerein { get; set; }

		[DataMember]
		public VereinViewModel GastVerein { get; set; }

		[DataMember]
		public string HeimTore { get; set; }

		[DataMember]
		public string GastTore { get; set; }
	}
}
