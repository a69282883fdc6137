/*
 * Tab kinds on the unsynchronized-data view: normal, errors, warnings, and others.
 */
using ObbeNex.Base;
using ObbeNex.Pages;
using Microsoft.Maui.Graphics;
using WebServerBase.Base;

namespace PelbeRen.Pages
{
	public enum T_NotSyncTabType
	{
		NotSyncNormal,
		NotSyncFehler,
		NotSyncWarung,
		Other,
	}
}
