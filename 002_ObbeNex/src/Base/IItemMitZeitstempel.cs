/*
 * Contract for items that report one DateTime timestamp through a method.
 */
namespace ObbeNex.Base;

public interface IItemMitZeitstempel
{
    DateTime GetZeitstempel();
}
