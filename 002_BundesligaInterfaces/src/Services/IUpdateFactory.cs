/*
 * Contract to load season data from a URL for a given end year, and to return a Saison by its end
 * year.
 */
using System.Threading.Tasks;
using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Services
{
	public interface IUpdateFactory
	{
		void Load(string url, int saisonEndyear);
		Task<Saison> GetSaison(int saisonEndYear);
	}
}
