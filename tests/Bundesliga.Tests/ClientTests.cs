/*
 * Starts the console client as its own process against the shared server from ServerFixture and
 * checks what it prints, once with the argument "t" and no input, and once fed answers on standard
 * input.
 */
using Xunit;

namespace Bundesliga.Tests;

[Collection("Server")]
public class ClientTests
{
    private readonly ServerFixture _server;

    public ClientTests(ServerFixture server)
    {
        _server = server;
    }

    [Fact]
    public async Task T_prints_ok_for_club_9()
    {
        Assert.Equal("ok", (await _server.RunClient("", "t")).Trim());
    }

    [Fact]
    public async Task Interactive_checks_the_year_and_prints_games_and_table_until_minus_1()
    {
        // The input lines go as follows: 1950 is outside the allowed years and is asked again,
        // 1995 picks season 1994/1995, 2 picks the matchday and -1 ends the loop.
        string output = await _server.RunClient("1950\n1995\n2\n-1\n");

        Assert.Contains("Bitte eine Jahreszahl zwischen 1964 und 2024 eingeben !", output);
        Assert.Contains("2. Spieltag der Saison 1994/1995", output);
        Assert.Matches(@"Borussia Dortmund\s+- Werder Bremen\s+3 : 0", output);
        // Dortmund won on matchday 2 and lost on matchday 1: two points at two a win until 1995.
        Assert.Matches(@"1\.  Borussia Dortmund\s+2\s+1\s+0\s+1\s+4 :  2\s+2\r?\n", output);
        Assert.EndsWith("beenden) :", output.TrimEnd());
    }
}
