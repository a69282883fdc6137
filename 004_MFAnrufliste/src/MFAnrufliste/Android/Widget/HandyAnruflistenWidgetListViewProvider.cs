/*
 * Builds the rows of the phone call-list widget from the phone call-list document. PrepareData
 * creates the document, loads its file when one exists, then merges the device call log into it
 * and keeps the outcome in m_OpenResult. AddWidgetListViewItemArray later reads m_Doc and
 * m_OpenResult. On success each stored call becomes one row; otherwise the widget shows a single
 * row with the error message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using MFAnrufliste.Base;
using MFAnrufliste.DocView;
using MFAnrufliste.Droid.Base;
using MFAnrufliste.XMLElement;
using ObbeNex.Base;
using ObbeNex.Platforms.Android;
using PlattformSpecific.Android.Widgets;
using PlattformSpecific.Base;

namespace MFAnrufliste.Android.Widget
{
    public class HandyAnruflistenWidgetListViewProvider
        : WidgetListViewProviderGlobal
    {
        CAnruflisteHandyDoc m_Doc;
        CSuccessResult m_OpenResult;

        public HandyAnruflistenWidgetListViewProvider(Context context, int appWidgetId)
        : base(context, appWidgetId)
        {
        }

        protected override void PrepareData()
        {
            m_Doc = new CAnruflisteHandyDoc();
            // A missing file counts as success, so the call-log merge below starts from an empty
            // document.
            if (m_Doc.FileExists())
                m_OpenResult = m_Doc.OnOpenDocumentNow();
            else
                m_OpenResult = CSuccessResult.OK(null);

            if (CSuccessResult.Success(m_OpenResult))
            {
                Task<CSuccessResult> task = m_Doc.UpdateFromCallLog(null, false, false);
                // Wait blocks this thread until the merge finishes, so m_OpenResult holds the
                // merge result before any rows are built.
                task.Wait();
                m_OpenResult = task.Result;
            }
        }

        protected override void BuildNewItemList(List<WidgetListViewItem> NewItemList)
        {
            // Item icons come through CSpecialAnruflisteFeatures, so the Android features are
            // registered before the base builds rows.
            CSpecialAnruflisteFeatures_Android.InitGlobalBeiBedarf();
            base.BuildNewItemList(NewItemList);
        }

        protected override ObbeNex.Base.CDatenstandInfo GetDatenstandInfo()
        {
            return CAnruflisteInfoUeberDatenstand.Current.m_PropAnrufliste;
        }

        protected override void AddWidgetListViewItemArray(List<WidgetListViewItem> Result)
        {
            if ((m_Doc != null) && CSuccessResult.Success(m_OpenResult))
            {
                List<WidgetListViewItem> Array = GetListWidgetText_JungAlt<XmlElementAnrufHandyItem>(m_Doc.m_Anrufe.GetList());
                if (Array != null)
                {
                    Result.AddRange(Array);
                }
            }
            else
            {
                // The error row carries only the message from m_OpenResult, with an empty second
                // text, false and 0.
                Result.Add(new WidgetListViewItem(new CWidgetData(CSuccessResult.GetFehlermeldung(m_OpenResult), "", false, 0)));
            }
        }

        protected override bool HabeZugangsErlaubnis()
        {
            return true;
        }

        protected override bool HasIcons()
        {
            return true;
        }
    }
}
