namespace PlattformSpecific.GalleryAccess
{
	/// <summary>
	/// Whether the photo gallery can be read: yes, not at all, only after asking for permissions,
	/// or the permissions were refused.
	/// </summary>
	public enum T_GalleryPermission
	{
		Yes,
		No,
		NeedsPermissions,
		PermissionDenied,
	}
}
