/*
 * Process-wide holder for the platform's special-features implementation. InitBase sets Current,
 * either directly or by wrapping an interface implementation. The static methods forward to that
 * implementation. While Current or its implementation is null, they return false or do nothing, so
 * they can be called before initialisation.
 */
using ObbeNex.Base;

namespace FenveLio.SpecialFeatures
{
    public class CSpecialFeaturesBase
    {
        /// <summary>
        /// Each InitBase call replaces this; it stays null until the first call.
        /// </summary>
        internal static CSpecialFeaturesBase Current;

        protected ISpecialFeaturesBase m_ImplSpecialFeaturesBase;

        /// <summary>
        /// Protected, so other code gets an instance only through InitBase or a subclass.
        /// </summary>
        protected CSpecialFeaturesBase(ISpecialFeaturesBase _ImplSpecialFeaturesBase)
        {
            m_ImplSpecialFeaturesBase = _ImplSpecialFeaturesBase;
        }

        public static void InitBase(CSpecialFeaturesBase _Current)
        {
            Current = _Current;
        }

        public static void InitBase(ISpecialFeaturesBase _ImplSpecialFeaturesBase)
        {
            Current = new CSpecialFeaturesBase(_ImplSpecialFeaturesBase);
        }

        public static bool HasAktualisierungImHintergrund()
        {
            if (Current == null)
            {
                return false;
            }
            if (Current.m_ImplSpecialFeaturesBase == null)
            {
                return false;
            }
            return Current.m_ImplSpecialFeaturesBase.HasAktualisierungImHintergrund();
        }


        public static void UpdateWidgets(IDatenaktualisierungBase Datenaktualisierung)
        {
            if (Current == null)
            {
                return;
            }
            if (Current.m_ImplSpecialFeaturesBase == null)
            {
                return;
            }
            Current.m_ImplSpecialFeaturesBase.UpdateWidgets(Datenaktualisierung);
        }

        public static void UpdateBackgroundJobs()
        {
            if (Current == null)
            {
                return;
            }
            if (Current.m_ImplSpecialFeaturesBase == null)
            {
                return;
            }
            Current.m_ImplSpecialFeaturesBase.UpdateBackgroundJobs();
        }

    }
}
