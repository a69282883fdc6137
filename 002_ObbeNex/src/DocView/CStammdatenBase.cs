/*
 * Master data loaded from an XML resource embedded in the assembly, together with a data-status
 * stamp. OpenStreamForRead maps the document name to a manifest resource, and LadeStammdaten opens
 * the document named by GetResourceName. The attribute hooks write the Datenstand stamp and read
 * it back into display form.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ObbeNex.DocView
{
    public interface IStammdatenBase
    {
        public string GetResourceName();

        public Stream OpenStreamForRead(string _Filename);

        public Task<CSuccessResult> LadeStammdaten();
        public string GetDatenstand();
    }

    public abstract class CStammdatenBase : XmlLoadAndSave, IStammdatenBase
    {
        public abstract string GetResourceName();

        public string m_Datenstand = "";

        public CStammdatenBase() : base("STD")
        {
        }

        protected override void WriteAttributes(XElement Root)
        {
                base.WriteAttributes(Root);

                // Writes whatever m_Datenstand currently holds, next to the base attributes.
                Root.Add(new XAttribute("Datenstand", m_Datenstand));
        }

        protected override CSuccessResult ReadAttributes(XElement Root)
        {
            CSuccessResult Result = base.ReadAttributes(Root);
            if (!CSuccessResult.Success(Result))
            {
                return Result;
            }
            Result = ReadAttribute_String(Root, "Datenstand", out string _Datenstand);
            if (!CSuccessResult.Success(Result))
            {
                return Result;
            }

            // Only the length is tested: the value must have 12 characters. These are then cut by
            // position into year (4), month, day, hour and minute (2 each).
            if (_Datenstand.Length != "202001010101".Length)
            {
                return CSuccessResult.Fehler(string.Format("Attribut Datenstand={0} fehlerhaft", _Datenstand));
            }

            // A stamp of the form yyyyMMddHHmm becomes dd.MM.yyyy HH:mm, and the leading zeros of
            // the input are kept.
            m_Datenstand = string.Format("{2}.{1}.{0} {3}:{4}", _Datenstand.Substring(0, 4), _Datenstand.Substring(4, 2), _Datenstand.Substring(6, 2), _Datenstand.Substring(8, 2), _Datenstand.Substring(10, 2));

            return CSuccessResult.OK();
        }


        public override Stream OpenStreamForRead(string _Filename)
        {
            // Resources come from the assembly of the concrete type, so a derived class in another
            // assembly reads its own embedded files. An unknown name gives a null stream.
            Assembly assembly = GetType().GetTypeInfo().Assembly;
            var resourceNames = assembly.GetManifestResourceNames();
            return assembly.GetManifestResourceStream(_Filename);
        }

        public async Task<CSuccessResult> LadeStammdaten()
        {
            var Result = await OnOpenDocument(GetResourceName());
            return Result;
        }

        public string GetDatenstand() { return m_Datenstand; }

    }
}
