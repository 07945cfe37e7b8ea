/*
 * Flag set of match outcomes stored in one byte. Sieg, Niederlage and Remis each combine the home
 * and away bits; for example, Sieg is 0x0C.
 */
using System;

namespace Bundesliga.Interfaces.Types
{
	[Flags]
	public enum Resultat : byte
	{
		Undefiniert = 0,
		HeimRemis = 0x1,
		GastRemis = 0x02,
		Heimsieg = 0x04,
		Gastsieg = 0x08,
		Heimniederlage = 0x10,
		GastNiederlage = 0x20,
		Sieg = Heimsieg + Gastsieg,
		Niederlage = Heimniederlage + GastNiederlage,
		Remis = HeimRemis + GastRemis
	}
}
