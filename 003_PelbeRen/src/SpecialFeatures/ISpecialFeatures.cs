/*
 * Platform feature set beyond the base: updating reminders, showing internal-mail notifications,
 * and checking for and showing a phone call monitor.
 */
using FenveLio.SpecialFeatures;
using ObbeNex.Pages;
using System.Threading.Tasks;
using static PelbeRen.InterneMail.DocView.CInterneMailView;

namespace PelbeRen.SpecialFeatures
{
	public interface ISpecialFeatures : ISpecialFeaturesBase
	{
		Task UpdateErinnerungen();
		void DoNotifyIMail(string Title, string ContentText);

		bool HasAnrufmonitorHandy();
		void ShowAnrufmonitorHandy(PageBaseWithProgress parent);
	}
}
