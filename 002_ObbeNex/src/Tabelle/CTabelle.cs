using ObbeNex.Base;

namespace ObbeNex.Tabelle
{
	/// <summary>
	/// Table stored by columns: each CTabellenSpalte holds the cells of one column, row 0 first.
	/// Cell access goes through the column; rows a column does not have are ignored (setters) or
	/// give null (GetItem).
	/// </summary>
	public class CTabelle : List<CTabellenSpalte>
	{
		/// <summary>
		/// Number of rows of the longest column.
		/// </summary>
		public int GetCountLines()
		{
			int CountLines = 0;
			foreach (CTabellenSpalte Spalte in this)
			{
				CountLines = Math.Max(CountLines, Spalte.GetCountLines());
			}
			return CountLines;
		}

		public CTabelleItem GetItem(int Row, int Col)
		{
			CTabellenSpalte Spalte = GetSpalte(Col);
			return Spalte?.GetItem(Row);
		}

		/// <summary>
		/// ColCSpan greater than 1 lets the cell cover the following columns of the row.
		/// </summary>
		public void SetText(int Row, int Col, string Text, int ColCSpan = 1)
		{
			GetSpalte(Col)?.SetText(Row, Text, ColCSpan);
		}

		public void SetBold(int Row, int Col, bool bBold)
		{
			GetSpalte(Col)?.SetBold(Row, bBold);
		}

		public void SetColor(int Row, int Col, Microsoft.Maui.Graphics.Color FGColor, Microsoft.Maui.Graphics.Color BGColor, T_HatchStyle BGHatch)
		{
			GetSpalte(Col)?.SetColor(Row, FGColor, BGColor, BGHatch);
		}

		private CTabellenSpalte GetSpalte(int Col)
		{
			if (Col < 0 || Col >= Count)
			{
				return null;
			}
			return this[Col];
		}
	}
}
