/*
 * Forwards call-list operations that depend on the platform to an ISpecialAnruflisteFeatures
 * implementation registered once through Init. Every static wrapper first checks that both the
 * shared instance and its implementation exist. If either is missing, the wrapper returns a
 * neutral fallback (a failed result, false with a message, or 0) or does nothing, so callers need
 * no null checks of their own.
 */
using MFAnrufliste.Pages;
using MFAnrufliste.XMLElement;
using ObbeNex.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MFAnrufliste.Base
{
    #region Plattformabhängige Methoden

    public class CSpecialAnruflisteFeatures
    {
        #region interface

        internal static CSpecialAnruflisteFeatures Current;
        private ISpecialAnruflisteFeatures m_ImplSpecialFeatures;
        private CSpecialAnruflisteFeatures(ISpecialAnruflisteFeatures _ImplSpecialFeatures)
        {
            m_ImplSpecialFeatures = _ImplSpecialFeatures;
        }
        /// <summary>
        /// Only the first call takes effect, and later calls are ignored even when they pass a
        /// different implementation. Passing null still sets Current, after which IstInitialisiert
        /// reports false.
        /// </summary>
        public static void Init(ISpecialAnruflisteFeatures _ImplSpecialFeatures)
        {
            if (Current == null)
            {
                Current = new CSpecialAnruflisteFeatures(_ImplSpecialFeatures);
            }
        }
        public static bool IstInitialisiert()
        {
            return Current != null && Current.m_ImplSpecialFeatures != null;
        }

        public const string m_strCallOutgoing = "ic_call_outgoing.png";
        public const string m_strCallIncoming = "ic_call_incoming.png";
        public const string m_strCallMissed = "ic_call_missed.png";

        /// <summary>
        /// The implementation fills the caller's list. Without one, the task completes with a
        /// failure result instead of throwing, and the list stays empty.
        /// </summary>
        public static Task<CSuccessResult> GetHandyAnrufe(List<XmlElementAnrufHandyItem> Array)
        {
            if (Current == null || Current.m_ImplSpecialFeatures == null)
            {
                return Task.FromResult(CSuccessResult.Fehler("auf dieser Plattform nicht implementiert"));
            }
            return Current.m_ImplSpecialFeatures.GetHandyAnrufe(Array);
        }
        public static void UpdateWidgets()
        {
            if (Current != null && Current.m_ImplSpecialFeatures != null)
            {
                Current.m_ImplSpecialFeatures.UpdateWidgets();
            }
        }

        public static void StarteKundeMitTelNr(string TelNr)
        {
            if (Current != null && Current.m_ImplSpecialFeatures != null)
            {
                Current.m_ImplSpecialFeatures.StarteKundeMitTelNr(TelNr);
            }
        }

        public static bool KundensucheMitTelNr(string TelNr, out string KundenNamen, out string Fehlermeldung)
        {
            if (Current != null && Current.m_ImplSpecialFeatures != null)
            {
                return Current.m_ImplSpecialFeatures.KundensucheMitTelNr(TelNr, out KundenNamen, out Fehlermeldung);
            }
            // The out parameters must be assigned on every path, so the fallback gives an empty
            // name together with a non-empty error message.
            KundenNamen = "";
            Fehlermeldung = "nicht implementiert";
            return false;
        }
        public static int GetWidgetCallTypeIcon(int Type)
        {
            if (Current != null && Current.m_ImplSpecialFeatures != null)
            {
                return Current.m_ImplSpecialFeatures.GetWidgetCallTypeIcon(Type);
            }
            // 0 is returned when no platform implementation is registered.
            return 0;
        }
        #endregion interface
    }
    /// <summary>
    /// Contract each platform supplies, called through the static wrappers of
    /// CSpecialAnruflisteFeatures.
    /// </summary>
    public interface ISpecialAnruflisteFeatures
    {
        Task<CSuccessResult> GetHandyAnrufe(List<XmlElementAnrufHandyItem> Array);
        void UpdateWidgets();
        void StarteKundeMitTelNr(string TelNr);
        bool KundensucheMitTelNr(string TelNr, out string KundenNamen, out string Fehlermeldung);
        int GetWidgetCallTypeIcon(int Type);
    }
    #endregion Plattformabhängige Methoden
}
