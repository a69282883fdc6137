/*
 * Specializes the list view for plain string entries. CFrameContent_ListView_StringData wraps one
 * string, and CFrameContent_ListView_String serves its m_Data list as the items while leaving the
 * tap reaction to derived classes.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace ObbeNex.DocView
{

    public class CFrameContent_ListView_StringData : CSimpleListEntry
    {
        public string m_Data;
        public CFrameContent_ListView_StringData(string _Text)
        {
            m_Data = _Text;
        }
        protected override string GetText()
        {
            return m_Data;
        }
    }

    public abstract class CFrameContent_ListView_String : CFrameContent_ListView<CFrameContent_ListView_StringData>
    {
        /// <summary>
        /// Derived classes fill this list before the content is first created, because the base
        /// reads it only once, when it builds the labels.
        /// </summary>
        protected List<CFrameContent_ListView_StringData> m_Data = new();

        public CFrameContent_ListView_String(PageBaseWithProgress _Parent, string _FrameTitle) : base(_Parent, _FrameTitle)
        {
        }

        protected override List<CFrameContent_ListView_StringData> GetGesamtArray()
        {
            return m_Data;
        }

        protected override string GetText(CFrameContent_ListView_StringData Item)
        {
            return Item.m_Text;
        }

        protected abstract override void OnItemSelected(CFrameContent_ListView_StringData Item);
    }
}
