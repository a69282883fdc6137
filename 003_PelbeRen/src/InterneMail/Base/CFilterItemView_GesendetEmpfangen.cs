/*
 * Offers a three-entry direction picker for internal mail items, and Enthaelt decides whether an
 * item passes the chosen direction.
 */
using PelbeRen.InterneMail.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace PelbeRen.InterneMail.Base
{
   public class CFilterItemView_GesendetEmpfangen : CFilterItemView_StringPicker
   {
      public CFilterItemView_GesendetEmpfangen(PageBaseWithProgress _Parent)
      : base(_Parent, "Ein-/Ausgang")
      {
      }

      protected override void AddValues(List<string> Array)
      {
         Array.Add("Alles");
         Array.Add("nur gesendete");
         Array.Add("nur empfangene");
      }

      public bool Enthaelt(XmlElementInterneMailItem Item)
      {
         // Index 1 passes only items reported as sent and index 2 only those reported as received,
         // while any other index passes every item.
         if (m_SelectedIndex == 1)
            return Item.IstGesendeteIMail();
         else if (m_SelectedIndex == 2)
            return Item.IstEmpfangeneIMail();
         else
            return true;
      }

   }
}
