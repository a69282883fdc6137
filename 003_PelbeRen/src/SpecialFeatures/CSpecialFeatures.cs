/*
 * Gives the app static access to an optional platform feature implementation. Init must run first:
 * it creates the single Current instance and registers it with the base class. Until then, or when
 * the implementation passed is null, every static method does nothing and HasAnrufmonitorHandy
 * returns false.
 */
using FenveLio.SpecialFeatures;
using ObbeNex.Pages;

namespace PelbeRen.SpecialFeatures
{
    public class CSpecialFeatures : CSpecialFeaturesBase
    {
        /// <summary>
        /// Null until Init runs; a second Init call replaces it with a new instance.
        /// </summary>
        internal static CSpecialFeatures? Current;

        /// <summary>
        /// Also passed to the base constructor; it is held here so the static helpers can reach it,
        /// and it may be null.
        /// </summary>
        private ISpecialFeatures? m_ImplSpecialFeatures;

        private CSpecialFeatures(ISpecialFeatures? _ImplSpecialFeatures) :
            base(_ImplSpecialFeatures)
        {
            m_ImplSpecialFeatures = _ImplSpecialFeatures;
        }

        public static void Init(ISpecialFeatures? _ImplSpecialFeatures)
        {
            Current = new CSpecialFeatures(_ImplSpecialFeatures);
            InitBase(Current);
        }

        public static bool HasAnrufmonitorHandy()
        {
            if (Current == null)
                return false;
            if (Current.m_ImplSpecialFeatures == null)
                return false;
            return Current.m_ImplSpecialFeatures.HasAnrufmonitorHandy();
        }

        public static void ShowAnrufmonitorHandy(PageBaseWithProgress Parent)
        {
            if (Current == null)
                return;
            if (Current.m_ImplSpecialFeatures == null)
                return;
            Current.m_ImplSpecialFeatures.ShowAnrufmonitorHandy(Parent);
        }

        /// <summary>
        /// Completes at once, without awaiting anything, when there is no instance or no
        /// implementation.
        /// </summary>
        public static async Task UpdateErinnerungen()
        {
            if (Current == null)
                return;
            if (Current.m_ImplSpecialFeatures == null)
                return;
            await Current.m_ImplSpecialFeatures.UpdateErinnerungen();
        }

        public static void DoNotifyIMail(String Title, String ContentText)
        {
            if (Current == null)
                return;
            if (Current.m_ImplSpecialFeatures == null)
                return;
            Current.m_ImplSpecialFeatures.DoNotifyIMail(Title, ContentText);
        }
    }
}
