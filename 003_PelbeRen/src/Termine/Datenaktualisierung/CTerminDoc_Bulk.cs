/*
 * An appointment document that carries the month file name it is matched by and saved under. It is
 * created with null passed to the base constructor.
 */
using PelbeRen.Termine.DocView;
using ObbeNex.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.WebServerDataXml;
using PelbeRen.Termine.WebServerDataXml;
using ObbeNex.DocView;

namespace PelbeRen.Termine.Datenaktualisierung;

internal class CTerminDoc_Bulk : CTerminDoc
{
	internal string Filename;

	internal CTerminDoc_Bulk(string _FName) : base(null)
	{
		Filename = _FName;
	}

}
