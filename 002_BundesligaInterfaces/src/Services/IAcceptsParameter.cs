/*
 * Lets a component receive a single untyped parameter object.
 */
namespace Bundesliga.Interfaces.Services
{
	public interface IAcceptsParameter
	{
		void SetParameter(object parameter);
	}
}
