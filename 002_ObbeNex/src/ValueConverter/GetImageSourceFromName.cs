namespace ObbeNex.ValueConverter
{
	/// <summary>
	/// Image converter for the images embedded in ObbeNex (resource names "ObbeNex.Images.*").
	/// </summary>
	public class GetImageSourceFromName : BaseGetImageSourceFromName
	{
		public static GetImageSourceFromName Current { get; } = new GetImageSourceFromName();

		public GetImageSourceFromName() : base("ObbeNex.Images.")
		{
			m_ResolvingType = typeof(GetImageSourceFromName);
		}
	}
}
