/*
 * Maps seasons, matches, matchdays and clubs to Entity Framework Core entities for SQL Server.
 * OnModelCreating sets table names, required score and name columns, key generation, and the
 * foreign keys from a match to its two clubs, its season and its matchday, each with a delete
 * rule. OnConfiguring turns on lazy-loading proxies, so other code can go from a match to its
 * clubs or matchday without an explicit Include.
 */
using Bundesliga.DataServer.SqlServer.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Bundesliga.DataServer.SqlServer
{
  public class BundesligaDbContextSqlServer : DbContext
  {
    /// <summary>
    /// Only lazy loading gets configured on this path; the database provider and connection arrive
    /// through the options overload.
    /// </summary>
    public BundesligaDbContextSqlServer ()
    {
    }

    public BundesligaDbContextSqlServer (DbContextOptions<BundesligaDbContextSqlServer> options)
        : base (options)
    {
    }

    public virtual DbSet<Saison> Saison { get; set; }
    public virtual DbSet<Spiel> Spiel { get; set; }
    public virtual DbSet<Spieltag> Spieltag { get; set; }
    public virtual DbSet<Verein> Verein { get; set; }

    /// <summary>
    /// Runs for both constructors, so proxies are on even when options are passed in; the proxies
    /// need the navigations to be virtual.
    /// </summary>
    protected override void OnConfiguring (DbContextOptionsBuilder optionsBuilder)
    {
      // The virtual navigations of the model are loaded on first access.
      optionsBuilder.UseLazyLoadingProxies();
    }

    protected override void OnModelCreating (ModelBuilder modelBuilder)
    {
      // Latin1_General_CI_AS compares text case-insensitively, so names that differ only in letter
      // case match in queries.
      modelBuilder.HasAnnotation ("Relational:Collation", "Latin1_General_CI_AS");

      modelBuilder.Entity<Saison> (entity =>
      {
        entity.ToTable ("Saison");

        entity.Property (x => x.Id)
                  .IsRequired()
                  .ValueGeneratedOnAdd();
      });

      modelBuilder.Entity<Spiel> (entity =>
      {
        entity.ToTable ("Spiel");

        // Scores are stored as text, not numbers; the services parse them, and SpieltagExtensions
        // treats a home score containing '-' as not yet played.
        entity.Property (e => e.GastTore)
                  .IsRequired()
                  .HasMaxLength (255);

        entity.Property (e => e.HeimTore)
                  .IsRequired()
                  .HasMaxLength (255);

        // With NoAction on both club links, the database rejects deleting a club that is still
        // host or guest of a match.
        entity.HasOne (d => d.GastVereinNavigation)
                  .WithMany (p => p.SpielGastVereinNavigations)
                  .HasForeignKey (d => d.GastVerein)
                  .OnDelete (DeleteBehavior.NoAction)
                  .HasConstraintName ("FK__Spiel__GastVerei__0A9D95DB");

        entity.HasOne (d => d.HeimVereinNavigation)
                  .WithMany (p => p.SpielHeimVereinNavigations)
                  .HasForeignKey (d => d.HeimVerein)
                  .OnDelete (DeleteBehavior.NoAction)
                  .HasConstraintName ("FK__Spiel__HeimVerei__09A971A2");

        // Deleting a season removes its matches, and deleting a matchday (next mapping) removes
        // its matches too.
        entity.HasOne (d => d.SaisonNavigation)
                  .WithMany (p => p.Spiele)
                  .HasForeignKey (d => d.Saison)
                  .OnDelete (DeleteBehavior.Cascade)
                  .HasConstraintName ("FK3427084C618E2FE4");

        entity.HasOne (d => d.SpieltagNavigation)
                  .WithMany (p => p.Spiele)
                  .HasForeignKey (d => d.Spieltag)
                  .OnDelete (DeleteBehavior.Cascade)
                  .HasConstraintName ("FK__Spiel__Spieltag__0C85DE4D");
      });

      modelBuilder.Entity<Spieltag> (entity =>
      {
        entity.ToTable ("Spieltag");

        entity.Property (e => e.Datum).HasColumnType ("datetime");

        entity.HasOne (d => d.SaisonNavigation)
                  .WithMany (p => p.Spieltage)
                  .HasForeignKey (d => d.Saison)
                  .OnDelete (DeleteBehavior.Cascade)
                  .HasConstraintName ("FK_Saison_Id");
      });

      modelBuilder.Entity<Verein> (entity =>
      {
        entity.ToTable ("Verein");

        // Club Ids are never generated, so callers must set the key when adding a club.
        entity.Property (e => e.Id).ValueGeneratedNever();

        entity.Property (e => e.Name)
                  .IsRequired()
                  .HasMaxLength (255);
      });
    }
  }
}
