/*
 * Contract to show a named view in a named region, passing one parameter object.
 */
namespace Bundesliga.Interfaces.Services
{
	public interface INavigationService
	{
		void Navigate(
			string viewName,
			string viewIdentifier,
			string regionName,
			bool createScopedRegionManager,
			object parameter);
	}
}
