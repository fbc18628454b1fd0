using Xamarin.Forms;

namespace ObneDex.Controls
{
    /// <summary>
    /// The animation the platform renderer plays when a page is pushed or popped.
    /// </summary>
    public enum TransitionType
    {
        None,
        Default,
        Cover,
        Push,
        Reveal,
        CoverDown,
        CoverUp,
        RevealDown,
        SlideFromRight
    }

    /// <summary>
    /// A NavigationPage whose TransitionType the platform renderer reads on each push and pop.
    /// </summary>
    public class TransitionNavigationPage : NavigationPage
    {
        public static readonly BindableProperty TransitionTypeProperty =
            BindableProperty.Create(nameof(TransitionType), typeof(TransitionType), typeof(TransitionNavigationPage), TransitionType.None);

        public TransitionType TransitionType
        {
            get => (TransitionType)GetValue(TransitionTypeProperty);
            set => SetValue(TransitionTypeProperty, value);
        }

        public TransitionNavigationPage() : base()
        {
        }

        public TransitionNavigationPage(Page root) : base(root)
        {
        }
    }
}
