// Phone stand-in (stubs/Host): the phone's dialogs (DisplayAlert/ActionSheet/Prompt, pickers, file choice), answered by typed commands.
using System.Collections;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;

namespace Host
{
	/// <summary>One open dialog: what it shows and how an answer (button text, typed text, or null for back) closes it.</summary>
	public class CDialog
	{
		public string m_Art;
		public string m_Titel;
		public string m_Text;
		public List<string> m_Knoepfe = new List<string>();
		/// <summary>True when any text is an answer (prompt, file path), not only a button.</summary>
		public bool m_FreierText;
		/// <summary>Closes the dialog with the chosen button/text; null means back/cancel.</summary>
		public Action<string> m_Antworten;
	}

	/// <summary>
	/// The open dialogs of the app process (the newest is on top) and MAUI's keyed dialog services,
	/// which the host adds to the app's services so Page.DisplayAlert/ActionSheet/Prompt end here.
	/// </summary>
	public static class CDialoge
	{
		public static readonly List<CDialog> m_Offen = new List<CDialog>();

		public static CDialog Oberster => m_Offen.Count > 0 ? m_Offen[m_Offen.Count - 1] : null;

		public static void Oeffnen(CDialog Dialog)
		{
			m_Offen.Add(Dialog);
		}

		/// <summary>Answers the top dialog: by button number (#n), button text, or free text where allowed; null = back.</summary>
		public static string Beantworten(string Eingabe)
		{
			CDialog D = Oberster;
			if (D == null)
				return "no dialog open";
			string Antwort = null;
			if (Eingabe != null)
			{
				if (Eingabe.StartsWith("#") && int.TryParse(Eingabe.Substring(1), out int Nr) && Nr >= 1 && Nr <= D.m_Knoepfe.Count)
					Antwort = D.m_Knoepfe[Nr - 1];
				else
					Antwort = D.m_Knoepfe.FirstOrDefault(k => string.Equals(k, Eingabe, StringComparison.OrdinalIgnoreCase))
						?? D.m_Knoepfe.FirstOrDefault(k => k != null && k.Contains(Eingabe, StringComparison.OrdinalIgnoreCase) && !D.m_FreierText);
				if (Antwort == null && D.m_FreierText)
					Antwort = Eingabe;
				if (Antwort == null)
					return "no such answer in the dialog: " + Eingabe;
			}
			m_Offen.Remove(D);
			D.m_Antworten(Antwort);
			return null;
		}

		static readonly FieldInfo m_Wartende = typeof(Page).GetField("_pendingActions", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly PropertyInfo m_Erschienen = typeof(Page).GetProperty("HasAppeared", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly MethodInfo m_Nachreichen = typeof(Page).GetMethod("FlushPendingActions", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>
		/// A dialog that a page asks for before it has its handler waits in the page's queue, which MAUI
		/// empties only at the page's first NavigatedTo. On Android a page has its handler once it shows,
		/// so the dialog comes up then: here the queue is passed on once the page has its handler and has
		/// appeared. True when a page's queue was passed on.
		/// </summary>
		public static bool WartendeZeigen(IEnumerable<Page> Seiten)
		{
			bool Weitergegeben = false;
			foreach (Page P in Seiten)
				if (P.Handler != null && (bool)m_Erschienen.GetValue(P) && ((IList)m_Wartende.GetValue(P)).Count > 0)
				{
					m_Nachreichen.Invoke(P, new object[] { P, EventArgs.Empty });
					Weitergegeben = true;
				}
			return Weitergegeben;
		}

		/// <summary>Asks the user for a file path (photo picker and the like); null when cancelled.</summary>
		public static Task<string> Datei(string Titel)
		{
			var Tcs = new TaskCompletionSource<string>();
			Oeffnen(new CDialog
			{
				m_Art = "file",
				m_Titel = Titel,
				m_Text = "answer with a file path on this computer",
				m_Knoepfe = { "Cancel" },
				m_FreierText = true,
				m_Antworten = a => Tcs.TrySetResult(a == null || a == "Cancel" ? null : a)
			});
			return Tcs.Task;
		}

		static Task<bool> Alert(Page Seite, AlertArguments A)
		{
			var Tcs = new TaskCompletionSource<bool>();
			var D = new CDialog { m_Art = "alert", m_Titel = A.Title, m_Text = A.Message };
			if (A.Accept != null) D.m_Knoepfe.Add(A.Accept);
			if (A.Cancel != null) D.m_Knoepfe.Add(A.Cancel);
			D.m_Antworten = a => Tcs.TrySetResult(a != null && a == A.Accept);
			Oeffnen(D);
			return Tcs.Task;
		}

		static Task<string> ActionSheet(Page Seite, ActionSheetArguments A)
		{
			var Tcs = new TaskCompletionSource<string>();
			var D = new CDialog { m_Art = "action sheet", m_Titel = A.Title };
			if (A.Destruction != null) D.m_Knoepfe.Add(A.Destruction);
			if (A.Buttons != null) D.m_Knoepfe.AddRange(A.Buttons.Where(b => b != null));
			if (A.Cancel != null) D.m_Knoepfe.Add(A.Cancel);
			D.m_Antworten = a => Tcs.TrySetResult(a ?? A.Cancel);
			Oeffnen(D);
			return Tcs.Task;
		}

		static Task<string> Prompt(Page Seite, PromptArguments A)
		{
			var Tcs = new TaskCompletionSource<string>();
			var D = new CDialog
			{
				m_Art = "prompt",
				m_Titel = A.Title,
				m_Text = A.Message + (string.IsNullOrEmpty(A.Placeholder) ? "" : " [" + A.Placeholder + "]")
					+ (string.IsNullOrEmpty(A.InitialValue) ? "" : " (now: " + A.InitialValue + ")")
					+ " - answer with the text, or a button",
				m_FreierText = true,
			};
			if (A.Accept != null) D.m_Knoepfe.Add(A.Accept);
			if (A.Cancel != null) D.m_Knoepfe.Add(A.Cancel);
			D.m_Antworten = a => Tcs.TrySetResult(a == null || a == A.Cancel ? null : a == A.Accept ? A.InitialValue ?? "" : a);
			Oeffnen(D);
			return Tcs.Task;
		}

		/// <summary>
		/// The app's services with MAUI's keyed dialog services added; the app's own builder stays untouched.
		/// </summary>
		public class CDienste : IServiceProvider, IKeyedServiceProvider
		{
			readonly IServiceProvider m_Innen;
			public CDienste(IServiceProvider Innen) { m_Innen = Innen; }

			public object GetService(Type serviceType)
			{
				if (serviceType == typeof(IServiceProvider) || serviceType == typeof(IKeyedServiceProvider))
					return this;
				return m_Innen.GetService(serviceType);
			}

			public object GetKeyedService(Type serviceType, object serviceKey)
			{
				switch (serviceKey as string)
				{
					case "Microsoft.Maui.Controls.DisplayAlert": return new Func<Page, AlertArguments, Task<bool>>(Alert);
					case "Microsoft.Maui.Controls.DisplayActionSheet": return new Func<Page, ActionSheetArguments, Task<string>>(ActionSheet);
					case "Microsoft.Maui.Controls.DisplayPrompt": return new Func<Page, PromptArguments, Task<string>>(Prompt);
				}
				return (m_Innen as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);
			}

			public object GetRequiredKeyedService(Type serviceType, object serviceKey)
			{
				return GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException("no keyed service " + serviceType + " / " + serviceKey);
			}
		}
	}
}
