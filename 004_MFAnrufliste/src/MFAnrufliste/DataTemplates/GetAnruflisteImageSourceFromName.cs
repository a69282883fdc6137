/*
 * Shared converter that turns image names into sources under the MFAnrufliste.Images. prefix, with
 * its own type set as the resolving type.
 */
namespace MFAnrufliste.DataTemplates
{
    public class GetAnruflisteImageSourceFromName : ObbeNex.ValueConverter.BaseGetImageSourceFromName
    {
        public static GetAnruflisteImageSourceFromName Current = new GetAnruflisteImageSourceFromName();
        public GetAnruflisteImageSourceFromName() : base("MFAnrufliste.Images.")
        {
            m_ResolvingType = this.GetType();
        }
    }
}
