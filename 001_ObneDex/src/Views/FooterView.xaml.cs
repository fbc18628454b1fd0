/*
 * Builds a footer that shows up to ten footnotes in fixed labels inside stackFooter. The list
 * constructor fills labels by position and removes the stack children for positions the list does
 * not reach, working from the last slot down. Entries beyond the tenth are not shown.
 */
using System;
using System.Collections.Generic;
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FooterView : ContentView
    {
        /// <summary>
        /// The parameterless constructor leaves the labels exactly as the XAML defines them.
        /// </summary>
        public FooterView()
        {
            InitializeComponent();
        }

        public FooterView(List<Footnote> footnotes)
        {
            InitializeComponent();
            // Slots are checked from index 9 down to 0 so that each RemoveAt leaves lower indices
            // in place; removing upward would shift the later children. Example: with three
            // footnotes, children 9 through 3 are removed, and footerNote1 to footerNote3 receive
            // the texts at indices 0 to 2.
            if (!ListHelper.IsNullOrEmpty<Footnote>(footnotes))
            {
                if (footnotes.Count > 9)
                {
                    // Trim runs only when the footnote text is non-null; a null text sets the
                    // label's Text to null.
                    footerNote10.Text = footnotes[9].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(9);
                }
                if (footnotes.Count > 8)
                {
                    footerNote9.Text = footnotes[8].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(8);

                }
                if (footnotes.Count > 7)
                {
                    footerNote8.Text = footnotes[7].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(7);
                }
                if (footnotes.Count > 6)
                {
                    footerNote7.Text = footnotes[6].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(6);
                }
                if (footnotes.Count > 5)
                {
                    footerNote6.Text = footnotes[5].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(5);
                }
                if (footnotes.Count > 4)
                {
                    footerNote5.Text = footnotes[4].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(4);
                }
                if (footnotes.Count > 3)
                {
                    footerNote4.Text = footnotes[3].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(3);
                }
                if (footnotes.Count > 2)
                {
                    footerNote3.Text = footnotes[2].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(2);
                }
                if (footnotes.Count > 1)
                {
                    footerNote2.Text = footnotes[1].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(1);
                }
                if (footnotes.Count > 0)
                {
                    footerNote1.Text = footnotes[0].footnote?.Trim();
                }
                else
                {
                    stackFooter.Children.RemoveAt(0);
                }
            }
            else
            {
                // When ListHelper reports the list as null or empty, no children are removed. Only
                // the first two labels are cleared, and the others keep their XAML text.
                footerNote1.Text = string.Empty;
                footerNote2.Text = string.Empty;
            }
        }
    }
}
