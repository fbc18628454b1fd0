/*
 * Covers the pages a logged-in user moves through: the admin's pilot list and its search, the
 * month page with its notices and expanding rows, and the detail and tabbed pages opened from
 * those rows. Each test reads the app's rendered text through Phone.Screen or the text Do returns,
 * and looks for labelled lines such as 'Label[name]: text'. All but one use Service.Shared; the
 * test that stops the service starts its own. Pilots turns the list rows of a screen into names,
 * so search results compare as ordered arrays.
 */
using Xunit;

namespace ObneDex.Tests
{
    /// <summary>Jobs 5-8: the pilot list and its search, the month page, detail and tabbed pages.</summary>
    public class PayPagesTests
    {
        /// <summary>
        /// A pilot account whose notice gives no access, used by the notice test below.
        /// </summary>
        const string Baker = "amelia.baker@pilot-earnings.example";

        [Fact]
        public void ThePilotListIsSearchedByEachForm()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Admin, Phone.AdminPassword);

            // Forms tried in turn: a full 'last, first' name, a last name with its comma, ',
            // first', a letter fragment and a digit fragment; each expected array lists the
            // matching rows in screen order.
            Assert.Equal(new[] { "Adams, Amy" }, Pilots(phone.Do("type SearchContent Adams, Amy")));
            Assert.Equal(new[] { "Adams, Amy", "Adamson, Brian" }, Pilots(phone.Do("type SearchContent Adams,")));
            Assert.Equal(new[] { "Adamson, Brian", "Carter, Brian" }, Pilots(phone.Do("type SearchContent , Brian")));
            Assert.Equal(new[] { "Adams, Amy", "Baker, Amelia" }, Pilots(phone.Do("type SearchContent am")));
            Assert.Equal(new[] { "Adams, Amy", "Carter, Brian" }, Pilots(phone.Do("type SearchContent 00")));
            // An empty search brings back all four rows.
            Assert.Equal(4, Pilots(phone.Do("type SearchContent")).Length);
        }

        /// <summary>
        /// Keeps only lines starting with 'Row ', takes the text after the first ': ' and cuts it
        /// at ' | ', so 'Row 0: Last, First | 1001' gives 'Last, First'.
        /// </summary>
        static string[] Pilots(string screen)
        {
            var pilots = new System.Collections.Generic.List<string>();
            foreach (var line in screen.Split('\n'))
                if (line.StartsWith("Row "))
                    pilots.Add(line.Substring(line.IndexOf(": ") + 2).Split(" | ")[0]);
            return pilots.ToArray();
        }

        [Fact]
        public void TappingAPilotOpensTheirMonthPageWhoseMenuGoesBack()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Admin, Phone.AdminPassword);

            // Tapping a row by its name opens that pilot's month page for the admin.
            phone.Do("tap Carter, Brian");
            Assert.Equal("SelectMonth", phone.Page);
            Assert.Contains("Label[title]: SEQ 830 DEN-ATL", phone.Screen);

            phone.Do("tap hamburger");
            // For a pilot opened from the list, the menu has a Back item that returns to the list.
            phone.Do("tap Back");
            Assert.Equal("SelectPilot", phone.Page);
        }

        [Fact]
        public void AMarketingNoticeWithAccessIsSwipedAwayThenTheMonthLoads()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Brian);
            // While the notice shows, the month content is held back, so no month name appears
            // yet.
            Assert.Contains("Label[lblSubHeader]: Your company password / needs an update", phone.Screen);
            Assert.DoesNotContain("monthName", phone.Screen);

            // For a user with access, swiping the notice panel dismisses it and the month then
            // loads.
            phone.Do("swipe stackSubscription");

            Assert.DoesNotContain("lblSubHeader", phone.Screen);
            Assert.Contains("Label[title]: SEQ 610 DEN-IAH", phone.Screen);
        }

        [Fact]
        public void ANoticeWithoutAccessStaysAndItsButtonOpensTheWebAddress()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Baker);

            // Without access the swipe leaves the notice in place and the month does not load.
            phone.Do("swipe stackSubscription");
            Assert.Contains("Label[lblSubHeader]: Your trial has ended", phone.Screen);
            Assert.DoesNotContain("monthName", phone.Screen);

            // The app prints an OPEN line with the address that the notice's button opens.
            Assert.Contains("OPEN https://www.pilot-earnings.example/subscribe", phone.Do("tap Subscribe"));
        }

        [Fact]
        public void ANoticeWithoutALinkTitleShowsWithoutItsButton()
        {
            // An office account logs in with the admin password and opens a pilot whose notice has
            // no link title.
            using var phone = Phone.LoggedIn(Service.Shared, "owen.office@pilot-earnings.example", Phone.AdminPassword);

            phone.Do("tap Adams, Amy");
            Assert.Contains("Label[lblSubHeader]: The 2027 contract rates are in", phone.Screen);
            // With no link title there is no btnSubscribe, yet the swipe below still dismisses the
            // notice and loads the month.
            Assert.DoesNotContain("btnSubscribe", phone.Screen);

            Assert.Contains("Label[title]: SEQ 501 DEN-ORD", phone.Do("swipe stackSubscription"));
        }

        [Fact]
        public void WhenTheServiceStopsThePagesShowTheErrorAndStopLoading()
        {
            using var service = new Service();
            string dataDir;
            using (var phone = Phone.LoggedIn(service, Phone.Admin, Phone.AdminPassword))
            {
                // Stopping the service after login makes the next page load fail with a refused
                // connection, shown as an ALERT line.
                service.Dispose();
                phone.Do("tap Adams, Amy");
                Assert.Contains("ALERT Error: Connection refused", phone.Screen);
                Assert.DoesNotContain("(loading)", phone.Screen);
                dataDir = phone.DataDir;
            }

            // Restarting on the same folder reopens the pilot list from storage, and its reload
            // fails the same way without leaving the spinner.
            using var again = new Phone(service, dataDir);
            Assert.Equal("SelectPilot", again.Page);
            Assert.Contains("ALERT Error: Connection refused", again.Screen);
            Assert.DoesNotContain("(loading)", again.Screen);
        }

        [Fact]
        public void ANoticesButtonOpensThePasswordPageItsLinkNames()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Brian);

            // 'Update password' is the notice's button text, and its link chooses the company
            // password page.
            phone.Do("tap Update password");

            Assert.Equal("ChangeCompanyPassword", phone.Page);
        }

        [Fact]
        public void TheMonthPageShowsDetailsSummaryAndRowsThatExpand()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);
            // Before expanding, only the first detail lines show, and the per diem line is hidden.
            Assert.Contains("Label[contentText3]: Guarantee", phone.Screen);
            Assert.DoesNotContain("Per diem", phone.Screen);
            // Carriage returns are stripped so that a check spanning two adjacent lines works with
            // either line ending AppendLine writes.
            Assert.Contains("Label[earnedAmt]: $12,450.00\nLabel[earnedTime]: 82:30", phone.Screen.Replace("\r", ""));
            Assert.Contains("Label[projectedAmt]: $15,900.00", phone.Screen);

            // More Details expands the detail list and turns the button into Show Less, which
            // collapses it again.
            Assert.Contains("Label[contentText]: Per diem", phone.Do("tap More Details"));
            Assert.Contains("Button[btnShowMore]: Show Less", phone.Screen);
            Assert.DoesNotContain("Per diem", phone.Do("tap Show Less"));

            Assert.DoesNotContain("Dec 10 DEN-LAX", phone.Screen);
            // A section header toggles its rows: the first tap shows the duty periods with their
            // report times, and the second hides them.
            Assert.Contains("Label[baseSectionTitle]: Dec 10 DEN-LAX", phone.Do("tap Duty periods"));
            Assert.Contains("Label[baseSectionTitle]: Dec 11 LAX-DEN\nLabel[subTitle]: Report 14:00", phone.Screen.Replace("\r", ""));
            Assert.DoesNotContain("Dec 10 DEN-LAX", phone.Do("tap Duty periods"));
        }

        [Fact]
        public void ARowShowsOnlyItsFirstTitleInTheTitleLabel()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);

            // The title label shows only the row's first title; the next two go to subTitle and
            // thirdTitle.
            Assert.Contains("Label[title]: Training\nLabel[subTitle]: Recurrent\nLabel[thirdTitle]: Dec 20", phone.Screen.Replace("\r", ""));
        }

        [Fact]
        public void ARowsLinkToAMonthOpensThatMonthWithItsNoDataMessage()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);

            // A row can link to another month; tapping it opens that month, which has no pay data
            // here and shows its message.
            phone.Do("tap November 2026");

            Assert.Equal("SelectMonth", phone.Page);
            Assert.Contains("Label[lblNoDataMsg]: No pay data for November 2026 yet.", phone.Screen);
        }

        [Fact]
        public void ADetailPageShowsItsSectionsInOrderAndGoesBack()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);

            var screen = phone.Do("tap SEQ 501 DEN-ORD");

            Assert.Equal("SeqLegDetails", phone.Page);
            // Fragments that the detail page must show in this order, from the header through the
            // progress bar and sections to the footer.
            var order = new[] { "h2CenterText]: SEQ 501", "h3LeftText]: DEN-ORD", "pbValue]: 15:24 of 20:00", "contentText1]: Block time",
                "title]: Report 06:00", "monthName]: Sequence pay", "contentText]: Starting base rate", "title]: Leg 1 DEN-ORD",
                "title]: Day 1 premium", "contentText]: Arrival rate", "contentText]: End of sequence rate", "footerNote2]: ** Rates follow the 2026 contract." };
            // Each fragment is searched for from the previous match and must be found strictly
            // later, so a missing or out-of-order fragment fails with its own text.
            var at = 0;
            foreach (var part in order)
            {
                var next = screen.IndexOf(part, at);
                Assert.True(next > at, part + " is not in its place");
                at = next;
            }
            // The rate value only has to appear somewhere on the page.
            Assert.Contains("Label[contentDetail]: $150.00/hr", screen);

            phone.Do("tap backImage");
            Assert.Equal("SelectMonth", phone.Page);
        }

        [Fact]
        public void ASubRowsSummaryItemLinkOpensTheSummaryForm()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);
            phone.Do("tap SEQ 501 DEN-ORD");
            // A sub-row on the detail page opens the next level, where Block DEN-ORD is a summary
            // item link.
            phone.Do("tap Leg 1 DEN-ORD");

            phone.Do("tap Block DEN-ORD");

            // A summary item link opens the tabbed page in its summary form, which has no tab
            // buttons.
            Assert.Equal("SeqLegDetailsWithTab", phone.Page);
            Assert.Contains("Label[h2CenterText]: Duty Dec 10", phone.Screen);
            Assert.Contains("Label[contentText]: Hourly rate", phone.Screen);
            Assert.Contains("Label[title]: Block time DEN-LAX", phone.Screen);
            Assert.DoesNotContain("btnSummary", phone.Screen);
        }

        [Fact]
        public void ATabbedPageLoadsTheSelectedTabAndReloadsOnAnotherTab()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Amy);

            // This row opens a tabbed page with three tabs, and the selected tab loads first.
            phone.Do("tap SEQ 503 DEN-SFO");
            Assert.Equal("SeqLegDetailsWithTab", phone.Page);
            Assert.Contains("Button[btnSummary]: Summary", phone.Screen);
            Assert.Contains("Button[btnPilotPayCheck]: Paycheck", phone.Screen);
            Assert.Contains("Label[title]: Trip DEN-SFO-DEN", phone.Screen);

            // Each tab tap reloads the list, so the previous tab's rows are gone.
            phone.Do("tap Schedule");
            Assert.Contains("Label[title]: Dec 15 DEN-SFO", phone.Screen);
            Assert.DoesNotContain("Trip DEN-SFO-DEN", phone.Screen);

            phone.Do("tap Paycheck");
            Assert.Contains("Label[title]: Gross pay", phone.Screen);
            Assert.DoesNotContain("Dec 15 DEN-SFO", phone.Screen);
        }

        [Fact]
        public void AFailedTabLoadLeavesTheTabsWorking()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Carter);
            phone.Do("tap SEQ 830 DEN-ATL");

            // For this sequence the summary tab fails with a 404; the error shows as an ALERT and
            // the spinner stops.
            Assert.Contains("ALERT Error: 404 Not Found", phone.Do("tap Summary"));
            Assert.DoesNotContain("(loading)", phone.Screen);

            // The other tabs still load after the failed one.
            Assert.Contains("Label[title]: Dec 15 DEN-SFO", phone.Do("tap Schedule"));
        }

        [Fact]
        public void ATabSetOfTwoHasNoPaycheckTab()
        {
            using var phone = Phone.LoggedIn(Service.Shared, Phone.Carter);

            phone.Do("tap SEQ 830 DEN-ATL");

            // A set of two tabs has no Paycheck button, and its schedule tab loads.
            Assert.Contains("Button[btnSchedule]: Schedule", phone.Screen);
            Assert.DoesNotContain("btnPilotPayCheck", phone.Screen);
            Assert.Contains("Label[title]: Dec 15 DEN-SFO", phone.Screen);
        }
    }
}
