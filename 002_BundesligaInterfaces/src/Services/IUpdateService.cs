/*
 * Runs an update asynchronously and exposes handlers for its start and its end.
 */
using System;
using System.Threading.Tasks;

namespace Bundesliga.Interfaces.Services
{
	public interface IUpdateService
	{
		EventHandler UpdateStarted { get; set; }
		EventHandler UpdateFinished { get; set; }
		Task Run();
	}
}
