/*
 * Check-list for choosing device calendars: one row per calendar in the document's full device
 * list, pre-checked when IstAehnlich matches a stored choice. Row taps and select-all change the
 * checks and mark the page modified. OnUpdateData, given to PageOkCancelHelper, replaces the
 * stored choice with the checked calendars and saves the document.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using ObbeNex.Pages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.CalendarFromOS
{
    /// <summary>
    /// Row wrapper that shows the calendar's display name and carries its check state for
    /// CLabelCurrentSelections.
    /// </summary>
    public class CBaseCalendarListViewData : CListViewItemForSelection
    {
        public CBaseCalendar m_BaseCalendar;

        public CBaseCalendarListViewData(CBaseCalendar _BaseCalendar, CLabelCurrentSelections _LabelCurrentSelections) : base(_LabelCurrentSelections)
        {
            m_BaseCalendar = _BaseCalendar;
        }

        public override string GetText()
        {
            return m_BaseCalendar.GetDisplayName();
        }
    }

    public class PageChooseCalendar : PageBaseWithListView<CBaseCalendarListViewData>, ILabelCurrentSelectionsParent
    {
        private CChoosenCalendarDoc m_ChoosenCalendarDoc;
        protected CLabelCurrentSelections m_LabelCurrentSelections;
        public PageOkCancelHelper m_OkCancelHelper;
        private List<CBaseCalendarListViewData> m_CalendarList = new List<CBaseCalendarListViewData>();

        public PageChooseCalendar(CChoosenCalendarDoc _ChoosenCalendarDoc)
        {
            m_LabelCurrentSelections = new CLabelCurrentSelections(this);
            m_ChoosenCalendarDoc = _ChoosenCalendarDoc;

            // Rows are built once from the device list as it stands when the page opens; later
            // changes to that list do not appear here.
            foreach (CBaseCalendar xaktC in m_ChoosenCalendarDoc.m_GesamtCalendarList)
            {
                m_CalendarList.Add(new CBaseCalendarListViewData(xaktC, m_LabelCurrentSelections));
            }
            
            m_OkCancelHelper = new PageOkCancelHelper(this, OnUpdateData);
        }

        protected override IListViewItemSource<CBaseCalendarListViewData> BuildList_CanBlock()
        {
            // Checks each row that IstAehnlich matches against any stored choice; checks that are
            // already set are not cleared here.
            foreach (CBaseCalendarListViewData xaktI in m_CalendarList)
            {
                foreach (CBaseCalendar xaktC in m_ChoosenCalendarDoc.m_ChoosenCalendars.GetList())
                {
                    if (xaktI.m_BaseCalendar.IstAehnlich(xaktC))
                    {
                        xaktI.SetCheck(T_SelectAll.SelectAll);
                    }
                }
            }

            return new CListViewItemSource<CBaseCalendarListViewData>(m_CalendarList);
        }

        protected override Microsoft.Maui.Controls.View CreateMainItemView()
        {
            return DataTemplate_SimpleTextMitCheckBox.CreateView(null);
        }
      
        public void OnSelectAll(T_SelectAll Mode)
        {
            foreach (CBaseCalendarListViewData xaktI in m_CalendarList)
            {
                xaktI.SetCheck(Mode);
            }
            m_OkCancelHelper.SetModified(true);
        }

        public PageBaseWithProgress GetParent()
        {
            return this;
        }

        /// <summary>
        /// The stored list is rebuilt from scratch, so unchecked calendars drop out; the device
        /// calendar objects themselves are stored, and the save result goes back to the helper.
        /// </summary>
        protected Task<CSuccessResult> OnUpdateData()
        {
            // Alle CHecked in den Doc kopieren:
            m_ChoosenCalendarDoc.m_ChoosenCalendars.GetList().Clear();
            
            foreach (CBaseCalendarListViewData xaktI in m_CalendarList)
            {
                if (xaktI.m_ListItemChecked)
                {
                    m_ChoosenCalendarDoc.m_ChoosenCalendars.GetList().Add(xaktI.m_BaseCalendar);
                }
            }

            return m_ChoosenCalendarDoc.OnSaveDocument();
        }

        public override void OnItemAction(object _Item)
        {
            if (_Item is CBaseCalendarListViewData W)
            {
                // A tap toggles the tapped row's check; items of other types are ignored.
                W.SetCheck(T_SelectAll.ToggleAll);
                m_OkCancelHelper.SetModified(true);
            }
        }
    }
}
