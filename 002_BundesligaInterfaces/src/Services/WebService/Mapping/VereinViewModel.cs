/*
 * Data contract for a club whose id and name are both serialised.
 */
using System.Runtime.Serialization;

namespace Bundesliga.Interfaces.Services.WebService.Mapping
{
	[DataContract]
	public class VereinViewModel
	{
		[DataMember]
		public int Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		public VereinViewModel() { }

		public VereinViewModel(int id, string name)
		{
			Id = id;
			Name = name;
		}
	}
}
