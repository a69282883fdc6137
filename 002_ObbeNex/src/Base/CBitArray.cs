using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static System.Runtime.InteropServices.JavaScript.JSType;

namespace ObbeNex.Base
{
    /// <summary>
    /// Kapselt ein Bitarray.
    /// Wir benutzen anstelle eines Array int-Wert im hex-Format.
    /// Jeder Wert hat Platz für 32 Bits
    /// Der erste Wert in x0 ist aber reserviert.
    /// Wenn mehrere Werte benötigt werden, werden diese mit Komma getrennt hinzugefügt.
    /// </summary>
    public class CBitArray
    {
        // Eine List von Ints (meist ist der Parameter auch so programmiert)
        // Jeder Int hat Platz für 32 Bits
        const int AnzahlBitsEintrag = 32;

        /// <summary>
        /// Capacity grows in steps of 32. For example, two entries give 64 bits.
        /// </summary>
        public int m_MaxBitCount { get { return Array.Count * AnzahlBitsEintrag; } }

        private List<int> Array = new List<int>();

        public CBitArray() { }

        public CBitArray(string strBitArray)
        {
            fromString(strBitArray);
        }

        private int GetHexVal(char ch)
        {
            // Any character that is not a hex digit counts as 0, but it still shifts the value.
            if ((ch >= '0') && (ch <= '9')) { return (ch - '0'); }
            if ((ch >= 'a') && (ch <= 'f')) { return 10 + (ch - 'a'); }
            if ((ch >= 'A') && (ch <= 'F')) { return 10 + (ch - 'A'); }
            return 0;
        }
        // Erzeugt aus einem String eine Bitarray.
        // Der erste Wert in x0 ist aber reserviert.
        // es kann mehrere Werte, die auch mit Komma getrennt werden.
        public void fromString(string strBitArray)
        {
            Array.Clear();
            if (string.IsNullOrWhiteSpace(strBitArray)) { return; }

            int tmp = 0;        // noch nicht verwendeter Eintrag, bis zum nächsten Komma
            for (int pos = 0; pos < strBitArray.Length; pos++)
            {
                char ch = strBitArray[pos];
                // Only a leading x or X is skipped. An x later in the text is read as 0.
                if ((pos == 0) && ((ch == 'x') || (ch == 'X'))) { continue; }
                if (ch == ',')
                {
                    Array.Add(tmp);
                    tmp = 0;
                    continue;
                }

                // Each hex digit adds 4 bits. More than 8 digits push the older digits out of the
                // int.
                tmp <<= 4;
                tmp |= GetHexVal(ch);
            }
            // A final entry equal to 0 after the last comma is not kept, so "x1,0" reads as one
            // entry.
            if (tmp != 0) { Array.Add(tmp); }
        }            

        // Schreibt den BitArray in einen String zurück.
        // Der erste Wert in x0 ist aber reserviert.
        // Es sind mmt. mehrere Werte, die mit Komma getrennt werden möglich.
        public string toString()
        {
            // Leerer Array kann auch als Leer gespeichert werden.          
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (int i in Array)
            {
                // The output has the form "x1F,3", which fromString reads back. An empty array
                // gives "".
                if (sb.Length == 0) { sb.Append("x"); }
                else { sb.Append(","); }
                // Negative entries print as 8 hex digits in two's complement. For example, -1
                // prints as FFFFFFFF.
                sb.Append(i.ToString("X"));
            }

            return sb.ToString();
        }

        public bool isEmpty()
        {
            // Entries that are all 0 count as empty, just like no entries at all.
            if (Array.Count == 0) { return true; }
            foreach(int i in Array)
            {
                if (i != 0) { return false; }
            }
            return true;
        }

        private void GetArrayIndex(int Nr, out int ArrayIndex, out int BitNumber)
        {
            // For example, Nr 40 gives entry 1, bit 8.
            ArrayIndex = Nr / AnzahlBitsEintrag;
            BitNumber = Nr % AnzahlBitsEintrag;
        }

        public bool GetBit(int Nr)
        {
            int ArrayIndex, BitNumber;
            GetArrayIndex(Nr, out ArrayIndex, out BitNumber);
            // Negative numbers and bits beyond the stored entries read as false.
            if (ArrayIndex < 0) { return false; }
            if (ArrayIndex >= Array.Count) { return false; }
            return ((Array[ArrayIndex] & 1 << BitNumber) != 0);
        }

        public void SetBit(int Nr, bool Bit)
        {
            int ArrayIndex, BitNumber;
            GetArrayIndex(Nr, out ArrayIndex, out BitNumber);
            // Missing entries up to the target are added as 0, so setting bit 40 makes the array
            // at least two entries long.
            for (int i = Array.Count; i <= ArrayIndex; i++)
            {
                Array.Add(0);
            }

            var _int = Array[ArrayIndex];
            var bitOp = 1 << Nr;
            if (Bit)
            {
                _int = _int | bitOp;
            }
            else
            {
                _int = _int & ~bitOp;
            }
            Array[ArrayIndex] = _int;
        }

        // Vergleich auf einen Bit.
        public bool AND(CBitArray other)
        {
            // Vergleicht man die Array bis zum Minium der länge beider Arrays.
            int Count = Math.Min(Array.Count, other.Array.Count);
            // Returns true if any bit is set in both arrays. Entries beyond the shorter array are
            // ignored.
            for (int i=0; i< Count; i++)
            {
                int i1 = Array[i];
                int i2 = other.Array[i];
                if ((i1 & i2) != 0) { return true; }
            }
            return false;
        }
    }
}
