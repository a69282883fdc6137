using ObbeNex.ValueConverter;

namespace PelbeRen.Base
{
    /// <summary>
    /// Klasse um den Image Datei Namen zu erhalten
    /// die werden aus der App Ressourcen abgerufen
    /// </summary>
    public class GetPelbeRenImageSourceFromName : BaseGetImageSourceFromName
    {
        public static GetPelbeRenImageSourceFromName Current = new GetPelbeRenImageSourceFromName();

        /// <summary>
        /// The prefix is the resource namespace under which image names are looked up.
        /// </summary>
        public GetPelbeRenImageSourceFromName() : base("PelbeRen.Images.")
        {
            // Resolves resources against this assembly's type so the images in PelbeRen are found.
            m_ResolvingType = GetType();
        }
    }
}
