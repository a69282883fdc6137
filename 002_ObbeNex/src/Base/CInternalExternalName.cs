namespace ObbeNex.Base
{
	/// <summary>
	/// Name pair: the internal name (XML element / settings key) and the external text shown to
	/// the user.
	/// </summary>
	public class CInternalExternalName
	{
		public string m_Internal;
		public string m_External;

		public CInternalExternalName(string _Internal, string _External)
		{
			m_Internal = _Internal;
			m_External = _External;
		}
	}
}
