/*
 * Searchable list tab showing the files attached to an appointment, split into documents and other
 * files, each with a check box. CTerminSonstigeDatei is one list row: it matches search text
 * against the file name, sorts by name without regard to case, and stores its check box state in
 * m_bDateiAusgewaehlt. InitFrom fills m_Data from the appointment's two file lists and drops names
 * already present. OnUpdateData writes the checked rows back into the target appointment, and the
 * m_bDokument flag picks which list each one goes to. The tab is visible, and HasData reports
 * data, only while m_Data holds at least one row.
 */
using Microsoft.Maui.Graphics.Text;

using System;
using System.Collections.Generic;
using System.Linq;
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
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace PelbeRen.Termine.Pages
{
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        public class CTerminSonstigeDatei : CSimpleListEntry_OneLineLeftRight, IMatchSuchbegriff, IComparable
        {
                public string m_FileName;
                /// <summary>
                /// The default is overwritten by the constructor. m_bDateiAusgewaehlt starts true,
                /// so every file is kept unless the user unticks it.
                /// </summary>
                public bool m_bDokument = true;
                public bool m_bDateiAusgewaehlt = true;

                public CTerminSonstigeDatei(string _FileName, bool _bDokument)
                {
                        m_FileName = _FileName;
                        m_bDokument = _bDokument;
                }

                #region IMatchSuchbegriff
                public bool Match(string Suchbegriff)
                {
                        return CCommon.Contains(m_FileName, Suchbegriff);
                }
                #endregion

                #region IComparable
                /// <summary>
                /// Compares file names without regard to case. Any other object, including null,
                /// compares as equal (returns 0).
                /// </summary>
                public int CompareTo(Object _obj)
                {
                        if (_obj is CTerminSonstigeDatei)
                        {
                                var obj = _obj as CTerminSonstigeDatei;
                                return CCompare.CompareNoCase(m_FileName, obj.m_FileName);
                        }
                        else
                        {
                                return 0;
                        }
                }
                #endregion

                #region Override
                protected override string GetTextLeft()
                {
                        return m_FileName;
                }
                protected override string GetTextRight()
                {
                        return "";
                }
                protected override bool GetIsChecked()
                {
                        return m_bDateiAusgewaehlt;
                }
                protected override bool GetIsCheckBoxVisible()
                {
                        return true;
                }
                protected override bool GetIsCheckBoxEnabled()
                {
                        return true;
                }
                /// <summary>
                /// The check box writes straight into the field that OnUpdateData reads later.
                /// </summary>
                protected override void OnCheckedChanged(bool bNewValue)
                {
                        m_bDateiAusgewaehlt = bNewValue;
                }
                #endregion
        }
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        public class CTabHeaderCtrlItem_Termin_Dateien : CTabHeaderCtrlItem_ListViewMitSuche<CTerminSonstigeDatei>, ITabbedDialogBaseTab, ITabEditTerminItem
        {
                //Member ///////////////////////////////////////////////////////////////
                private PageBaseWithProgress m_Parent;

                /// <summary>
                /// The single backing list. GetBaseDataArray returns this same list, so the base
                /// class's list view and search work on it directly.
                /// </summary>
                public List<CTerminSonstigeDatei> m_Data = new List<CTerminSonstigeDatei>();
                //Konstruktion ///////////////////////////////////////////////////////////////
                public CTabHeaderCtrlItem_Termin_Dateien(PageBaseWithProgress _Parent)
                : base("Dateien")
                {
                        m_Parent = _Parent;
                }

                public CTabHeaderCtrlItem GetTab()
                {
                        return this;
                }

                #region ITabbedDialogBaseTab
                /// <summary>
                /// Never reports an error; the flag is true only when at least one file is listed.
                /// </summary>
                public CDialogSuccessResult HasData()
                {
                        return CDialogSuccessResult.OK(m_Data.Count > 0, "");
                }

                #endregion //ITabbedDialogBaseTab

                #region ITabEditTerminItem
                /// <summary>
                /// Returns false, which differs from the move tab's true.
                /// </summary>
                public bool NeedData()
                {
                        return false;
                }
                #endregion

                //Hooks ///////////////////////////////////////////////////////////////
                protected override DataTemplate CreateDataTemplate()
                {
                        return CSimpleListEntry_OneLineLeftRight.CreateDataTemplate();
                }

                protected override IList<CTerminSonstigeDatei> GetBaseDataArray()
                {
                        return m_Data;
                }
                protected override CSuccessResult HabeDatenGeladen()
                {
                        return CSuccessResult.OK(null);
                }
                ///////////////////////////////////////////////////////////////
                private bool HabeDocument(string DocName)
                {
                        foreach (var Item in m_Data)
                        {
                                if (CCompare.CompareNoCase(Item.m_FileName, DocName) == 0)
                                {
                                        return true;
                                }
                        }
                        return false;
                }

                /// <summary>
                /// A duplicate name is ignored, so the first row added keeps its m_bDokument flag.
                /// </summary>
                private void AddDocument(string DocName, bool _bDokument)
                {
                        if (HabeDocument(DocName) == true)
                        {
                                return;
                        }
                        m_Data.Add(new CTerminSonstigeDatei(DocName, _bDokument));
                }

                private void AddDocumente(List<string> DocNamen, bool _bDokument)
                {
                        foreach (var Name in DocNamen)
                        {
                                AddDocument(Name, _bDokument);
                        }
                }

                #region Override
                public override bool IsVisible()
                {
                        if (m_Data.Count > 0)
                        {
                                return true;
                        }
                        return false;
                }
                #endregion

                #region ITabEditTerminItem
                public void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
                {
                        // Documents are added before other files. A name that appears in both
                        // lists therefore ends up as a single document row.
                        AddDocumente(InitalItem.m_XmlDokumente.GetList(), true);
                        AddDocumente(InitalItem.m_XmlSonstigeDateien.GetList(), false);
                }

                /// <summary>
                /// Appends each checked row's name to the matching list of Item, leaving existing
                /// entries there untouched. Unchecked rows are left out. Example: a checked
                /// document "a.pdf" and an unchecked other file "b.txt" add only "a.pdf" to
                /// m_XmlDokumente.
                /// </summary>
                public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
                {
                        foreach (var SonstigeDatei in m_Data)
                        {
                                if (SonstigeDatei.m_bDateiAusgewaehlt == true)
                                {
                                        if (SonstigeDatei.m_bDokument == true)
                                        {
                                                Item.m_XmlDokumente.GetList().Add(SonstigeDatei.m_FileName);
                                        }
                                        else
                                        {
                                                Item.m_XmlSonstigeDateien.GetList().Add(SonstigeDatei.m_FileName);
                                        }
                                }
                        }
                        return CSuccessResult.OK(null);
                }
                #endregion
        }
}
