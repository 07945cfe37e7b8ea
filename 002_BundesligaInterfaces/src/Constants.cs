/*
 * Holds the fixed web addresses for the season match-data API and the Bundesliga news feed.
 */
namespace Bundesliga.Interfaces
{
	public static class Constants
	{
		public const string OPEN_LIGA_DB_SAISON_URL = @"https://www.openligadb.de/api/getmatchdata/bl1/";
        public const string RSS_FEED_KICKER_BUNDESLIGA = @"https://newsfeed.kicker.de/news/bundesliga";
	}
}
