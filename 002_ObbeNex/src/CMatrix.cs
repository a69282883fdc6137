/*
 * A dense matrix of doubles stored column by column: element (Zeile, Spalte) sits at index
 * Spalte*Zeilen + Zeile, so in a 4x4 matrix (3,0) is index 3 and (1,2) is index 9. SetE and the
 * translation and rotation setters first overwrite the whole matrix with the identity, then place
 * their entries. Mul returns a new product matrix and changes neither operand.
 */
namespace ObbeNex
{
	public class CMatrix
	{
		double[] Array; //Spaltenweise
		int Zeilen;
		int Spalten;
		
		public CMatrix(int _Zeilen, int _Spalten)
		{
			Zeilen = _Zeilen;
			Spalten = _Spalten;
			Array = new double[Zeilen*Spalten];
			for( int i = 0; i < Zeilen*Spalten; i++)
			{
				Array[i] = 0;
			}
		}

		public CMatrix(CMatrix Other)
		{
			CopyFrom(Other);
		}

		public void CopyFrom(CMatrix Other)
		{
			Zeilen = Other.Zeilen;
			Spalten = Other.Spalten;
			Array = new double[Zeilen*Spalten];
			for( int i = 0; i < Zeilen*Spalten; i++)
			{
				Array[i] = Other.Array[i];
			}
		}

		public void SetE()
		{
			for( int z=0; z < Zeilen; z++)
			{
				for (int s=0; s< Spalten; s++)
				{
					if (z == s)
					{
						SetElement(z,s,1); //eins auf die Dioganale
					}
					else
					{
						SetElement(z,s, 0);	
					}
				}
			}
		}

		/// <summary>
		/// The offsets go in row 3, so this expects a 4x4 matrix; the translation takes effect when
		/// a row vector [x y z 1] is multiplied from the left.
		/// </summary>
		public void SetTranslation(double x, double y, double z)
		{
			SetE();
			SetElement(3,0, x);
			SetElement(3,1, y);
			SetElement(3,2, z);
		}

		public void SetRotationX(double cosa, double sina)
		{
			SetE();
			SetElement(1,1, cosa);
			SetElement(1,2, sina);
			SetElement(2,1, -sina);
			SetElement(2,2, cosa);
		}

		public void SetRotationY(double cosa, double sina)
		{
			SetE();
			SetElement(0,0, cosa);
			SetElement(0,2, -sina);
			SetElement(2,0, sina);
			SetElement(2,2, cosa);
		}

		public void SetRotationZ(double cosa, double sina)
		{
			SetE();
			SetElement(0,0, cosa);
			SetElement(0,1, sina);
			SetElement(1,0, -sina);
			SetElement(1,1, cosa);
		}

		public void SetElement(int Zeile, int Spalte, double val)
		{
			Array[ Spalte*Zeilen + Zeile] = val;
		}

		public double GetElement(int Zeile, int Spalte)
		{
			return Array[ Spalte*Zeilen + Zeile];
		}

		/// <summary>
		/// The inner sum runs over Other.Zeilen, so this matrix's column count must equal it; for
		/// example, a 4x4 matrix times a 4x1 matrix gives a 4x1 result.
		/// </summary>
		public CMatrix Mul(CMatrix Other)
		{
			int i;
			int j;
			int k;

			CMatrix erg = new CMatrix(Zeilen, Other.Spalten);
			for( i = 0; i < erg.Zeilen; i++)
			{
				for( j = 0; j < erg.Spalten; j++)
				{
					double val = 0;
					for (k = 0; k < Other.Zeilen; k++)
					{
						val += GetElement(i,k)*Other.GetElement(k,j);
					}
					erg.SetElement(i, j, val);
				}
			}
			return erg;
		}
	}
}
