/*
 * Reads the gRPC host address from configuration and opens one channel to it. When started with
 * "t", it runs a single check on one club lookup. Otherwise it loops, asking the user for a season
 * end year and a matchday, and prints that matchday's games and league table. Main owns the
 * channel for the whole run, and the finally block shuts it down on every way out, including the
 * early returns.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Bundesligaproto;
using Grpc.Net.Client;
using Microsoft.Extensions.Configuration;

namespace Bundesliga.GrpcClient.Https
{
	/// <summary>
	/// Console Client for testing GrpcService
	/// </summary>
	class Program
	{
		/// <summary>
		/// Set once at the start of Main and read only there, to look up the host address.
		/// </summary>
		static IConfigurationRoot _configuration;

		/// <summary>
		/// Reads User Entry and Calls the GrpcServer
		/// </summary>
		/// <param name="args">args[0] = "t" for Address Test</param>
		static async Task Main(string[] args)
		{
			// appsettings.json is optional, so a missing file gives an empty configuration, and
			// HostURI then reads as null rather than failing here.
			_configuration = new
				ConfigurationBuilder()
				.SetBasePath(AppContext.BaseDirectory)
				.AddJsonFile("appsettings.json", optional: true, reloadOnChange: true)
				.Build();

			string? hostUri = _configuration.GetSection("Connection").GetSection("HostURI").Value;

			// Lets HttpClient speak HTTP/2 without TLS, which gRPC needs when the configured
			// address uses plain http.
			AppContext.SetSwitch("System.Net.Http.SocketsHttpHandler.Http2UnencryptedSupport", true);

			var handler = new HttpClientHandler();
			var httpClient = new HttpClient(handler);

			// The channel sends every call made through the client below over the given
			// HttpClient.
			var channel = GrpcChannel.ForAddress(hostUri!,
				new GrpcChannelOptions { HttpClient = httpClient });
			var client = new BundesligaProtoService.BundesligaProtoServiceClient(channel);

			try
			{
				if (args.Length > 0)
					if (args[0] == "t")
					{
						try
						{
							// Test mode asks for the club with Id 9 and prints "ok" only if its
							// name matches the expected one; any failure prints the exception
							// instead.
							System.Console.WriteLine(
								(await client.GetVereinAsync(new VereinRequest() { Id = 9 })).Name ==
								"FC Bayern München" ? "ok" : "error");
							// Returning here still runs the finally block, so the channel is shut
							// down in test mode too.
							return;
						}
						catch (Exception e)
						{
							System.Console.WriteLine(e);
							return;
						}
					}
				System.Console.WriteLine();

				System.Console.WriteLine("Bundesliga - gRPC Client gestartet.");
				// Runs until input ends or -1 is entered; each pass makes one request for a
				// matchday and its table.
				while (true)
				{
					System.Console.WriteLine();
					System.Console.WriteLine("Gib die Jahreszahl des letzten Spieltages einer " +
					                         "Bundesligasaison ein... (oder -1, um das Programm zu beenden) :");

					int saisonEndYear = 0;
					bool validEndYear = false;
					string? inputText;
					do
					{
						inputText = System.Console.ReadLine();
						// Input that has ended ends the program, as -1 does.
						if (inputText == null) return;
						if (!string.IsNullOrEmpty(inputText))
							if (int.TryParse(inputText, out saisonEndYear))
							{
								if (saisonEndYear == -1) return;
								// The upper bound is fetched from the server on each numeric
								// entry, so it follows the data the server holds at that moment.
								var maxSaisonEndYear = await client.GetMaxSaisonEndYearAsync(
									new MaxSaisonEndyearRequest());
								// Accepts 1964 up to and including the server's maximum; with a
								// maximum of 2023, 2023 passes while 2024 and 1963 fail.
								// Non-numeric or empty input simply loops without a message.
								validEndYear = saisonEndYear > 1963 && !(saisonEndYear > maxSaisonEndYear.Saisonendyear);
								if (!validEndYear)
									System.Console.WriteLine(
										$"Bitte eine Jahreszahl zwischen 1964 und {maxSaisonEndYear.Saisonendyear} eingeben !");
							}
					}
					while (!validEndYear);

					System.Console.WriteLine("Gib eine Spieltagsnummer ein :");
					int saisonSpieltag;
					// Only checks that the entry parses as an integer; the matchday number goes to
					// the server as typed.
					do
					{
						inputText = System.Console.ReadLine();
						if (inputText == null) return;
					}
					while (!int.TryParse(inputText, out saisonSpieltag));

					var response = await client
						.GetSpieltagMitTabelleAsync(
							new GetSpieltagMitTabelleRequest
							{ Saisonendyear = saisonEndYear, Spieltagnr = saisonSpieltag });

					System.Console.WriteLine();
					System.Console.WriteLine(
						"~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
					System.Console.WriteLine();
					// A season is named by two years, so end year 2020 prints as season 2019/2020.
					System.Console.WriteLine(
						$"\t\t{saisonSpieltag}. Spieltag der Saison {saisonEndYear - 1}/{saisonEndYear}");
					System.Console.WriteLine();
					System.Console.WriteLine("\t\t\t\tSpiele");
					System.Console.WriteLine("\t\t\t\t~~~~~~");
					System.Console.WriteLine();

					foreach (var spiel in response.Spiele)
					{
						// Dates and club names are padded to fixed widths so the columns line up
						// for values up to those widths.
						System.Console.WriteLine($"\t{spiel.Datum.PadRight(22, ' ')} " +
						                         $"{spiel.Heimverein.PadRight(25, ' ')} - {spiel.Gastverein.PadRight(25, ' ')} " +
						                         $"{spiel.Heimtore} : {spiel.Gasttore}");
					}

					System.Console.WriteLine();
					System.Console.WriteLine("\t\t\t\tTabelle");
					System.Console.WriteLine("\t\t\t\t~~~~~~~");
					System.Console.WriteLine();

					foreach (var tabellenstand in response.Tabelle)
					{
						// Each table column adds the home and away counts; for example, 5 home
						// wins and 3 away wins show as 8, right-aligned in three characters.
						System.Console.WriteLine($"\t{tabellenstand.Rank.PadLeft(3, ' ')}  " +
						                         $"{tabellenstand.Verein.PadRight(25, ' ')} " +
						                         $"{tabellenstand.Spielanzahlheim + tabellenstand.Spielanzahlgast,3} " +
						                         $"{tabellenstand.Siegeheim + tabellenstand.Siegegast,3}  " +
						                         $"{tabellenstand.Remisheim + tabellenstand.Remisgast,3}  " +
						                         $"{tabellenstand.Niederlagenheim + tabellenstand.Niederlagengast,3} " +
						                         $"{tabellenstand.Toreheimheim + tabellenstand.Toregastheim,5} : {tabellenstand.Toreheimgast + tabellenstand.Toregastgast,2} " +
						                         $"{tabellenstand.Heimpunkte + tabellenstand.Gastpunkte,5}");
					}

					System.Console.WriteLine();
					System.Console.WriteLine(
						"~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
					System.Console.WriteLine();

					System.Console.WriteLine();
				}
			}
			finally
			{
				// call ShutdownAsync allows the client to shutdown gracefully before terminating the process.
				await channel.ShutdownAsync();
			}
		}
	}
}
