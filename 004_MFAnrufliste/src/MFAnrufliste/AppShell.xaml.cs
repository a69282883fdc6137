/*
 * Shell that hosts the app's pages; its items come from the XAML that InitializeComponent loads.
 */
using System.CodeDom.Compiler;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace MFAnrufliste
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Microsoft.Maui.Controls.Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
