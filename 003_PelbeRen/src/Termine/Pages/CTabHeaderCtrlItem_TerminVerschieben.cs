/*
 * Tab for moving an appointment to a new date and start time. It shows a date picker and a time
 * picker stacked in a two-row grid, both seeded from the old appointment. The pickers' change
 * events copy the chosen values into m_Datum and m_Zeit. HasData checks that both are valid.
 * OnUpdateData writes the new start and recomputes the end from the duration the appointment had
 * when the tab was built. All state is taken from the constructor, so InitFrom does nothing.
 */
using Microsoft.Maui.Graphics.Text;

using System.Reflection.Metadata;

using ObbeNex;
using ObbeNex.XMLHelper;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.Controls;

using PelbeRen.Termine;
using PelbeRen.Termine.XMLElement;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.Base;

namespace PelbeRen.Termine.Pages
{
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        internal class CTabHeaderCtrlItem_TerminVerschieben : CTabHeaderCtrlItem, ITabbedDialogBaseTab, ITabEditTerminItem
        {
                #region Member
                protected PageBaseWithProgress m_Parent;

                #region Termin
                protected CDialogDatePicker m_DatePicker;
                protected CDialogTimePicker m_TimePicker;

                private T_Datum m_Datum;
                private T_Zeit m_Zeit;
                /// <summary>
                /// Captured once from the old appointment, so a moved appointment keeps the same
                /// length.
                /// </summary>
                private T_ZeitCSpanne m_OriginalDauer;
                #endregion
                #endregion

                #region Konstruktion
                public CTabHeaderCtrlItem_TerminVerschieben(PageBaseWithProgress _Parent, XmlElementTermin OldContent)
                        : base("Termin")
                {
                        m_Parent = _Parent;
                        m_OriginalDauer = OldContent.GetDauer();
                        #region Termin
                        m_Datum = OldContent.GetDatum();
                        m_DatePicker = new CDialogDatePicker(_Parent, m_Datum, "Datum wählen");
                        m_DatePicker.OnChangedDate += (object o, T_Datum d) =>
                        {
                                // Copies into the existing m_Datum object, which is also the
                                // object the picker was constructed with, instead of replacing the
                                // reference.
                                m_Datum.CopyFrom(d);
                        };
                        m_Zeit = OldContent.GetStartzeit();
                        m_TimePicker = new CDialogTimePicker(_Parent, m_Zeit, "Zeit wählen");
                        m_TimePicker.OnChangedTime += (object o, T_Zeit t) =>
                        {
                                m_Zeit.CopyFrom(t);
                        };
                        #endregion

                        #region Content
                        CGrid Content = new CGrid();
                        Content.HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
                        Content.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;

                        // Two equal star rows give the date picker (row 0) and the time picker
                        // (row 1) the same share of the height.
                        Content.RowDefinitions.Add(new Microsoft.Maui.Controls.RowDefinition() { Height = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star) });
                        Content.RowDefinitions.Add(new Microsoft.Maui.Controls.RowDefinition() { Height = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star) });

                        Content.Add(m_DatePicker.GetMainContentView(), 0, 0);
                        Content.Add(m_TimePicker.GetMainContentView(), 0, 1);

                        m_Content = Content;
                        #endregion
                }

                public CTabHeaderCtrlItem GetTab()
                {
                        return this;
                }
                #endregion

                #region ITabbedDialogBaseTab
                public CDialogSuccessResult HasData()
                {
                        // The date is checked before the time, so when both are invalid only the
                        // date error is reported.
                        if (m_Datum.IsValid() == false)
                        {
                                return CDialogSuccessResult.Fehler("Datum");
                        }
                        if (m_Zeit.IsValid() == false)
                        {
                                return CDialogSuccessResult.Fehler("Zeit");
                        }
                        return CDialogSuccessResult.OK(true, "");
                }
                #endregion

                #region ITabEditTerminItem
                /// <summary>
                /// Intentionally empty: date, time and duration were already taken from the old
                /// appointment in the constructor.
                /// </summary>
                public void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
                {
                }

                public bool NeedData()
                {
                        return true;
                }

                public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
                {
                        // The new timestamp is written first, and the end is computed from
                        // Item.GetStartzeit() only after that, so the two steps must stay in this
                        // order.
                        Item.m_XmlZeitstempel.Value = CZeitstempelHelper.GetFromDateTime(m_Datum, m_Zeit);
                        Item.m_XmlEnde.Value.CopyFrom(Item.GetStartzeit());
                        Item.m_XmlEnde.Value.Add(m_OriginalDauer);

                        // When start plus duration compares earlier than the start, the end is
                        // clamped to 23:59:59. For example, 23:00 plus 2:00 that wraps to 01:00
                        // gives an end of 23:59:59.
                        if (Item.m_XmlEnde.Value.Compare(Item.GetStartzeit()) < 0)
                        {
                                Item.m_XmlEnde.Value.Stunde = 23;
                                Item.m_XmlEnde.Value.Minute = 59;
                                Item.m_XmlEnde.Value.Sekunde = 59;
                        }
                        return CSuccessResult.OK(null);
                }
                #endregion
        }
}
