/*
 * Turns a season view model from the web mapping into a Saison entity.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Services.WebService.Mapping;

namespace Bundesliga.Interfaces.Services
{
	public interface ISaisonConverter
	{
		Saison Convert(SaisonViewModel saisonViewModel);
	}
}
