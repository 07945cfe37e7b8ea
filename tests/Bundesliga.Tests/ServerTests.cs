/*
 * Calls the running server from ServerFixture through the generated gRPC client, on the database
 * built from the SQL script. It covers a single club and the stream of all clubs, a matchday with
 * the table up to it, the latest season end year, and the NotFound status for an unknown club or
 * season.
 */
using Bundesligaproto;
using Grpc.Core;
using Xunit;

namespace Bundesliga.Tests;

[Collection("Server")]
public class ServerTests
{
    private readonly BundesligaProtoService.BundesligaProtoServiceClient _client;

    public ServerTests(ServerFixture server)
    {
        _client = server.Client;
    }

    [Fact]
    public async Task GetVerein_answers_the_club_and_NotFound_for_an_unknown_id()
    {
        var verein = await _client.GetVereinAsync(new VereinRequest { Id = 9 });
        Assert.Equal("FC Bayern München", verein.Name);

        var error = await Assert.ThrowsAsync<RpcException>(async () => await _client.GetVereinAsync(new VereinRequest { Id = 999 }));
        Assert.Equal(StatusCode.NotFound, error.StatusCode);
    }

    [Fact]
    public async Task GetAlleVereine_streams_every_club()
    {
        var call = _client.GetAlleVereine(new AlleVereineRequest());
        var ids = new List<int>();
        // MoveNext returns false once the server ends the stream; the ids are sorted, so their
        // arrival order does not matter.
        while (await call.ResponseStream.MoveNext(CancellationToken.None))
            ids.Add(call.ResponseStream.Current.Id);

        Assert.Equal(new[] { 1, 4, 9, 12 }, ids.Order());
    }

    [Fact]
    public async Task GetSpieltagMitTabelle_gives_the_matchday_games_and_the_table_up_to_it()
    {
        var response = await _client.GetSpieltagMitTabelleAsync(
            new GetSpieltagMitTabelleRequest { Saisonendyear = 2024, Spieltagnr = 2 });

        Assert.Equal(new[] { "FC Bayern München", "Hamburger SV" }, response.Spiele.Select(s => s.Heimverein).Order());
        // Bayern 4:0 at Bremen on matchday 1 and 1:1 with Dortmund on matchday 2: four points at three a win.
        var bayern = response.Tabelle[0];
        // The response keeps home and away values apart, so the points and the two goal fields are
        // added up: 4 + 1 = 5 goals.
        Assert.Equal(("1.", "FC Bayern München", 4, 5), (bayern.Rank, bayern.Verein, bayern.Heimpunkte + bayern.Gastpunkte, bayern.Toreheimheim + bayern.Toregastheim));
        Assert.Equal(4, response.Tabelle.Count);

        // No season ends in 1980, so the call fails with NotFound.
        var error = await Assert.ThrowsAsync<RpcException>(async () => await _client.GetSpieltagMitTabelleAsync(
            new GetSpieltagMitTabelleRequest { Saisonendyear = 1980, Spieltagnr = 1 }));
        Assert.Equal(StatusCode.NotFound, error.StatusCode);
    }

    [Fact]
    public async Task GetMaxSaisonEndYear_gives_the_latest_season()
    {
        var response = await _client.GetMaxSaisonEndYearAsync(new MaxSaisonEndyearRequest());
        Assert.Equal(2024, response.Saisonendyear);
    }
}
