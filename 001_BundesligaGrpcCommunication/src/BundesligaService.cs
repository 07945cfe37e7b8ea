/*
 * Serves Bundesliga data over gRPC by answering calls from a SQL Server repository and mapping its
 * entities to protobuf messages. Single clubs and seasons are looked up first, and a missing one
 * ends the call with NotFound. The club list is streamed one message at a time. The matchday call
 * combines the season's games, the full club list and a league table computed by ErgebnisService
 * into a single response.
 */
using Bundesliga.Interfaces;
using Grpc.Core;
using Bundesliga.Grpc.Communication;
using Bundesliga.Interfaces.Types;
using Bundesliga.DataServer.SqlServer.Repositories.DbContextSqlServer;
using Bundesliga.DataServer.SqlServer.Services;
using Bundesliga.DataServer.SqlServer.Model;
namespace Bundesliga.Grpc.Communication;

public class BundesligaService
: Bundesligaproto.BundesligaProtoService.BundesligaProtoServiceBase
{
    private BundesligaRepositorySqlServer _repo;
    private readonly ErgebnisService _ergebnisService;

    public BundesligaService(BundesligaRepositorySqlServer bundesligaRepositorySqlServer, ErgebnisService ergebnisService)
    {
        _repo = bundesligaRepositorySqlServer;
        _ergebnisService = ergebnisService;
    }

    public override async Task<Bundesligaproto.VereinResponse> GetVerein(Bundesligaproto.VereinRequest request, ServerCallContext context)
    {
        // The repository returns null for an unknown Id, and that case becomes a NotFound status
        // instead of a response.
        Verein? verein = await _repo.GetClub(request.Id);
        if (verein == null)
        {
            throw new RpcException(new Status(StatusCode.NotFound, $"Verein {request.Id} nicht gefunden"));
        }
        // The Id is taken from the request, not from the loaded entity.
        return new Bundesligaproto.VereinResponse { Id = request.Id, Name = verein.Name};
    }

    public override async Task  GetAlleVereine(Bundesligaproto.AlleVereineRequest request, IServerStreamWriter<Bundesligaproto.AlleVereineResponse> responseStream, ServerCallContext context)
    {
        var vereine = await _repo.GetAllClubs();
        // Each club is written as its own stream message, so an empty club list completes the call
        // without any messages.
        foreach (var verein in vereine)
        {
            await responseStream.WriteAsync(
                new Bundesligaproto.AlleVereineResponse
            {
                Id = verein.Id,
                Name = verein.Name
            });
        }
    }

    public override async Task<Bundesligaproto.GetSpieltagMitTabelleResponse> GetSpieltagMitTabelle(Bundesligaproto.GetSpieltagMitTabelleRequest request, ServerCallContext context)
    {
        Saison? saison = await _repo.GetSaisonByEndYear(request.Saisonendyear);
        if(saison == null)
        {
            // The message shows the season as a range, so an end year of 2024 reads "2023/2024".
            throw new RpcException(new Status(StatusCode.NotFound, $"Saison {request.Saisonendyear-1 }/{request.Saisonendyear} nicht gefunden"));
        }

        var vereinequery = await _repo.GetAllClubs();
        // Clubs are keyed by Id so games can resolve names below; duplicate Ids would make
        // ToDictionary throw.
        var vereine = vereinequery.ToDictionary(
            verein => verein.Id
        );

        // The table is cumulative: games from every matchday up to and including the requested one
        // are counted, so Spieltagnr 5 uses matchdays 1 to 5.
        var tabelle = await _ergebnisService.GetTabelle(
            saison.Spiele.Where(s => s.SpieltagNavigation.Nummer <= request.Spieltagnr),
            vereine.Values.AsQueryable(),
            SpielFokus.Gesamt,
            HistorienFokus.Saison);

        // The games list holds only the requested matchday, unlike the table above.
        var spieleQuery = saison.Spiele
            .Where(s => s.SpieltagNavigation.Nummer == request.Spieltagnr)
            .OrderBy(s => s.SpieltagNavigation.Datum);

        var resp = new Bundesligaproto.GetSpieltagMitTabelleResponse
        {
        };


        foreach (var spiel in spieleQuery)
        {
            resp.Spiele.Add(new Bundesligaproto.Spiel
            {
                Id = spiel.Id,
                Datum = spiel.SpieltagNavigation.Datum.ToString(),
                Heimverein = vereine[spiel.HeimVerein].Name,
                Gastverein = vereine[spiel.GastVerein].Name,
                Heimtore = spiel.HeimTore,
                Gasttore = spiel.GastTore
            });
        }

        // Entries are added in the order GetTabelle returns them, and the rank comes from each
        // entry rather than being computed here.
        foreach (var eintrag in tabelle)
        {
            resp.Tabelle.Add(new Bundesligaproto.Tabellenstand
            {
                Rank = eintrag.Rang,
                Verein = eintrag.Verein.Name,
                Spielanzahlheim = eintrag.AnzahlHeimSpiele,
                Spielanzahlgast = eintrag.AnzahlGastSpiele,
                Siegeheim = eintrag.HeimSiege,
                Remisheim = eintrag.HeimRemis,
                Niederlagenheim = eintrag.HeimNiederlagen,
                Siegegast = eintrag.GastSiege,
                Remisgast = eintrag.GastRemis,
                Niederlagengast = eintrag.GastNiederlagen,
                Toreheimheim = eintrag.HeimToreErzielt,
                Toreheimgast = eintrag.HeimToreGefangen,
                Toregastheim = eintrag.GastToreErzielt,
                Toregastgast = eintrag.GastToreGefangen,
                Heimpunkte = eintrag.HeimPunkte,
                Gastpunkte = eintrag.GastPunkte
            });
        }

        return resp;
    }

    public override async Task<Bundesligaproto.MaxSaisonEndyearResponse> GetMaxSaisonEndYear(Bundesligaproto.MaxSaisonEndyearRequest request, ServerCallContext context)
    {
        // The repository's value is passed through unchanged.
        int saisonEndJahr = await _repo.GetMaxSaisonEndYear();

        return new Bundesligaproto.MaxSaisonEndyearResponse
        {
            Saisonendyear = saisonEndJahr
        };
    }
}
