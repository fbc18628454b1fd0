/*
 * Android renderer for TransitionNavigationPage that picks fragment animations for page navigation
 * from the page's TransitionType. The ExportRenderer attribute binds it to that control.
 * OnElementPropertyChanged copies the bindable property into a private field through
 * UpdateTransitionType. SetupPageTransition reads that field each time the base renderer builds a
 * push or pop transaction, passing four animation resource ids as enter, exit, pop-enter and
 * pop-exit.
 */
using Android.Content;
using ObneDex.Controls;
using ObneDex.Droid.CustomRenderers;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(TransitionNavigationPage), typeof(TransitionNavigationPageRenderer))]
namespace ObneDex.Droid.CustomRenderers
{
    [System.Obsolete]
    public class TransitionNavigationPageRenderer : NavigationPageRenderer
    {
        /// <summary>
        /// Cached copy of the page's TransitionType; it is set only when that property changes, so
        /// until then it holds the enum's default value.
        /// </summary>
        private TransitionType _transitionType;

        /// <summary>
        /// Runs the base handling first, then refreshes the cached type only when TransitionType is
        /// the property that changed.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == TransitionNavigationPage.TransitionTypeProperty.PropertyName)
            {
                UpdateTransitionType();
            }
        }

        /// <summary>
        /// None and any unlisted value add no custom animations, so the transaction keeps whatever
        /// the base renderer set up.
        /// </summary>
        protected override void SetupPageTransition(AndroidX.Fragment.App.FragmentTransaction transaction, bool isPush)
        {
            switch (_transitionType)
            {
                case TransitionType.None:
                    break;
                // Default, Cover and Push pass the same four ids whether isPush is true or false,
                // so forward and back navigation look alike for them.
                case TransitionType.Default:
                    if (isPush)
                    {
                        transaction.SetCustomAnimations(2130772008, 2130772009, 2130772009, 2130772008);
                    }
                    else
                    {
                        transaction.SetCustomAnimations(2130772008, 2130772009, 2130772009, 2130772008);
                    }

                    break;
                case TransitionType.Cover:
                    if (isPush)
                    {
                        transaction.SetCustomAnimations(2130772010, 2130772011, 2130772011, 2130772010);
                    }
                    else
                    {
                        transaction.SetCustomAnimations(2130772010, 2130772011, 2130772011, 2130772010);
                    }

                    break;
                case TransitionType.Push:
                    if (isPush)
                    {
                        transaction.SetCustomAnimations(2130772012, 2130772013, 2130772013, 2130772012);
                    }
                    else
                    {
                        transaction.SetCustomAnimations(2130772012, 2130772013, 2130772013, 2130772012);
                    }

                    break;
                case TransitionType.Reveal:
                    if (isPush)
                    {
                        // On a push, Reveal uses 2130771997/2130772004 for enter/exit and
                        // 2130771998/2130772003 for the pop pair; the pop branch swaps the two
                        // pairs.
                        transaction.SetCustomAnimations(2130771997, 2130772004, 2130771998, 2130772003);
                    }
                    else
                    {
                        transaction.SetCustomAnimations(2130771998, 2130772003, 2130771997, 2130772004);
                    }

                    break;
                // CoverDown uses exactly the Reveal arguments with the push and pop branches
                // exchanged.
                case TransitionType.CoverDown:
                    if (isPush)
                    {
                        transaction.SetCustomAnimations(2130771998, 2130772003, 2130771997, 2130772004);
                    }
                    else
                    {
                        transaction.SetCustomAnimations(2130771997, 2130772004, 2130771998, 2130772003);
                    }

                    break;
                // CoverUp and RevealDown mirror each other the same way, using the ids 2130771996,
                // 2130771999, 2130772002 and 2130772005.
                case TransitionType.CoverUp:
                    if (isPush)
                    {
                        transaction.SetCustomAnimations(2130771999, 2130772002, 2130771996, 2130772005);
                    }
                    else
                    {
                        transaction.SetCustomAnimations(2130771996, 2130772005, 2130771999, 2130772002);
                    }

                    break;
                case TransitionType.RevealDown:
                    if (isPush)
                    {
                        transaction.SetCustomAnimations(2130771996, 2130772005, 2130771999, 2130772002);
                    }
                    else
                    {
                        transaction.SetCustomAnimations(2130771999, 2130772002, 2130771996, 2130772005);
                    }
                    break;
                default:
                    break;
            }
        }

        private void UpdateTransitionType()
        {
            // The cast relies on Element being a TransitionNavigationPage, which the
            // ExportRenderer registration provides; any other element would throw
            // InvalidCastException.
            TransitionNavigationPage page = (TransitionNavigationPage)Element;
            _transitionType = page.TransitionType;
        }
    }
}
