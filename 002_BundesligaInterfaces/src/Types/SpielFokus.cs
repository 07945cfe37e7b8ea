/*
 * Selects home, away or all matches. Each value is a distinct bit, so values can be combined as
 * flags.
 */
using System;

namespace Bundesliga.Interfaces.Types
{
    [Flags]
    public enum SpielFokus
    {
        Heim = 1,
        Gast = 2,
        Gesamt = 4
    }
}
