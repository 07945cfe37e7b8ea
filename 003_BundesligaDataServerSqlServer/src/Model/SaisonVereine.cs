/*
 * Links one season to one club by integer ids, with references to both related objects.
 */
#nullable disable

namespace Bundesliga.DataServer.SqlServer.Model
{
    public class SaisonVereine
    {
        public int Saison { get; set; }
        public int Verein { get; set; }

        /// <summary>
        /// Virtual, so subclasses can override how these references load.
        /// </summary>
        public virtual Saison SaisonNavigation { get; set; }
        public virtual Verein VereinNavigation { get; set; }
    }
}
