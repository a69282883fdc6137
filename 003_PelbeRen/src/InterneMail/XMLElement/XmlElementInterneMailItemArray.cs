/*
 * Holds the list of internal mails, written as "IMails" with "IMailItem" entries. It can find
 * mails by GUID and merges read-state from the server into the items: received mails become read,
 * and sent mails get their read-back time. It then passes the list and the limit 100 to
 * CCommon.SortiereJungAltUndEntferneAelteste. GetUngelesenCount counts received mails still
 * unread.
 */
using ObbeNex.XMLHelper;
using ObbeNex.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRen.InterneMail.XMLElement
{
   public class XmlElementInterneMailItemArray : XmlElementValueList_ComplexData<XmlElementInterneMailItem>
   {
      public XmlElementInterneMailItemArray()
         : base(XmlElementInterneMailItem.XMLName_IMails, XmlElementInterneMailItem.XMLName_IMailItem)
      {
      }

      /// <summary>
      /// Uses string.CompareTo, which is case-sensitive, and returns the first match or null; a
      /// null Guid never matches.
      /// </summary>
      public XmlElementInterneMailItem FindItemFromGuid(string Guid)
      {
         foreach (var item in GetList())
         {
            if (item.m_XmlGuid.Value.CompareTo(Guid) == 0)
            {
               return item;
            }
         }

         return null;
      }

      /// <summary>
      /// Gives one entry per GUID, in order, with null for an unknown GUID, so the result is as
      /// long as the input. A null input gives an empty list.
      /// </summary>
      public List<XmlElementInterneMailItem> GetItemArray(List<string> GuidArray)
      {
         var ItemArray = new List<XmlElementInterneMailItem>();

         if (GuidArray != null)
         {
            foreach (var Guid in GuidArray)
            {
               ItemArray.Add(FindItemFromGuid(Guid));
            }
         }

         return ItemArray;
      }

      /// <summary>
      /// The temporary arrays hold the same item objects, so changes go straight into this list.
      /// Received GUIDs are looked up only among received mails, and sent GUIDs only among sent
      /// mails.
      /// </summary>
      public void UpdateDataArray(XmlElementValueList_String EmpfangenUndGelesen, XmlElementValueList_String GesendetUndGelesen, XmlElementValueList_Zeitstempel GesendetUndGelesenZeitstempelArray)
      {
         var GesendeteIMails = new XmlElementInterneMailItemArray();
         var EmpfangeneIMails = new XmlElementInterneMailItemArray();

         foreach (var IMail in GetList())
         {
            if (IMail.IstGesendeteIMail())
            {
               GesendeteIMails.GetList().Add(IMail);
            }
            else
            {
               EmpfangeneIMails.GetList().Add(IMail);
            }
         }

         var Liste3 = EmpfangeneIMails.GetItemArray(EmpfangenUndGelesen.GetList());
         foreach (var i in Liste3)
         {
            if (i != null)
            {
               i.m_XmlGelesen.Value = true;
            }
         }


         // The null entries kept by GetItemArray keep the indices aligned. With GUIDs [a, x, b],
         // where x is unknown, and stamps [t1, t2, t3], a gets t1 and b gets t3. The timestamp
         // list must be at least as long as the GUID list, or ElementAt throws.
         if (GesendetUndGelesenZeitstempelArray != null)
         {
            var Liste4 = GesendeteIMails.GetItemArray(GesendetUndGelesen.GetList());
            for (int i = 0; i < Liste4.Count; i++)
            {
               var IMail = Liste4[i];
               DateTime GelesenAm = GesendetUndGelesenZeitstempelArray.GetList().ElementAt(i);
               if (IMail != null)
               {
                  IMail.m_XmlRueckGelesen.Value = GelesenAm;
               }
            }
         }

         CCommon.SortiereJungAltUndEntferneAelteste(GetList(), 100);
      }

      public int GetUngelesenCount()
      {
         int Anzahl = 0;

         foreach (var IMail in GetList())
         {
            if (IMail.IsIconUngelesenVisible())
            {
               Anzahl++;
            }
         }

         return Anzahl;
      }
   }
}
