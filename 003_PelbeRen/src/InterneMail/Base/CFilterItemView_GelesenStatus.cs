/*
 * Offers a three-entry read-status picker for internal mail items, and Enthaelt decides whether an
 * item passes the current choice.
 */
using PelbeRen.InterneMail.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace PelbeRen.InterneMail.Base
{
   public class CFilterItemView_GelesenStatus : CFilterItemView_StringPicker
   {
      public CFilterItemView_GelesenStatus(PageBaseWithProgress _Parent)
      : base(_Parent, "Status gelesen")
      {
      }

      protected override void AddValues(List<string> Array)
      {
         Array.Add("Alles");
         Array.Add("nur ungelesene");
         Array.Add("nur gelesene");
      }

      public bool Enthaelt(XmlElementInterneMailItem Item)
      {
         // Index 1 keeps only items whose m_XmlGelesen is false, index 2 only those where it is
         // true, and any other index, including none selected, keeps every item.
         if (m_SelectedIndex == 1)
            return !Item.m_XmlGelesen.Value;
         else if (m_SelectedIndex == 2)
            return Item.m_XmlGelesen.Value;
         else
            return true;
      }

   }
}
