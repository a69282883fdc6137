/*
 * Declares three hooks: refreshing widgets for a given update, updating background jobs, and
 * reporting whether background updating exists.
 */
using FenveLio;
using FenveLio.SpecialFeatures;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using System.Runtime.CompilerServices;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;

namespace FenveLio.SpecialFeatures
{
    public interface ISpecialFeaturesBase
	{
		void UpdateWidgets(IDatenaktualisierungBase Datenaktualisierung);
		void UpdateBackgroundJobs();
		bool HasAktualisierungImHintergrund();
	}
}
