/*
 * Fills a month summary card from a DepSummary: the title goes in the header, and the first entry
 * of columns supplies two panels, col1 and col2, each with a header, an amount line, a time line
 * and an optional underline colour. A panel whose header is missing is removed from both header
 * rows, and stackText is widened. Header label text decides the width of each underline bar. Any
 * exception is rethrown to the caller.
 */
using ObneDex.Helper;
using ObneDex.ServiceDeserializer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObneDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonthlyDutySection : ContentView
    {
        /// <summary>
        /// Builds only the XAML layout and binds no data, so the labels keep their XAML defaults.
        /// </summary>
        public MonthlyDutySection()
        {
            InitializeComponent();
        }
        public string month = "Test";
        public MonthlyDutySection(DepSummary depSummary)
        {
            month = "Test";              
            try
            {
                // Parses underline colour strings such as "#FF0000" or "Red" into Color values for
                // the underline bars.
                ColorTypeConverter converter = new ColorTypeConverter();
                InitializeComponent();
                // With a null summary, the card keeps its XAML layout and defaults.
                if(depSummary != null)
                {
                    StyleHelper.SetTextAndStyle(monthName, depSummary.title?.FirstOrDefault());
                    counterNotification.IsVisible = depSummary.displaySuperscript;

                    /** For Earned Volume Text **/
                    if (depSummary.columns?.FirstOrDefault()?.col1?.FirstOrDefault()?.header == null)
                    {
                        // Each removed panel is looked up by name and taken out of both the value
                        // row and the label row, so the two rows stay aligned.
                        StackLayout stackLayout = stackMonthHeader.FindByName<StackLayout>("stackEarned");
                        stackMonthHeader.Children.Remove((stackLayout));
                        // If col2 is also missing, the later assignment of 300 replaces this 215.
                        stackText.WidthRequest = 215;
                        StackLayout stackMainLayout = stackMainMonthHeader.FindByName<StackLayout>("stackEarnedLabel");
                        stackMainMonthHeader.Children.Remove((stackMainLayout));
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(depSummary.columns.FirstOrDefault()?.col1?.FirstOrDefault()?.header?.FirstOrDefault()?.style?.FirstOrDefault()?.underlinecolor))
                        {
                            boxEarned.Color = (Color)converter.ConvertFromInvariantString(depSummary.columns?.FirstOrDefault()?.col1?.FirstOrDefault()?.header?.FirstOrDefault()?.style?.FirstOrDefault()?.underlinecolor);
                            // Clearing the colour writes back into the caller's DepSummary. A
                            // second card built from the same object skips this branch and keeps
                            // the XAML underline colour.
                            depSummary.columns.FirstOrDefault().col1.FirstOrDefault().header.FirstOrDefault().style.FirstOrDefault().underlinecolor = string.Empty;
                        }
                        // Header, line1 and line2 each receive the first element of their list
                        // through StyleHelper.
                        StyleHelper.SetTextAndStyle(lblEarned, depSummary.columns?.FirstOrDefault()?.col1?.FirstOrDefault()?.header);
                        StyleHelper.SetTextAndStyle(earnedAmt, depSummary.columns?.FirstOrDefault()?.col1?.FirstOrDefault()?.line1);
                        StyleHelper.SetTextAndStyle(earnedTime, depSummary.columns?.FirstOrDefault()?.col1?.FirstOrDefault()?.line2);
                    }

                    /** For Earned Volume Text **/

                    /** For Projected Volume Text **/

                    if (depSummary.columns?.FirstOrDefault()?.col2?.FirstOrDefault()?.header == null)
                    {
                        StackLayout stackLayout = stackMonthHeader.FindByName<StackLayout>("stackProjected");
                        stackMonthHeader.Children.Remove((stackLayout));
                        stackText.WidthRequest = 300;
                        StackLayout stackMainLayout = stackMainMonthHeader.FindByName<StackLayout>("stackProjectedLabel");
                        stackMainMonthHeader.Children.Remove((stackMainLayout));
                        // The comparison is case-insensitive, so "Guaranteed" also narrows
                        // boxEarned to 70. If col1 was removed, lblEarned still holds its XAML
                        // text.
                        if (lblEarned.Text.ToLower() == "guaranteed")
                            boxEarned.WidthRequest = 70;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(depSummary.columns?.FirstOrDefault()?.col2?.FirstOrDefault()?.header?.FirstOrDefault()?.style?.FirstOrDefault()?.underlinecolor))
                        {
                            boxProjected.Color = (Color)converter.ConvertFromInvariantString(depSummary.columns?.FirstOrDefault()?.col2?.FirstOrDefault()?.header?.FirstOrDefault()?.style?.FirstOrDefault()?.underlinecolor);
                            // The col2 colour is cleared in the caller's object in the same way as
                            // the col1 colour.
                            depSummary.columns.FirstOrDefault().col2.FirstOrDefault().header.FirstOrDefault().style.FirstOrDefault().underlinecolor = string.Empty;
                        }
                        StyleHelper.SetTextAndStyle(lblProjected, depSummary.columns?.FirstOrDefault()?.col2?.FirstOrDefault()?.header);
                        StyleHelper.SetTextAndStyle(projectedAmt, depSummary.columns?.FirstOrDefault()?.col2?.FirstOrDefault()?.line1);
                        StyleHelper.SetTextAndStyle(projectedTime, depSummary.columns?.FirstOrDefault()?.col2?.FirstOrDefault()?.line2);

                        // The label text set just above narrows boxProjected to 65 when it reads
                        // "scheduled" in any case.
                        if (lblProjected.Text.ToLower() == "scheduled")
                            boxProjected.WidthRequest = 65;
                    }

                    /** For Projected Volume Text **/
                    if (depSummary.title == null)
                    {
                        // With no title, the header collapses to a 1-unit-high separator line. Its
                        // colour comes from the first merged dictionary that defines
                        // "RowSeparatorColor". If no dictionary defines it, indexing the null
                        // result throws.
                        var dynamicKeyValue = Application.Current.Resources.MergedDictionaries.FirstOrDefault(a => a.ContainsKey("RowSeparatorColor"));
                        stackHeader.BackgroundColor = Color.FromHex(Convert.ToString(dynamicKeyValue["RowSeparatorColor"]));
                        stackHeader.HeightRequest = 1;
                    }
                }
            }
            catch (Exception)
            {

                // The bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
