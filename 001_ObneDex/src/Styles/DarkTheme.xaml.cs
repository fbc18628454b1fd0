/*
 * Resource dictionary whose entries are declared in its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            // Loads the XAML-declared resources into this dictionary; nothing else fills it.
            InitializeComponent();
        }
    }
}
