/*
 * Filter entries that count as equal when both sides give a numeric ID, and otherwise when both
 * give a string. A list collects these entries without duplicates, sorts them by display text
 * ignoring case, and puts a "Gesamt" entry first. Callers add entries through AddIfNotExist and
 * then call DoneAndInsertFilterGesamt once the list is complete.
 */
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtBase.Pages;

namespace PelbeRen.ZeitmgmtBase.Base
{
    #region CFilterItem
    public abstract class CFilterItem
    {
        public bool m_bIstGesamt = false;

        public abstract string GetAsText();
        /// <summary>
        /// The ID comparison wins whenever both items have an ID. The string comparison is used
        /// only when both have a string. If there is no shared kind, the items are never equal,
        /// even two items that override nothing.
        /// </summary>
        public bool isEqual(CFilterItem Other)
        {
            if (HasID() && Other.HasID())
            {
                return GetID() == Other.GetID();
            }
            else if (HasString() && Other.HasString())
            {
                return GetString() == Other.GetString();
            }
            return false;
        }

        /// <summary>
        /// The base class offers neither an ID nor a string, so subclasses must override at least
        /// one pair for isEqual to ever return true.
        /// </summary>
        protected virtual bool HasID() => false;
        protected virtual Int32 GetID() => 0;
        protected virtual bool HasString() => false;
        protected virtual string GetString() => "";
    }
    #endregion

    public class CFilterItemArray
    {
        public List<CFilterItem> m_Array = new List<CFilterItem>();

        public bool ItemExists(CFilterItem NewItem)
        {
            foreach (var c in m_Array)
            {
                if (c.isEqual(NewItem))
                    return true;
            }
            return false;
        }
        public void AddIfNotExist(CFilterItem NewItem)
        {
            // This is a linear scan with isEqual, so each add costs one comparison per entry
            // already in the list.
            if (ItemExists(NewItem))
            {
                // Nicht hinzufügen
                return;
            }
            // hinzufügen
            m_Array.Add(NewItem);
        }

        protected static int CompareFilterItem(CFilterItem lhs, CFilterItem rhs)
        {
            var ltext = lhs.GetAsText();
            var rtext = rhs.GetAsText();
            return CCompare.CompareNoCase(ltext, rtext);
        }

        public void Sortiere()
        {
            // The comparison uses GetAsText through CCommon.CompareNoCase, so entries that differ
            // only in letter case sort as equal.
            m_Array.Sort((lhs, rhs) =>
            {
                return CompareFilterItem(lhs, rhs);
            });
        }

        public void DoneAndInsertFilterGesamt()
        {
            Sortiere();
            // The insert comes after the sort, so the Gesamt entry stays at index 0 instead of
            // being sorted among the others.
            m_Array.Insert(0, new CFilterItem_Gesamt());
        }

    }
}
