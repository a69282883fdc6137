/*
 * Lets an item order itself against another ICompareItem, returning an int result.
 */
namespace ObbeNex.Base;

public interface ICompareItem
{
    int Compare(ICompareItem rhs);
}
