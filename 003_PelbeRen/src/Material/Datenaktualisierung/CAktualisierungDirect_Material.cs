/*
 * Direct update for material data that supplies two update steps to the base class's list.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Material.Datenaktualisierung
{
	public class CAktualisierungDirect_Material : PelbeRen.Datenaktualisierung.CAktualisierungDirect
	{
		public CAktualisierungDirect_Material()
		{
		}

		/// <summary>
		/// Adds the file list step first and then the file content step. The content step is built
		/// with that same list step instance, so both stay paired in the list.
		/// </summary>
		public static void AddTo( CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste )
		{
			var AktDateiliste = new CDatenaktualisierung_Dateiliste_Material( AssistentSchritt );
			var AktDateiContent = new CDatenaktualisierung_DateiContent_Material( AssistentSchritt, AktDateiliste );
			Liste.Add( AktDateiliste );
			Liste.Add( AktDateiContent );
		}

		protected override void AddAktualisierungen( CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste )
		{
			AddTo( AssistentSchritt, Liste );
		}
	}
}
