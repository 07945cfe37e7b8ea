using Bundesliga.DataServer.SqlServer.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Logging;

namespace Bundesliga.DataServer.SqlServer.Repositories.DbContextSqlServer
{
    public class BundesligaRepositorySqlServer
    {
        private readonly BundesligaDbContextSqlServer _bundesligaDbContext;
        private readonly ILogger<BundesligaRepositorySqlServer>? _logger;

        public BundesligaRepositorySqlServer(BundesligaDbContextSqlServer bundesligaDbContext, ILogger<BundesligaRepositorySqlServer>? logger = null)
        {
            _bundesligaDbContext = bundesligaDbContext;
            _logger = logger;
        }

        public async Task<IEnumerable<Saison>> GetAll() =>
            await _bundesligaDbContext.Saison.Include(s => s.Spieltage).ThenInclude(spieltag => spieltag.Spiele).ToArrayAsync();

        public async Task<Saison?> Get(int id) => 
            await _bundesligaDbContext.Saison.Include(s => s.Spieltage).ThenInclude(spieltag => spieltag.Spiele).SingleOrDefaultAsync(saison => saison.Id == id);

        public async Task<int> Add(Saison saison)
        {
            int result = 0;
            using (IDbContextTransaction transaction = _bundesligaDbContext.Database.BeginTransaction())
            {
                try
                {
                    await _bundesligaDbContext.AddAsync(saison);
                    result = await _bundesligaDbContext.SaveChangesAsync();
                    await transaction.CommitAsync();
                }
                catch (Exception ex)
                {
                    HandleFailedTransaction(ex, nameof(Add));
                    result = -1;
                }
            }
            // Rows affected by the save, which includes the season and any attached match days and
            // matches, or -1 on failure.
            return result;
        }

        public async Task<int> Delete(int saisonId)
        {
            int result = 0;
            // Match days and matches are loaded so they are tracked and removed together with the
            // season in one SaveChangesAsync.
            Saison? dbSaison = await _bundesligaDbContext.Saison.Include(s => s.Spieltage).ThenInclude(spieltag => spieltag.Spiele).SingleOrDefaultAsync(saison => saison.Id == saisonId);
            if (dbSaison != null)
            {
                using (IDbContextTransaction transaction = _bundesligaDbContext.Database.BeginTransaction())
                {
                    try
                    {
                        _bundesligaDbContext.Remove(dbSaison);
                        result = await _bundesligaDbContext.SaveChangesAsync();
                        await transaction.CommitAsync();
                    }
                    catch (Exception ex)
                    {
                        HandleFailedTransaction(ex, nameof(Delete));
                        result = -1;
                    }
                }
            }
            // 0 when no season has this id, -1 on failure, else the number of rows the save
            // affected.
            return result;
        }

        public async Task<Saison?> GetSaisonByEndYear(int endYear) => 
            await _bundesligaDbContext.Saison.Include(s => s.Spieltage).ThenInclude(spieltag => spieltag.Spiele).SingleOrDefaultAsync(saison => saison.EndYear == endYear);

        public async Task<Saison?> GetMaxSaison()
        {
            // MaxAsync on an empty Saison table throws instead of returning a default.
            int maxEndYear = await _bundesligaDbContext.Saison.MaxAsync(x => x.EndYear);
            return await GetSaisonByEndYear(maxEndYear);
        }

        public async Task<int> GetMaxSaisonEndYear() => await _bundesligaDbContext.Saison.MaxAsync(x => x.EndYear);

        /// <summary>
        /// A season counts as complete only when no match has a '-' anywhere in either goal field.
        /// </summary>
        public async Task<bool> IsMaxSaisonComplete() => (await GetMaxSaison())!.Spiele.All(static spiel => spiel.HeimTore.IndexOf('-') < 0 && spiel.GastTore.IndexOf('-') < 0);

        public async Task<IQueryable<Verein>> GetSaisonVereine(Saison saison)
        {
            Saison saisonInfo = await _bundesligaDbContext.Saison.FindAsync(saison.Id);
            // Only home clubs are collected. Distinct removes the repeats from a club's many home
            // matches.
            IEnumerable<Verein> vereinsInDb = saisonInfo.Spiele.Select(static x => x.HeimVereinNavigation);
            return vereinsInDb.Distinct().AsQueryable();
        }

        /// <summary>
        /// Ids below 1 return false without querying the database.
        /// </summary>
        public async Task<bool> SaisonExists(Saison saison) => saison.Id >= 1 && await _bundesligaDbContext.Saison.AnyAsync(x => x.Id == saison.Id);

        public async Task<IQueryable<Verein>> GetAllClubs() => await Task.FromResult(_bundesligaDbContext.Verein);

        public async Task<Verein?> GetClub(int id) => await _bundesligaDbContext.Verein.FindAsync(id);

        /// <summary>
        /// Returns true when the stored season and the update differ in how many matches are
        /// played, where a '-' in HeimTore marks a match as unplayed. It also returns true when
        /// nothing is played yet. Otherwise it compares scores only for the match day of the
        /// latest-dated played match in the update. Example: 153 played on both sides, last played
        /// day 17, so only the day-17 matches are compared.
        /// </summary>
        public async Task<bool> ShouldUpdate(Saison current, Saison update)
        {
            IEnumerable<Spiel> currentCompleted = current.Spiele.Where(static s => s.HeimTore.IndexOf('-') < 0);
            IEnumerable<Spiel> updateCompleted = update.Spiele.Where(static s => s.HeimTore.IndexOf('-') < 0);

            // Counting twice enumerates both deferred Where filters again. This is cheap because
            // the collections are already in memory.
            if (currentCompleted.Count() != updateCompleted.Count() || currentCompleted.Count() == 0)
                return true;

            Spiel? updateLast = updateCompleted.OrderByDescending(static s => s.SpieltagNavigation.Datum).FirstOrDefault();
            IEnumerable<Spiel> lastUpdatedPlayedDay = updateCompleted.Where(s => s.SpieltagNavigation.Nummer == updateLast.SpieltagNavigation.Nummer);

            List<Task<bool>> results = new List<Task<bool>>();
            foreach (Spiel updatedMatch in lastUpdatedPlayedDay)
            {
                results.Add(Task.Run(() =>
                {
                    // The pairing of HeimVerein and GastVerein is the match key across sources,
                    // since stored and incoming matches do not share ids.
                    Spiel currentMatch = currentCompleted.Single(x => x.HeimVerein == updatedMatch.HeimVerein && x.GastVerein == updatedMatch.GastVerein);
                    return !currentMatch.HeimTore.Equals(updatedMatch.HeimTore) || !currentMatch.GastTore.Equals(updatedMatch.GastTore);
                }));
            }
            return (await Task.WhenAll(results)).Any(x => x);
        }

        /// <summary>
        /// Updates only the score values (HeimTore and GastTore) of matches in the database for a specific Bundesliga season.
        /// This method preserves all other match properties and only updates when the scores have actually changed.
        /// </summary>
        /// <param name="saisonEndYear">The end year of the Bundesliga season (e.g., 2024 for season 2023/24)</param>
        /// <param name="updatedMatches">Collection of matches with updated scores from external source</param>
        /// <returns>Number of matches that were actually updated (0 if no changes were needed, -1 if the season is missing or the update failed)</returns>
        public async Task<int> UpdateMatchResultsAsync(int saisonEndYear, IEnumerable<Spiel> updatedMatches)
        {
            int updatedCount = 0;
            
            // Get the existing season from database
            Saison? dbSaison = await GetSaisonByEndYear(saisonEndYear);
            if (dbSaison == null)
            {
                // -1 is shared by "season not found" and "save failed", so callers cannot tell the
                // two apart from the result.
                return -1;
            }

            using (IDbContextTransaction transaction = _bundesligaDbContext.Database.BeginTransaction())
            {
                try
                {
                    foreach (Spiel updatedMatch in updatedMatches)
                    {
                        // Find corresponding match in database by team names
                        Spiel? dbMatch = dbSaison.Spiele.SingleOrDefault(s => 
                            s.HeimVerein == updatedMatch.HeimVerein && 
                            s.GastVerein == updatedMatch.GastVerein);

                        if (dbMatch != null)
                        {
                            bool needsUpdate = false;
                            
                            // Only update scores if they have changed
                            if (dbMatch.HeimTore != updatedMatch.HeimTore || 
                                dbMatch.GastTore != updatedMatch.GastTore)
                            {
                                dbMatch.HeimTore = updatedMatch.HeimTore;
                                dbMatch.GastTore = updatedMatch.GastTore;
                                needsUpdate = true;
                            }

                            // Update match date if it's different
                            if (updatedMatch.SpieltagNavigation != null && dbMatch.SpieltagNavigation != null &&
                                dbMatch.SpieltagNavigation.Datum != updatedMatch.SpieltagNavigation.Datum)
                            {
                                dbMatch.SpieltagNavigation.Datum = updatedMatch.SpieltagNavigation.Datum;
                                needsUpdate = true;
                            }

                            // Count the match as updated only if there were actual changes
                            if (needsUpdate)
                            {
                                updatedCount++;
                            }
                        }
                    }

                    // Save changes to database only if updates were made
                    if (updatedCount > 0)
                    {
                        await _bundesligaDbContext.SaveChangesAsync();
                        await transaction.CommitAsync();
                    }
                }
                catch (Exception ex)
                {
                    HandleFailedTransaction(ex, nameof(UpdateMatchResultsAsync));
                    return -1;
                }
            }

            return updatedCount;
        }

        /// <summary>
        /// Identifies specific matches that have had their results updated in a Bundesliga season.
        /// Only returns matches where the scores have actually changed.
        /// </summary>
        /// <param name="dbSaison">The season from the database</param>
        /// <param name="sourceMatches">Matches data from external source</param>
        /// <returns>Collection of matches that have updated results</returns>
        public IEnumerable<Spiel> GetMatchesWithChangedResults(Saison dbSaison, IEnumerable<Spiel> sourceMatches)
        {
            List<Spiel> changedMatches = new List<Spiel>();

            // Source matches still marked '-' are skipped, so a source can never report a stored
            // result as withdrawn.
            foreach (Spiel sourceMatch in sourceMatches.Where(s => s.HeimTore != "-" && s.GastTore != "-"))
            {
                Spiel? dbMatch = dbSaison.Spiele.SingleOrDefault(s => 
                    s.HeimVerein == sourceMatch.HeimVerein && 
                    s.GastVerein == sourceMatch.GastVerein);

                if (dbMatch != null && 
                    (dbMatch.HeimTore == "-" || dbMatch.GastTore == "-" ||
                     dbMatch.HeimTore != sourceMatch.HeimTore || 
                     dbMatch.GastTore != sourceMatch.GastTore ||
                     (sourceMatch.SpieltagNavigation != null && dbMatch.SpieltagNavigation != null &&
                      dbMatch.SpieltagNavigation.Datum != sourceMatch.SpieltagNavigation.Datum)))
                {
                    // The source match is collected, not the stored one, so callers get the new
                    // scores and dates.
                    changedMatches.Add(sourceMatch);
                }
            }

            return changedMatches;
        }

        /// <summary>
        /// Identifies Spieltage (match days) that have matches with multiple different dates.
        /// This helps identify cases where a single Spieltag should be split into multiple Spieltags.
        /// </summary>
        /// <param name="saisonEndYear">The end year of the Bundesliga season</param>
        /// <param name="sourceMatches">Matches data from external source</param>
        /// <returns>Dictionary where key is Spieltag number and value is collection of different dates for that Spieltag</returns>
        public Dictionary<int, List<DateTime>> GetSpieltagsWithMultipleDates(int saisonEndYear, IEnumerable<Spiel> sourceMatches)
        {
            Dictionary<int, List<DateTime>> multiDateSpieltags = new Dictionary<int, List<DateTime>>();

            // Matches without a match day are ignored. Example: day 5 with matches on two distinct
            // dates yields 5 mapped to both dates in ascending order. A day with one date is left
            // out.
            foreach (IGrouping<int, Spiel>? spieltagGroup in sourceMatches.Where(m => m.SpieltagNavigation != null).GroupBy(m => m.SpieltagNavigation!.Nummer))
            {
                List<DateTime> uniqueDates = spieltagGroup.Select(m => m.SpieltagNavigation!.Datum).Distinct().OrderBy(d => d).ToList();
                if (uniqueDates.Count > 1)
                {
                    multiDateSpieltags[spieltagGroup.Key] = uniqueDates;
                }
            }

            return multiDateSpieltags;
        }

        /// <summary>
        /// Splits a single Spieltag that contains matches with different dates into multiple Spieltags.
        /// Each unique date gets its own Spieltag entity while preserving the original Spieltag number.
        /// </summary>
        /// <param name="saisonEndYear">The end year of the Bundesliga season (e.g., 2024 for season 2023/24)</param>
        /// <param name="spieltagNummer">The number of the Spieltag to split</param>
        /// <param name="sourceMatches">Matches data from external source containing the correct dates</param>
        /// <returns>Number of new Spieltag entities created</returns>
        public async Task<int> SplitSpieltagByDateAsync(int saisonEndYear, int spieltagNummer, IEnumerable<Spiel> sourceMatches)
        {
            int createdCount = 0;
            
            // Get the existing season from database
            Saison? dbSaison = await GetSaisonByEndYear(saisonEndYear);
            if (dbSaison == null)
            {
                return -1;
            }

            // Find all Spieltags with the specified number
            List<Spieltag> existingSpieltagsForNummer = dbSaison.Spieltage.Where(st => st.Nummer == spieltagNummer).ToList();
            // Returns 0 rather than -1 when the season exists but has no match day with this
            // number.
            if (!existingSpieltagsForNummer.Any())
            {
                return 0;
            }

            // Group source matches by their correct dates
            List<IGrouping<DateTime, Spiel>> matchesByDate = sourceMatches
                .Where(m => m.SpieltagNavigation != null && m.SpieltagNavigation.Nummer == spieltagNummer)
                .ToList()
                .GroupBy(m => m.SpieltagNavigation!.Datum)
                .OrderBy(g => g.Key)
                .ToList();

            // Only proceed if there are multiple different dates
            if (matchesByDate.Count <= 1)
            {
                return 0;
            }

            using (IDbContextTransaction transaction = _bundesligaDbContext.Database.BeginTransaction())
            {
                try
                {
                    // Process each date group
                    foreach (IGrouping<DateTime, Spiel> dateGroup in matchesByDate)
                    {
                        DateTime matchDate = dateGroup.Key;
                        
                        // Check if a Spieltag with this date already exists
                        Spieltag? existingSpieltagWithDate = existingSpieltagsForNummer.FirstOrDefault(st => st.Datum == matchDate);
                        
                        // A match day with this exact date is reused, and matches are only
                        // reassigned when they sit on a different day. This means a repeated run
                        // with the same source creates no duplicate days.
                        if (existingSpieltagWithDate != null)
                        {
                            // Ensure all matches in this date group are assigned to the existing Spieltag
                            foreach (Spiel sourceMatch in dateGroup)
                            {
                                Spiel? dbMatch = dbSaison.Spiele.SingleOrDefault(s => 
                                    s.HeimVerein == sourceMatch.HeimVerein && 
                                    s.GastVerein == sourceMatch.GastVerein);

                                if (dbMatch != null && dbMatch.Spieltag != existingSpieltagWithDate.Id)
                                {
                                    dbMatch.Spieltag = existingSpieltagWithDate.Id;
                                    dbMatch.SpieltagNavigation = existingSpieltagWithDate;
                                }
                            }
                        }
                        else
                        {
                            // Create a new Spieltag for this date
                            Spieltag newSpieltag = new Spieltag
                            {
                                Saison = dbSaison.Id,
                                SaisonNavigation = dbSaison,
                                Nummer = spieltagNummer,
                                Datum = matchDate,
                                Spiele = new List<Spiel>()
                            };

                            // Add the new Spieltag to the database
                            await _bundesligaDbContext.Spieltag.AddAsync(newSpieltag);
                            // Saved inside the open transaction so the database assigns
                            // newSpieltag.Id before matches are pointed at it. If a later step
                            // throws, the transaction is disposed without commit and this insert
                            // is rolled back too.
                            await _bundesligaDbContext.SaveChangesAsync(); // Save to get the new ID
                            
                            // Add to the season's collection
                            dbSaison.Spieltage.Add(newSpieltag);
                            createdCount++;

                            // Move matches from this date group to the new Spieltag
                            foreach (Spiel sourceMatch in dateGroup)
                            {
                                Spiel? dbMatch = dbSaison.Spiele.SingleOrDefault(s => 
                                    s.HeimVerein == sourceMatch.HeimVerein && 
                                    s.GastVerein == sourceMatch.GastVerein);

                                if (dbMatch != null)
                                {
                                    dbMatch.Spieltag = newSpieltag.Id;
                                    dbMatch.SpieltagNavigation = newSpieltag;
                                    newSpieltag.Spiele.Add(dbMatch);
                                }
                            }
                        }
                    }

                    // Remove the original Spieltags that will no longer be needed
                    List<Spieltag> spieltagsToRemove = existingSpieltagsForNummer
                        .Where(st => !dbSaison.Spiele.Any(s => s.Spieltag == st.Id)).ToList();

                    foreach (Spieltag spieltagToRemove in spieltagsToRemove)
                    {
                        _bundesligaDbContext.Spieltag.Remove(spieltagToRemove);
                        dbSaison.Spieltage.Remove(spieltagToRemove);
                    }

                    await _bundesligaDbContext.SaveChangesAsync();
                    await transaction.CommitAsync();
                }
                catch (Exception ex)
                {
                    HandleFailedTransaction(ex, nameof(SplitSpieltagByDateAsync));
                    return -1;
                }
            }

            return createdCount;
        }

        /// <summary>
        /// Splits all Spieltags in a season that contain matches with different dates into multiple Spieltags.
        /// This is a convenience method that identifies all Spieltags needing splitting and processes them.
        /// </summary>
        /// <param name="saisonEndYear">The end year of the Bundesliga season</param>
        /// <param name="sourceMatches">Matches data from external source</param>
        /// <returns>Total number of new Spieltag entities created across all processed Spieltags</returns>
        public async Task<int> SplitAllSpieltagsByDateAsync(int saisonEndYear, IEnumerable<Spiel> sourceMatches)
        {
            int totalCreated = 0;
            
            // Identify all Spieltags that need splitting
            Dictionary<int, List<DateTime>> spieltagsToSplit = GetSpieltagsWithMultipleDates(saisonEndYear, sourceMatches);
            
            // Split each Spieltag that needs it
            foreach (KeyValuePair<int, List<DateTime>> spieltagToSplit in spieltagsToSplit)
            {
                int created = await SplitSpieltagByDateAsync(saisonEndYear, spieltagToSplit.Key, sourceMatches);
                // A failed split (-1) or a skipped one (0) adds nothing. Each split runs in its
                // own transaction, so earlier splits stay committed when a later one fails.
                if (created > 0)
                {
                    totalCreated += created;
                }
            }

            return totalCreated;
        }

        /// <summary>
        /// Clears the change tracker after a failed save. The context is shared across calls, so
        /// entities left Added, Modified or Deleted would otherwise be written by the next
        /// SaveChangesAsync on this repository.
        /// </summary>
        private void HandleFailedTransaction(Exception exception, string operation)
        {
            _logger?.LogError(exception, "{Operation} fehlgeschlagen", operation);
            _bundesligaDbContext.ChangeTracker.Clear();
        }
    }
}
