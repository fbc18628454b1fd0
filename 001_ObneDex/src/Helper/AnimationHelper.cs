/*
 * Extension methods that show or hide a StackLayout or FlexLayout by animating HeightRequest
 * between zero and a given height while fading Opacity between 0 and 1, each over 1000 ms with
 * linear easing. Hide shrinks and fades the panel, then sets IsVisible false once the height
 * animation finishes; Show sets IsVisible true at once while the panel grows and fades in. All
 * four methods write the same two static fields, and each animation's finished action sets its
 * field back to null.
 */
using System;
using Xamarin.Forms;

namespace ObneDex.Helper
{
    public static class AnimationHelper
    {
        static Animation _animation, _animOpacity;

        /// <summary>
        /// height is the size to shrink from; with 200 the height drops by about 2 units on each 10
        /// ms step until it reaches 0.
        /// </summary>
        public static void Hide(this StackLayout stackLayout, double height)
        {
            _animation = new Animation(d =>
                stackLayout.HeightRequest = d,
                height, 0, Easing.Linear, () => _animation = null);



            _animOpacity = new Animation(d =>
               stackLayout.Opacity = d,
               1, 0, Easing.Linear, () => _animOpacity = null);


            // The same names in Show and Hide let each cancel the other's running animations on
            // the panel, so a Show cancels this Hide and then makes the panel visible. A 10 ms rate
            // over 1000 ms gives about 100 steps. IsVisible goes false when the height animation
            // ends.
            _animation.Commit(stackLayout, "HeightRequest", 10, 1000, Easing.Linear, (v, c) => stackLayout.IsVisible = false);
            _animOpacity.Commit(stackLayout, "Opacity", 10, 1000, Easing.Linear, (v, c) => { });
        }

        public static void Show(this StackLayout stackLayout, double height, ScrollView scrollView = null)
        {
            // -1 marks that no scroll view was given; the value is read only when scrollView is
            // not null.
            var scrollY = -1.0;
            if (scrollView != null)
            {
                // Captured before the animation starts, so the later scroll is measured from where
                // the view stood when Show began.
                scrollY = scrollView.ScrollY;
                var scrollHeight = scrollView.ContentSize.Height;
                var realHeight = scrollView.Height;
            }
            _animation = new Animation(d =>
                stackLayout.HeightRequest = d,
               0, height, Easing.Linear, () => _animation = null);

            _animOpacity = new Animation(d =>
               stackLayout.Opacity = d,
               0, 1, Easing.Linear, () => _animOpacity = null);

            // A 16 ms rate gives about 62 steps over 1000 ms; the finished action runs once the
            // panel has reached its full height.
            _animation.Commit(stackLayout, "HeightRequest", 16, 1000, Easing.Linear,
                (arg1, arg2) =>
                {
                    if (scrollView != null)
                    {
                        // Scrolls to 100 units below the saved offset, for example from 250 to
                        // 350, and does not wait for the scroll to end.
                        scrollView.ScrollToAsync(0,scrollY+100,true);                        
                    }
                });

            _animOpacity.Commit(stackLayout, "Opacity", 16, 1000, Easing.Linear, (arg1, arg2) => { });
            // Set at once rather than in a finished action, so the panel can be seen while it
            // grows and fades in.
            stackLayout.IsVisible = true;
        }

        public static void Hide(this FlexLayout stackLayout, double height)
        {
            _animation = new Animation(d =>
                stackLayout.HeightRequest = d,
                height, 0, Easing.Linear, () => _animation = null);



            _animOpacity = new Animation(d =>
               stackLayout.Opacity = d,
               1, 0, Easing.Linear, () => _animOpacity = null);


            _animation.Commit(stackLayout, "HeightRequest", 10, 1000, Easing.Linear, (v, c) => stackLayout.IsVisible = false);
            _animOpacity.Commit(stackLayout, "Opacity", 10, 1000, Easing.Linear, (v, c) => { });
        }

        public static void Show(this FlexLayout stackLayout, double height, ScrollView scrollView = null)
        {
            if(scrollView != null)
            {
                var scrollY = scrollView.ScrollY;
            }
            _animation = new Animation(d =>
                stackLayout.HeightRequest = d,
               0, height, Easing.Linear, () => _animation = null);

            _animOpacity = new Animation(d =>
               stackLayout.Opacity = d,
               0, 1, Easing.Linear, () => _animOpacity = null);

            // Unlike the StackLayout Show, both finished actions here do nothing and no scrolling
            // takes place.
            _animation.Commit(stackLayout, "HeightRequest", 16, 1000, Easing.Linear, (arg1, arg2) => { });
            _animOpacity.Commit(stackLayout, "Opacity", 16, 1000, Easing.Linear, (arg1, arg2) => { });
            stackLayout.IsVisible = true;
        }
    }
}
