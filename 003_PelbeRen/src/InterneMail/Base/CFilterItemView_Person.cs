/*
 * Builds a person picker from the sender and recipient names of the items currently held by the
 * owning CInterneMailView, and filters items by that name. AddValues collects the names without
 * duplicates in case-insensitive sorted order and then puts "Alles" first. Enthaelt then compares
 * the picked entry with each item's sender and recipient.
 */
using PelbeRen.Base;
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System.Collections.Generic;

namespace PelbeRen.InterneMail.Base
{
   public class CFilterItemView_Person : CFilterItemView_StringPicker
   {
      private CInterneMailView m_InterneMailView;

      public CFilterItemView_Person(CInterneMailView _InterneMailView)
      : base(_InterneMailView, "Person")
      {
         m_InterneMailView = _InterneMailView;
      }

      /// <summary>
      /// Returns null when no valid entry is selected, for example index -1 or an index past the
      /// end of m_Values.
      /// </summary>
      protected string GetCurFilter()
      {
         if (m_SelectedIndex < 0 || m_SelectedIndex >= m_Values.Count)
            return null;

         return m_Values[m_SelectedIndex];
      }

      public bool Enthaelt(XmlElementInterneMailItem Item)
      {
         var CurValue = GetCurFilter();

         if (CurValue == null)
            return true;
         // A null filter or "Alles" lets every item through, and otherwise the item passes if the
         // name matches its sender or its recipient, ignoring case.
         if (CCompare.CompareNoCase(CurValue, "Alles") == 0)
            return true;
         if (CCompare.CompareNoCase(CurValue, Item.m_XmlSender.Value) == 0)
            return true;
         if (CCompare.CompareNoCase(CurValue, Item.m_XmlEmpfaenger.Value) == 0)
            return true;

         return false;
      }

      protected override void AddValues(List<string> Array)
      {
         foreach (XmlElementInterneMailItem Temp in m_InterneMailView.GetDaten())
         {
            SortAddValue(Array, Temp.m_XmlSender.Value);
            SortAddValue(Array, Temp.m_XmlEmpfaenger.Value);
         }

         // "Alles" is inserted only after sorting, so it stays at index 0 however the names sort.
         Array.Insert(0, "Alles");
      }

      /// <summary>
      /// Inserts Value before the first entry that compares greater, so the list stays sorted, and
      /// drops it if an equal entry exists; for example, adding "b" to ["a","c"] gives
      /// ["a","b","c"]. Null or empty names are skipped.
      /// </summary>
      private void SortAddValue(List<string> Array, string Value)
      {
         if (string.IsNullOrEmpty(Value))
            return;

         for (int i = 0; i < Array.Count; i++)
         {
            int iCompareResult = CCompare.CompareNoCase(Value, Array[i]);
            if (iCompareResult == 0)
               return;

            if (iCompareResult < 0)
            {
               Array.Insert(i, Value);
               return;
            }
         }

         Array.Add(Value);
      }
   }
}
