/*
 * Builds a case-insensitive tree of names from paths of strings, below a root item that stands for
 * the whole list. Each Add walks one path from the root, reuses a child whose name matches and
 * creates the missing ones, which get running numbers from a counter that CStrukturbaum keeps. The
 * tree can be flattened in pre-order, rendered as backslash-joined paths and marked in a bit
 * array. It can also test whether an item lies below a node, either through a bit array or by
 * comparing path names.
 */
using ObbeNex.XMLHelper;

namespace ObbeNex.Base
{
    public class CStrukturbaum
    {
        public CStrukturbaumItem_Gesamtliste m_Gesamt = new CStrukturbaumItem_Gesamtliste();

        public void Add(List<string> TextArray, bool bSorted = true)
        {
            // The shared counter is passed by ref so numbers keep counting across calls. For
            // example, adding [A,B] and then [A,C] gives A=0, B=1, C=2, because A is reused.
            m_Gesamt.Add(0, TextArray, bSorted, ref m_LfdNr);
        }
        int m_LfdNr = 0;
        public void GetAsLinearArray(List<CStrukturbaumItem> Array)
        {
            m_Gesamt.GetAsLinearArray(Array);
        }

        public class CStrukturbaumItem_Gesamtliste : CStrukturbaumItem
        {
            public CStrukturbaumItem_Gesamtliste() : base(null, 0, "Gesamtliste", -1)
            {
            }
            public override string GetAsText()
            {
                return "";
            }

            public override bool IstGesamtliste()
            {
                return true;
            }
        }
        public void AddStrukturbaumAlsListe(List<string> Texte, List<XmlElementStrukturbaumItem> SBaum, XmlElementStrukturbaumItem Item)
        {
            // The current name is prepended before recursing to the parent, so the list ends up
            // ordered from the topmost ancestor down to the starting item.
            Texte.Insert(0, Item.m_XmlBezeichnung.Value);
            // The parent index is one-based: a value of 0 or less ends the walk, and 1 selects
            // SBaum[0].
            int NewIndex = Item.m_XmlParentIndex.Value - 1;
            if (NewIndex < 0)
            {
                return; // Kein weiteres Parent vorhanden
            }
            if (NewIndex >= SBaum.Count)
            {
                return; // Kein gültiges Parent vorhanden
            }
            XmlElementStrukturbaumItem NewItem = SBaum[NewIndex];
            AddStrukturbaumAlsListe(Texte, SBaum, NewItem);
        }
    }

    public class CStrukturbaumItem : CListViewItem
    {
        CStrukturbaumItem? m_Parent;
        int m_Stufe = 0;
        static public char Trenner = '\\';
        public int m_LfdNr;
        // Index im gesamten m_Items-Array. Dies ist sozusagen der global 
        // eindeutige Index über den gesamten Strukturbaum.
        // **WICHTIG**: Die Gesamtliste hat den Wert -1, die anderen
        // Elemente haben hochzaehlende Werte von 0 bis max-1.
        // Das ist erforderlich, um anzugeben, dass ein Element zutrifft,
        // wenn z.B. 10 Strukturbaum-Textbausteine angegeben wurden, aber 
        // die Datenbank-Entry nur 5 Strukturbaum-Texte benutzt.

        public string m_Bezeichnung;
        /// <summary>
        /// The text is indented by three dots per level, so "Foo" at level 2 gives "......Foo".
        /// </summary>
        public string m_ListItem { get { return new string('.', 3 * m_Stufe) + m_Bezeichnung; } }
        public List<CStrukturbaumItem> m_Children = new List<CStrukturbaumItem>();
        public CStrukturbaumItem(CStrukturbaumItem? _Parent, int _Stufe, string _Bezeichnung, int _LfdNr)
        {
            m_Bezeichnung = _Bezeichnung;
            m_Parent = _Parent;
            m_Stufe = _Stufe;
            m_LfdNr = _LfdNr;
        }
        private int Compare(CStrukturbaumItem rhs)
        {
            return CCompare.CompareNoCase(this.m_Bezeichnung, rhs.m_Bezeichnung);
        }
        private CStrukturbaumItem? Find(string Text, bool bSorted)
        {
            foreach( CStrukturbaumItem sb in m_Children)
            {
                if( CCompare.CompareNoCase(Text, sb.m_Bezeichnung) == 0)
                {
                    return sb;
                }
            }
            return null;
        }
        protected CStrukturbaumItem AddOrCreate(string Text, bool bSorted, ref int NextLfdNr)
        {
            CStrukturbaumItem? Item = Find(Text, bSorted);
            if (Item == null)
            {
                // Noch nicht vorhanden; wir erzeugen eine neue Liste
                Item = new CStrukturbaumItem(this, m_Stufe + 1, Text, NextLfdNr++);
                Insert(Item, bSorted);
            }
            return Item;
        }
        private void Insert(CStrukturbaumItem NewItem, bool bSorted)
        {
            if (bSorted)
            {
                // The new item goes before the first child whose name sorts after it, ignoring
                // case. If no child does, or bSorted is false, the item is appended.
                for (int i = 0; i < m_Children.Count; i++)
                {
                    CStrukturbaumItem item = m_Children[i];
                    if (NewItem.Compare(item) < 0)
                    {
                        m_Children.Insert(i, NewItem);
                        return;
                    }
                }
            }
            m_Children.Add(NewItem);
        }

        public void Add(int CurIndex, List<string> TextArray, bool bSorted, ref int NextLfdNr)
        {
            if( CurIndex >= TextArray.Count)
            {
                return;
            }

            // Each level of recursion consumes one path element, and the item found or created
            // here receives the rest of the path.
            AddOrCreate(TextArray[CurIndex], bSorted, ref NextLfdNr).Add(CurIndex + 1, TextArray, bSorted, ref NextLfdNr);
        }

        public virtual string GetAsText()
        {
            // The root returns an empty text, so no separator follows it. A node B under A yields
            // "A\B".
            string res = "";
            if( m_Parent != null )
            {
                res = m_Parent.GetAsText();
                if( res.Length > 0)
                {
                    res += Trenner;
                }
            }
            return res + m_Bezeichnung;
        }

        public void AddParentHierarchie(List<CStrukturbaumItem> Liste)
        {
            // Recursing before adding makes the list run from the root down to this item.
            if( m_Parent != null)
            {
                m_Parent.AddParentHierarchie(Liste);
            }
            Liste.Add(this);
        }

        public void GetAsLinearArray(List<CStrukturbaumItem> Array)
        {
            // Pre-order: each item comes before its children, and the children keep their
            // m_Children order.
            Array.Add(this);
            foreach( CStrukturbaumItem item in m_Children)
            {
                item.GetAsLinearArray(Array);
            }
        }
        public virtual bool IstGesamtliste()
        {
            return false;
        }

        public void InitBitArray(CBitArray ResultBitArray)
        {
            // Marks this item and, recursively, every descendant, so selecting a node selects its
            // whole subtree.
            ResultBitArray.SetBit(m_LfdNr, true);
            foreach (CStrukturbaumItem i in m_Children)
            {
                i.InitBitArray(ResultBitArray);
            }
        }

        public bool Match(IItemMitStrukturbaum Item, CBitArray SelStrukturbaumBitArray)
        {
            if (IstGesamtliste())
            {
                return true;
            }
            // When the item supplies a bit array, the result comes from the AND with the selection
            // alone. The name comparison below is used only when the item has no bit array.
            CBitArray? AC = Item.GetBitArray();
            if( AC != null)
            {
                return AC.AND(SelStrukturbaumBitArray);
            }
            List<string> StrukturbaumZuordnung = new List<string>();
            Item.GetStrukturbaumZuordnung(StrukturbaumZuordnung);
            // An item whose path is shorter than this node's depth cannot lie below it.
            if( m_Stufe > StrukturbaumZuordnung.Count)
            {
                return false;
            }
            CStrukturbaumItem? CurSBaum = this;
            // Walks from this node up to the root and compares each name with the path entry of
            // the same level. For example, node B at level 2 under A matches the path [A, B, X]: B
            // is checked against index 1, A against index 0, and the remaining parent must be the
            // root.
            for (int i = m_Stufe - 1; i >= 0; i--)
            {
                if( CurSBaum == null)
                {
                    return false;
                }
                if( CCompare.CompareNoCase(CurSBaum.m_Bezeichnung, StrukturbaumZuordnung[i]) != 0)
                {
                    return false;
                }
                CurSBaum = CurSBaum.m_Parent;
            }
            return CurSBaum.IstGesamtliste();
        }
    }
}
