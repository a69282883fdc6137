/*
 * Provides one lazily built, shared status record for the call list. It holds a single tracked
 * entry that the refresh code stamps with each result.
 */
using ObbeNex.Base;
using System;

namespace MFAnrufliste.Base
{
    public class CAnruflisteInfoUeberDatenstand : CInfoUeberDatenstandBase
    {
        #region Part current static

        private static Lazy<CAnruflisteInfoUeberDatenstand> _Current = new Lazy<CAnruflisteInfoUeberDatenstand>(CreateCurrent);
        public static CAnruflisteInfoUeberDatenstand Current => _Current.Value;
        /// <summary>
        /// LoadNow runs inside the Lazy factory. The first reader of Current therefore waits for
        /// the load, and every later reader gets that same loaded instance.
        /// </summary>
        private static CAnruflisteInfoUeberDatenstand CreateCurrent()
        {
            CAnruflisteInfoUeberDatenstand Result = new CAnruflisteInfoUeberDatenstand();
            Result.LoadNow();
            return Result;
        }

        #endregion Part current static

        #region Ctor und private Methoden

        public CDatenstandInfo m_PropAnrufliste;

        private CAnruflisteInfoUeberDatenstand()
        {
            m_PropAnrufliste = AddDatenstandInfo("Anrufliste", "TD", () => true);
        }

        #endregion Ctor und private Methoden
    }
}
