using Bundesliga.DataServer.SqlServer;
using Bundesliga.DataServer.SqlServer.Model;
using Bundesliga.DataServer.SqlServer.Repositories.DbContextSqlServer;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace Bundesliga.Tests;

/// <summary>
/// An SQLite database created from the EF model, holding four clubs, with contexts built as the
/// server builds them.
/// </summary>
public sealed class TestDatabase : IDisposable
{
    public static readonly Verein[] Vereine =
    {
        new() { Id = 1, Name = "Hamburger SV" },
        new() { Id = 4, Name = "Borussia Dortmund" },
        new() { Id = 9, Name = "FC Bayern München" },
        new() { Id = 12, Name = "Werder Bremen" }
    };

    private readonly string _path = Path.Combine(Path.GetTempPath(), $"bundesliga-test-{Guid.NewGuid():N}.db");

    public TestDatabase()
    {
        using var context = NewContext();
        context.Database.EnsureCreated();
        context.Verein.AddRange(Vereine.Select(v => new Verein { Id = v.Id, Name = v.Name }));
        context.SaveChanges();
    }

    public BundesligaDbContextSqlServer NewContext() =>
        new(new DbContextOptionsBuilder<BundesligaDbContextSqlServer>().UseSqlite($"Data Source={_path}").Options);

    /// <summary>
    /// A repository on a fresh context, so that what it reads comes from the database.
    /// </summary>
    public BundesligaRepositorySqlServer NewRepository() => new(NewContext());

    /// <summary>
    /// Builds a season from games written as "matchday date home guest homegoals:guestgoals",
    /// e.g. "1 2024-08-23 9 4 2:1" or "2 2024-08-30 1 12 -:-" for an unplayed game.
    /// </summary>
    public static Saison NewSaison(int endYear, params string[] spiele)
    {
        var saison = new Saison { EndYear = endYear };
        foreach (string[] f in spiele.Select(s => s.Split(' ', ':')))
        {
            var spieltag = saison.Spieltage.FirstOrDefault(t => t.Nummer == int.Parse(f[0]) && t.Datum == DateTime.Parse(f[1]));
            if (spieltag == null)
            {
                spieltag = new Spieltag { Nummer = int.Parse(f[0]), Datum = DateTime.Parse(f[1]), SaisonNavigation = saison, Spiele = new List<Spiel>() };
                saison.Spieltage.Add(spieltag);
            }
            var spiel = new Spiel
            {
                SaisonNavigation = saison, SpieltagNavigation = spieltag,
                HeimVerein = int.Parse(f[2]), GastVerein = int.Parse(f[3]), HeimTore = f[4], GastTore = f[5]
            };
            spieltag.Spiele.Add(spiel);
            saison.Spiele.Add(spiel);
        }
        return saison;
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        File.Delete(_path);
    }
}
