// Stand-in for the phone's home screen, screen and touch. Starts the app's MainLauncher activity,
// prints the current page as text and reads touches from stdin:
//   screen | type NAME TEXT | tap TEXT-OR-NAME | swipe NAME | back | link URL | quit
// Options: --data DIR (the phone's storage), --dark (OS dark theme), --link URL (started from a link).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

static class Launcher
{
    static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(30);

    static int Main(string[] args)
    {
        string link = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") Phone.DataDir = args[++i];
            else if (args[i] == "--dark") Phone.Dark = true;
            else if (args[i] == "--link") link = args[++i];
        }
        System.IO.Directory.CreateDirectory(Phone.DataDir);

        var app = Assembly.Load(new AssemblyName("ObneDexDroid"));
        var activities = app.GetTypes().Where(t => t.GetCustomAttribute<ActivityAttribute>() != null).ToList();
        try
        {
            if (link == null)
                Phone.Start(activities.Single(t => t.GetCustomAttribute<ActivityAttribute>().MainLauncher), new Intent());
            else
                OpenLink(activities, link);
            MainThread.Instance.RunUntilIdle(IdleTimeout);
            PrintScreen();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                Console.WriteLine("> " + line);
                if (line == "quit")
                    break;
                Run(activities, line);
                MainThread.Instance.RunUntilIdle(IdleTimeout);
                PrintScreen();
            }
        }
        catch (Exception ex)
        {
            var crash = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
            Console.WriteLine($"APP CRASHED: {crash.GetType().Name}: {crash.Message}");
            Console.Error.WriteLine(crash);
            return 1;
        }
        return 0;
    }

    static void Run(List<Type> activities, string line)
    {
        var parts = line.Split(' ', 2);
        var argument = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "screen":
                break;
            case "back":
                Phone.Current?.OnBackPressed();
                break;
            case "link":
                OpenLink(activities, argument);
                break;
            case "type":
                var typed = argument.Split(' ', 2);
                var input = Find(typed[0], e => e is InputView || e is SearchBar);
                if (input is Entry entry) entry.Text = typed.Length > 1 ? typed[1] : "";
                else if (input is SearchBar searchBar) searchBar.Text = typed.Length > 1 ? typed[1] : "";
                break;
            case "tap":
                Tap(argument);
                break;
            case "swipe":
                var swiped = Find(argument, e => true);
                var swipeOwner = Ancestors(swiped).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any());
                var swipe = swipeOwner?.GestureRecognizers.OfType<SwipeGestureRecognizer>().First();
                swipe?.SendSwiped(swipeOwner, swipe.Direction);
                if (swipe == null) Console.WriteLine("(nothing to swipe)");
                break;
            default:
                Console.WriteLine("(unknown command)");
                break;
        }
    }

    /// <summary>A link goes to the activity whose intent filter takes its host, as Android routes it.</summary>
    static void OpenLink(List<Type> activities, string link)
    {
        var uri = new Uri(link);
        var intent = new Intent { Action = Intent.ActionView, DataString = link };
        // Takes a host equal to the filter's or any subdomain of it, and ignores AutoVerify.
        // Android matches DataHost exactly unless it begins with "*.", and uses AutoVerify to
        // decide whether the link opens without asking the user.
        var target = activities.FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>()
            .Any(f => f.DataScheme == uri.Scheme && (uri.Host == f.DataHost || uri.Host.EndsWith("." + f.DataHost))));
        if (target == null)
        {
            Console.WriteLine("OPEN " + link);
            return;
        }
        var running = Phone.Activities.FirstOrDefault(a => a.GetType() == target);
        // A running activity always receives the new intent here, whatever its LaunchMode. On
        // Android, only singleTop, singleTask or singleInstance activities reuse the instance; a
        // standard-mode activity gets a new one.
        if (running != null)
            running.GetType().GetMethod("PerformNewIntent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(running, new object[] { intent });
        else
            Phone.Start(target, intent);
    }

    static void Tap(string what)
    {
        var rows = Rows().ToList();
        var target = Find(what, e => true, quiet: true);
        var row = rows.LastOrDefault(r => r.Texts.Contains(what)) ?? rows.LastOrDefault(r => r.Texts.Any(t => t.Contains(what)));
        if (target == null && row != null)
        {
            row.List.NotifyRowTapped(row.Index, row.Cell);
            return;
        }
        switch (target)
        {
            case null:
                Console.WriteLine("(nothing to tap: " + what + ")");
                break;
            case Button button:
                if (button.IsEnabled) button.SendClicked();
                break;
            case ImageButton imageButton:
                if (imageButton.IsEnabled) imageButton.SendClicked();
                break;
            default:
                var owner = Ancestors(target).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                owner?.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(owner);
                break;
        }
    }

    static IEnumerable<Element> Ancestors(Element element)
    {
        for (var e = element; e != null; e = e.Parent)
            yield return e;
    }

    // ---- the screen ----

    class Row
    {
        public ListView List;
        public int Index;
        public Cell Cell;
        public List<string> Texts;
    }

    static Page CurrentPage()
    {
        Page page = Application.Current?.MainPage;
        while (true)
        {
            if (page?.Navigation.ModalStack.Count > 0) page = page.Navigation.ModalStack.Last();
            else if (page is NavigationPage navigationPage && navigationPage.CurrentPage != null) page = navigationPage.CurrentPage;
            else return page;
        }
    }

    /// <summary>The visible elements in drawing order, each with its x:Name where it has one.</summary>
    static IEnumerable<(Element Element, string Name)> Visible()
    {
        var page = CurrentPage();
        if (page == null)
            yield break;
        var names = new Dictionary<Element, string>(ReferenceEqualityComparer.Instance);
        foreach (var element in Walk(page, names))
            yield return (element, names.TryGetValue(element, out var name) ? name : null);
    }

    static IEnumerable<Element> Walk(Element element, Dictionary<Element, string> names)
    {
        if (element is VisualElement visual && !visual.IsVisible)
            yield break;
        // x:Name fields of the app's own XAML classes.
        if (element.GetType().Assembly.GetName().Name == "ObneDex")
            foreach (var field in element.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(element) is Element named)
                    names.TryAdd(named, field.Name);
        yield return element;
        if (element is ListView)
            yield break;
        foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            foreach (var descendant in Walk(child, names))
                yield return descendant;
    }

    static IEnumerable<Row> Rows()
    {
        foreach (var list in Visible().Select(v => v.Element).OfType<ListView>())
        {
            int index = 0;
            foreach (var item in list.ItemsSource ?? new object[0])
            {
                var cell = list.TemplatedItems[index];
                var texts = cell is ViewCell viewCell
                    ? Walk(viewCell.View, new Dictionary<Element, string>()).OfType<Label>().Select(Text).Where(t => !string.IsNullOrEmpty(t)).ToList()
                    : new List<string> { (cell as TextCell)?.Text ?? item?.ToString() };
                yield return new Row { List = list, Index = index++, Cell = cell, Texts = texts };
            }
        }
    }

    /// <summary>The file an Image or the app's IconView draws.</summary>
    static string Source(View view)
    {
        var source = view is Image image ? (image.Source as FileImageSource)?.File : view.GetType().GetProperty("Source")?.GetValue(view) as string;
        return string.IsNullOrEmpty(source) ? null : source;
    }

    /// <summary>An icon that takes taps itself, or is all there is of a tappable layout.</summary>
    static bool IsTouchable(View icon)
    {
        return icon.GestureRecognizers.Count > 0
            || icon.Parent is Layout<View> parent && parent.GestureRecognizers.Count > 0 && !parent.Children.OfType<Label>().Any();
    }

    static string Kind(Element element) => element is Label ? "Label" : element is Entry ? "Entry" : element.GetType().Name;

    /// <summary>A label's text on one line of the screen.</summary>
    static string Text(Label label) => (label.Text ?? label.FormattedText?.ToString())?.Replace("\r\n", " / ").Replace("\n", " / ");

    static Element Find(string what, Func<Element, bool> kind, bool quiet = false)
    {
        var candidates = Visible().Where(v => kind(v.Element)).ToList();
        var found = candidates.LastOrDefault(v => v.Name == what || Describe(v.Element)?.Trim() == what || (v.Element as Entry)?.Placeholder == what || (v.Element as SearchBar)?.Placeholder == what || v.Element is View view && Source(view) == what && IsTouchable(view))
            .Element ?? candidates.LastOrDefault(v => Describe(v.Element)?.Contains(what) == true).Element;
        if (found == null && !quiet)
            Console.WriteLine("(not found: " + what + ")");
        return found;
    }

    static string Describe(Element element)
    {
        switch (element)
        {
            case Label label: return Text(label);
            case Button button: return button.Text;
            case Entry entry: return entry.Text;
            case SearchBar searchBar: return searchBar.Text;
            default: return null;
        }
    }

    static void PrintScreen()
    {
        var page = CurrentPage();
        if (page == null)
        {
            Console.WriteLine("== (no page) ==\n");
            return;
        }
        var background = Visible().Select(v => v.Element).OfType<VisualElement>().Select(v => v.BackgroundColor).FirstOrDefault(c => c != Color.Default);
        Console.WriteLine($"== {page.GetType().Name} =={(background == default ? "" : " background " + background.ToHex())}");
        foreach (var (element, name) in Visible())
        {
            var tag = Kind(element) + (name == null ? "" : "[" + name + "]");
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(Text(label)):
                    Console.WriteLine($"{tag}: {Text(label).Trim()}");
                    break;
                case Entry entry:
                    Console.WriteLine($"{tag} ({entry.Placeholder}): {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}");
                    break;
                case SearchBar searchBar:
                    Console.WriteLine($"{tag} ({searchBar.Placeholder}): {searchBar.Text}");
                    break;
                case Button button:
                    Console.WriteLine($"{tag}: {button.Text?.Trim()}{(button.IsEnabled ? "" : " (disabled)")}");
                    break;
                case ImageButton imageButton:
                    Console.WriteLine($"{tag}: {(imageButton.Source as FileImageSource)?.File}");
                    break;
                case View icon when Source(icon) != null && IsTouchable(icon):
                    Console.WriteLine($"{tag}: {Source(icon)}");
                    break;
                case ActivityIndicator indicator when indicator.IsRunning:
                    Console.WriteLine($"{tag}: (loading)");
                    break;
            }
        }
        foreach (var row in Rows())
            Console.WriteLine($"Row {row.Index}: {string.Join(" | ", row.Texts)}");
        Console.WriteLine();
        Console.Out.Flush();
    }
}
