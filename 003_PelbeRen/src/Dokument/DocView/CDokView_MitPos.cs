/*
 * Text view for documents with positions. When prices are hidden it hides a fixed set of paragraph
 * types and all end-sum paragraphs. A toggled condensed mode keeps only types 102, 330 and 101,
 * and trims each paragraph to its first line. Type 102 paragraphs gain a header line with number,
 * quantity, unit and price texts. Their non-bold lines are shaded by the parity of a running count
 * of consecutive type 102 paragraphs. Selecting a paragraph opens PagePosInfo for it.
 */
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Pages;
using ObbeNex.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.Dokument.DocView
{
    public class CDokView_MitPos : CDokView_Txt
    {
        /// <summary>
        /// False shows the normal layout and true the condensed view. It is flipped only by
        /// OnToogleAnsichtVerdichtet.
        /// </summary>
        protected bool m_bAnsichtVerdichtet;
        /// <summary>
        /// Counts consecutive type 102 paragraphs and resets to 0 at any other type. The shading is
        /// only correct if GetText is called in document order.
        /// </summary>
        protected int m_nRelIndexPosten;

        public CDokView_MitPos(CDokumentDoc_MitPos _Doc)
            : base(_Doc)
        {
        }

        /// <summary>
        /// Virtual so derived views can decide price visibility. By default it uses the static
        /// setting on XmlElementPosition.
        /// </summary>
        public virtual bool ZeigePreise()
        {
            return PelbeRen.Dokument.XMLElement.XmlElementPosition.ZeigePreise();

        }

        /// <summary>
        /// The price filter runs first and applies in both view modes. In condensed mode
        /// base.ShowAbsatz is never consulted: for example a type 330 paragraph is shown and a type
        /// 300 paragraph is hidden, whatever the base would say.
        /// </summary>
        protected override bool ShowAbsatz(XmlElementAbsatzItem xmlAbsatz)
        {
            int xmlAbsatzTyp = xmlAbsatz.m_XmlTyp.Value;
            if (!ZeigePreise())
            {
                if (xmlAbsatzTyp == 104)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 331)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 307)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 300)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 301)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 337)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 338)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 341)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 342)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 344)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 315)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 334)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 335)
                {
                    return false;
                }

                if (xmlAbsatzTyp == 346)
                {
                    return false;
                }

                if (xmlAbsatz.IstEndSummenAbsatz())
                {
                    return false;
                }
            }

            if (!m_bAnsichtVerdichtet)
            {
                return base.ShowAbsatz(xmlAbsatz);
            }

            if (xmlAbsatzTyp == 102)
            {
                return true;
            }

            if (xmlAbsatzTyp == 330)
            {
                return true;
            }

            if (xmlAbsatzTyp == 101)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inserts the header at index 0, so it precedes the paragraph's own lines. The left part
        /// is "number quantity unit" joined by single spaces; the right part is the unit price
        /// text, six spaces, then the total price text. In layout mode a non-empty graphic is
        /// inserted at index 1, directly below the header.
        /// </summary>
        protected virtual void InsertPostenTexte(List<CTextZeile> TextZeilen, XmlElementAbsatzItem XmlAbsatz, double LineWidth)
        {
            string TextLeft = string.Format("{0} {1} {2}", XmlAbsatz.m_XmlPosition.GetPosNrText(), XmlAbsatz.m_XmlPosition.GetMengeText(),
                                                XmlAbsatz.m_XmlPosition.GetMasseinheitText());
            string TextRight = string.Format("{0}      {1}", XmlAbsatz.m_XmlPosition.GetEPText(), XmlAbsatz.m_XmlPosition.GetGPText());
            TextZeilen.Insert(0, new CAbsatzTextZeile(TextLeft, TextRight, XmlAbsatz));

            if (!m_bAnsichtVerdichtet)
            {
                if (XmlAbsatz.m_XmlPosition.m_XmlGrafik.Value.Length>0)
                {
                    TextZeilen.Insert(1, new CAbsatzTextZeile(XmlAbsatz.m_XmlPosition.m_XmlGrafik, XmlAbsatz));
                }
            }
        }

        /// <summary>
        /// The trim to the first line happens before the header is inserted, so a condensed type
        /// 102 paragraph shows the header plus its first text line.
        /// </summary>
        protected override List<CTextZeile> GetText(XmlElementAbsatzItem XmlAbsatz, double LineWidth)
        {
            List<CTextZeile> Array = base.GetText(XmlAbsatz, LineWidth);
            if (m_bAnsichtVerdichtet)
            {
                while (Array.Count > 1)
                {
                    Array.RemoveAt(1);
                }
            }

            int Typ = XmlAbsatz.m_XmlTyp.Value;
            if (Typ == 102)
            {
                InsertPostenTexte(Array, XmlAbsatz, LineWidth);
            }

            if (Typ == 102)
            {
                // Example: types 102, 102, 300, 102 give counts 1, 2, 0, 1. The lines use Color2,
                // then Color1, then none, then Color2.
                m_nRelIndexPosten++;
                foreach (CTextZeile curZeile in Array)
                {
                    // Bold lines keep their own background and are excluded from the alternating
                    // shading.
                    if (!curZeile.m_bBold)
                    {
                        curZeile.m_AlternatingBkColor = ((m_nRelIndexPosten % 2) == 0) ? MFColors.m_ListViewItemColor1 : MFColors.m_ListViewItemColor2;
                    }
                }
            }
            else
            {
                m_nRelIndexPosten = 0;
            }

            return Array;
        }

        /// <summary>
        /// Maps the flag to the menu label word: false gives "Layout" and true gives "verdichtet".
        /// </summary>
        private static string GetTextAnsichtVerdichtetFlag(bool bAnsichtVerdichtet)
        {
            if (!bAnsichtVerdichtet)
            {
                return "Layout";
            }

            return "verdichtet";
        }

        /// <summary>
        /// Clears the list selection before re-rendering, since the rendered lines change with the
        /// mode.
        /// </summary>
        public virtual async Task OnToogleAnsichtVerdichtet()
        {
            m_bAnsichtVerdichtet = !m_bAnsichtVerdichtet;
            m_ListView.SelectedItem = null;

            await RenderTextNow();
        }

        protected virtual void AddMenuAnsichtVerdichtetLayout()
        {
            // The label is built from the negated flag, so it names the mode the button switches
            // to: in layout mode it reads "Ansicht verdichtet".
            AddMenuButton(string.Format("Ansicht {0}", GetTextAnsichtVerdichtetFlag(!m_bAnsichtVerdichtet)), async () =>
            {
                await OnToogleAnsichtVerdichtet().ConfigureAwait(false);
            });

        }

        protected override void AddMenueEintraege()
        {
            base.AddMenueEintraege();
            AddMenuAnsichtVerdichtetLayout();
        }

        /// <summary>
        /// Passes the full paragraph collection with the selected paragraph, not just the paragraph
        /// alone.
        /// </summary>
        protected override void OnAbsatzSelected(XmlElementAbsatzItem XmlAbsatz)
        {
            StartNewPage(new PagePosInfo(m_DokumentBaseDoc.m_Daten.m_XmlAbsaetze, XmlAbsatz));
        }
    }
}
