/*
 * Reads master data from a binary resource stream laid out as fixed check values, a date/time
 * stamp, an item count, the items and an end marker. The Read overloads decode numbers in the
 * platform byte order and strings as a 4-byte length followed by UTF-8 bytes. Derived classes use
 * these overloads to decode one item in ReadItem. Any failed check or short read throws, so a
 * stream with a different layout fails instead of yielding shifted values.
 */
using ObbeNex.Base;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace ObbeNex.DocView
{
    public abstract class CStammdatenBase_Binary<T> : CBaseResourceStreamReader, IStammdatenBase where T : new()
    {
        /// <summary>
        /// Wird zur Kontrolle geschrieben und wieder gelesen
        /// </summary>
        const double SanityCheckDouble = 1234567.89;
        const int SanityCheckInt = 123456789;
        const string SanityCheckString = "äöü";
        const string SanityCheckEOF = "MFEOF";


        public string m_Datenstand = "";

        public List<T> m_ItemArray = new List<T>();
        protected CStammdatenBase_Binary() : base()
        {

        }

        protected abstract void ReadItem(Stream stream, T Item);


        /// <summary>
        /// A length of 0 returns a null array without touching the stream. Getting fewer bytes than
        /// requested from a single Stream.Read call is treated as an error.
        /// </summary>
        protected void Read(Stream stream, out byte[] Data, int Length)
        {
            Data = null;
            if (Length == 0)
            {
                return;
            }

            Data = new byte[Length];
            if (stream.Read(Data, 0, Length) != Length)
            {
                throw new Exception("Fehler beim Lesen der Daten");
            }
        }

        protected void Read(Stream stream, out int Value)
        {
            Read(stream, out byte[] Data, 4);
            Value = BitConverter.ToInt32(Data, 0);
        }

        protected void Read(Stream stream, out byte Value)
        {
            Read(stream, out byte[] Data, 1);
            Value = Data[0];
        }
        protected void Read(Stream stream, out double Value)
        {
            Read(stream, out byte[] Data, 8);
            Value = BitConverter.ToDouble(Data, 0);
        }


        /// <summary>
        /// Reads one unsigned byte, so the value ranges from 0 to 255.
        /// </summary>
        protected void ReadIntFromByte(Stream stream, out int Value)
        {
            Read(stream, out byte Data);
            Value = Data;
        }

        /// <summary>
        /// The year is a 4-byte int and month and day are one byte each, so a date takes 6 bytes; a
        /// time takes 3.
        /// </summary>
        protected void Read(Stream stream, T_Datum Value)
        {
            Read(stream, out Value.Jahr);
            ReadIntFromByte(stream, out Value.Monat);
            ReadIntFromByte(stream, out Value.Tag);
        }
        protected void Read(Stream stream, T_Zeit Value)
        {
            ReadIntFromByte(stream, out Value.Stunde);
            ReadIntFromByte(stream, out Value.Minute);
            ReadIntFromByte(stream, out Value.Sekunde);
        }

        protected void Read(Stream stream, out string Value)
        {
            // Example: a length of 6 followed by the UTF-8 bytes of "äöü" (two bytes per letter)
            // gives "äöü". A length of 0 gives an empty string, not null.
            Read(stream, out int Length);
            if (Length == 0)
            {
                Value = "";
            }
            else
            {
                Read(stream, out byte[] Data, Length);
                Value = Encoding.UTF8.GetString(Data, 0, Length);
            }
        }

        protected void SanityCheck(Stream stream, double Val)
        {
            Read(stream, out double Data);
            if (Data != Val)
            {
                throw new Exception("SanityCheck Double fehlgeschlagen");
            }
        }
        protected void SanityCheck(Stream stream, int Val)
        {
            Read(stream, out int Data);
            if (Data != Val)
            {
                throw new Exception("SanityCheck Integer fehlgeschlagen");
            }
        }

        protected void SanityCheck(Stream stream, String Val, string Bezeichnung = "String")
        {
            Read(stream, out String Data);
            if (!Data.Equals(Val))
            {
                throw new Exception(string.Format("SanityCheck {0} fehlgeschlagen", Bezeichnung));
            }
        }

        protected override CSuccessResult Read(Stream stream)
        {
            // The header is a 4-byte int check, an 8-byte double check, then 4 + 6 bytes for the
            // string "äöü". A mismatch in any of them throws before any data is read.
            SanityCheck(stream, SanityCheckInt);
            SanityCheck(stream, SanityCheckDouble);
            SanityCheck(stream, SanityCheckString);


            T_Datum D = new T_Datum();
            T_Zeit Z = new T_Zeit();


            // This int is consumed so that the position lines up with the date that follows.
            Read(stream, out int DatenstandAsInt);
            Read(stream, D);
            Read(stream, Z);
            // Numbers are not padded: day 5, month 3, hour 9 and minute 7 give "5.3.<year> 9:7".
            m_Datenstand = string.Format("{0}.{1}.{2} {3}:{4}", D.Tag, D.Monat, D.Jahr, Z.Stunde, Z.Minute);


            Read(stream, out int ItemCount);

            // Each item is created fresh and appended to whatever m_ItemArray already holds.
            for (int i = 0; i < ItemCount; i++)
            {
                T Item = new T();

                ReadItem(stream, Item);
                m_ItemArray.Add(Item);
            }

            // The end marker is a length-prefixed string; matching it shows that ReadItem consumed
            // exactly the bytes of every item.
            SanityCheck(stream, SanityCheckEOF, "EOF");

            return CSuccessResult.OK();
        }
        public string GetDatenstand() { return m_Datenstand; }


        public Task<CSuccessResult> LadeStammdaten()
        {
            return LadeDaten();
        }
    }
}
