using ObbeNex.XMLHelper;

namespace PelbeRen.XMLElement
{
    /// <summary>
    /// Generic master data document: version, structure tree and an item list, whose array and
    /// element names are given by the caller.
    /// </summary>
    public class XmlElementStammdatenBaseDoc<TItem> : XmlElementComplexData
       where TItem : XmlElementStammdaten, new()
    {
        public static readonly string XMLName_Version = "Version";

        public XmlElementDataValueInteger m_XmlVersion = new XmlElementDataValueInteger(XMLName_Version, 0);

        // Unter einem (einzigen) XML-Element etwas unterbringen
        // Die Definition beschreibt aber auch im Speicher liegende Strukturbaum-Daten
        // Soll damit man für zB Stammdatenbearbeitung oder andere Dinge die Informationen (vorausgewählte Daten) übergeben kann 
        public XmlElementStrukturbaum m_XmlStrukturbaum = new XmlElementStrukturbaum();

        // Es Ausarbeitung (der ListValues muss abgeleitet werden)
        public XmlElementValueList_ComplexData<TItem> m_XmlData;

        public XmlElementStammdatenBaseDoc(string _Name, string _ListArrayName, string _ListElemName) : base(_Name)
        {
            // The list is created in the constructor because its XML names are only known from the
            // constructor arguments.
            m_XmlData = new XmlElementValueList_ComplexData<TItem>(_ListArrayName, _ListElemName);
        }

        /// <summary>
        /// Elements are registered in this order for load and save: version, structure tree, data.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            base.AddXmlElement(m_XmlVersion);
            base.AddXmlElement(m_XmlStrukturbaum);
            base.AddXmlElement(m_XmlData);
        }
    }
}
