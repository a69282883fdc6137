/*
 * Contract for items that add their tree assignments to a caller-supplied string list and expose a
 * CBitArray.
 */
namespace ObbeNex.Base;

public interface IItemMitStrukturbaum
{
    void GetStrukturbaumZuordnung(List<string> Array);

    CBitArray GetBitArray();
}
