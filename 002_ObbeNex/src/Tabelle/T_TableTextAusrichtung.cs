/*
 * Enumerates three text alignments: Links 0, Mitte 1, Rechts 2.
 */
namespace ObbeNex.Tabelle
{
    public enum T_TableTextAusrichtung { Links, Mitte, Rechts };
}
