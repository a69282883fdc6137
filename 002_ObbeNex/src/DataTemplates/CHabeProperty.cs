/*
 * Checks whether a type has a public property with the given name; a null type counts as having
 * every property.
 */
using ObbeNex.Base;
using System;


namespace ObbeNex.DataTemplates
{
  internal static class CHabeProperty
  {
    internal static bool HabeProperty(Type obj, string Name)
    {
      if (obj == null)
      {
        return true;
      }
      return obj.GetProperty(Name) != null;
    }
  }
}
