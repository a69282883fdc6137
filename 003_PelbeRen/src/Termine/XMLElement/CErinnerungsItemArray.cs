using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.XMLElement
{
    /// <summary>
    /// List element named "EA" holding items named "IT".
    /// </summary>
    public class CErinnerungsItemArray : XmlElementValueList_ComplexData<CErinnerungsItem>
    {
        public CErinnerungsItemArray() : base("EA", "IT")
        {
        }

        /// <summary>
        /// gibt den Index an, ab dem der übergebene Eintrag vollständige identisch ist
        /// oder -1
        /// </summary>
        public int Find(CErinnerungsItem Other)
        {
            for (int i = 0; i < GetList().Count; i++)
            {
                if (GetList()[i].CompareTo(Other) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
