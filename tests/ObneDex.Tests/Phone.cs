/*
 * Runs the app and its web service as child processes and drives the app with text commands.
 * Service picks a free loopback port, starts the service there and polls it until it answers,
 * keeping its console output so tests can read the codes it prints as mails. Phone starts the
 * launcher with its own data folder and the service address in OBNEDEX_SERVICE_URL. It writes one
 * command per line to the app's input and reads back the screen the app prints, which ends at a
 * blank line. InProcess logs in once through a Phone, then starts the app inside the test process
 * on that phone's folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ObneDex.Tests
{
    static class Paths
    {
        /// <summary>
        /// The built programs' paths come from assembly metadata, and Single throws unless exactly
        /// one entry has the key, so a missing or doubled entry fails at once.
        /// </summary>
        public static string Of(string name) => typeof(Paths).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == name).Value;
    }

    /// <summary>The service stand-in, started on a free loopback port.</summary>
    public sealed class Service : IDisposable
    {
        /// <summary>
        /// Lazy starts the shared service on first use and only once, even when tests ask for it
        /// from several threads.
        /// </summary>
        static readonly Lazy<Service> shared = new Lazy<Service>(() => new Service());

        /// <summary>One for the tests that change nothing in the service's data.</summary>
        public static Service Shared => shared.Value;

        readonly Process process;
        /// <summary>
        /// Lines the service prints, filled by the output event on another thread, so every read
        /// and write locks the list.
        /// </summary>
        readonly List<string> output = new List<string>();

        public string Url { get; }

        public Service()
        {
            // Port 0 lets the system choose a free port; the listener stops right away so the
            // service can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(Paths.Of("Service")) };
            // The service gets the address without its trailing slash as --urls.
            foreach (var arg in new[] { Paths.Of("Service"), "--urls", Url.TrimEnd('/') })
                start.ArgumentList.Add(arg);
            process = Process.Start(start);
            // The handler is attached before BeginOutputReadLine so no line is missed, and a null
            // Data, which ends the stream, is skipped.
            process.OutputDataReceived += (sender, e) => { lock (output) if (e.Data != null) output.Add(e.Data); };
            process.BeginOutputReadLine();
            // Stops the service when the test process exits, which covers the shared one that no
            // test disposes.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Dispose();
            using (var client = new HttpClient())
            {
                // Polls every 200 ms for up to 60 seconds; a failed request is swallowed only
                // before the deadline, after which the exception escapes and the constructor
                // fails.
                for (var deadline = DateTime.UtcNow.AddSeconds(60); ; Thread.Sleep(200))
                {
                    try
                    {
                        // Any successful GET shows the service is listening.
                        client.GetStringAsync(Url + "GET_DeviceModeColorMappings_").Wait();
                        break;
                    }
                    catch (AggregateException) when (DateTime.UtcNow < deadline)
                    {
                    }
                }
            }
        }

        /// <summary>The last verification code the service "mailed" to the address.</summary>
        public string MailedCode(string email)
        {
            // Polls every 100 ms for up to 10 seconds and returns null if no mail line has
            // appeared by then.
            for (var deadline = DateTime.UtcNow.AddSeconds(10); ; Thread.Sleep(100))
                lock (output)
                {
                    // The last matching line wins, so after a new code is sent it returns the
                    // newest; the code is the text after the first ': '.
                    var mail = output.LastOrDefault(l => l.StartsWith($"MAIL to {email}: "));
                    if (mail != null || DateTime.UtcNow > deadline)
                        return mail?.Split(": ")[1];
                }
        }

        /// <summary>How many codes the service has "mailed" so far.</summary>
        public int Mails
        {
            // Counts mail lines for every address together.
            get { lock (output) return output.Count(l => l.StartsWith("MAIL to ")); }
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree; the HasExited check skips the kill once the
            // process has ended.
            if (!process.HasExited)
                process.Kill(true);
        }
    }

    /// <summary>The app on the device stand-in, started from its launcher as a user starts it.</summary>
    public sealed class Phone : IDisposable
    {
        public const string Admin = "admin@pilot-earnings.example";
        public const string AdminPassword = "Admin#2026";
        public const string Amy = "amy.adams@pilot-earnings.example";
        public const string PilotPassword = "Pilot#2026";
        public const string Brian = "brian.adamson@pilot-earnings.example";
        public const string Carter = "brian.carter@pilot-earnings.example";

        /// <summary>This test run's phones' storage, removed when the run ends.</summary>
        static readonly string runDir = CreateRunDir();

        readonly Process process;

        public string DataDir { get; }
        /// <summary>
        /// The last screen read, replaced by each Do.
        /// </summary>
        public string Screen { get; private set; }
        /// <summary>
        /// Set once the app's output has ended, meaning the app closed by itself.
        /// </summary>
        public bool Closed { get; private set; }

        /// <summary>The page on screen, from the screen's "== Page ==" line.</summary>
        public string Page => Screen.Split('\n').FirstOrDefault(l => l.StartsWith("== "))?.Split(' ')[1];

        public Phone(Service service, string dataDir = null, bool dark = false, string link = null)
        {
            // Without a folder each phone gets a new one under the run folder; passing an earlier
            // phone's DataDir starts the app on what it stored.
            DataDir = dataDir ?? Path.Combine(runDir, Guid.NewGuid().ToString("N"));
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 };
            start.ArgumentList.Add(Paths.Of("Launcher"));
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(DataDir);
            if (dark)
                start.ArgumentList.Add("--dark");
            if (link != null)
            {
                start.ArgumentList.Add("--link");
                start.ArgumentList.Add(link);
            }
            // The service address is handed to the app through this environment variable.
            start.Environment["OBNEDEX_SERVICE_URL"] = service.Url;
            process = Process.Start(start);
            // The first screen is read in the constructor, so Screen and Page are usable as soon
            // as it returns.
            Screen = ReadScreen();
        }

        static string CreateRunDir()
        {
            // A new GUID folder under the temp folder for each run, deleted with its contents when
            // the test process exits.
            var dir = Path.Combine(Path.GetTempPath(), "obnedex-tests", Guid.NewGuid().ToString("N"));
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (Directory.Exists(dir)) Directory.Delete(dir, true); };
            return dir;
        }

        /// <summary>Logs in from the login page.</summary>
        public static Phone LoggedIn(Service service, string email, string password = PilotPassword)
        {
            // Each call starts on a new data folder, so the login page comes first.
            var phone = new Phone(service);
            phone.Do("type txtUserName " + email);
            phone.Do("type txtPassword " + password);
            phone.Do("tap Login");
            return phone;
        }

        /// <summary>Sends one command and returns what the screen shows once the app is idle.</summary>
        public string Do(string command)
        {
            // Flush sends the line at once, so the app is not left waiting on input still buffered
            // here.
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
            return Screen = ReadScreen();
        }

        string ReadScreen()
        {
            var screen = new StringBuilder();
            var read = Task.Run(() =>
            {
                string line;
                // A screen ends at an empty line, and lines starting with '> ' are dropped; a null
                // line means the app's output has closed.
                while ((line = process.StandardOutput.ReadLine()) != null && line.Length > 0)
                    if (!line.StartsWith("> "))
                        screen.AppendLine(line);
                // Dispose reads this so it does not close the input of an app that has already
                // quit.
                Closed = line == null;
            });
            // Reading runs on a task, so a stuck app fails the test after 90 seconds with what was
            // read so far instead of hanging.
            if (!read.Wait(TimeSpan.FromSeconds(90)))
                throw new TimeoutException("The app did not answer: " + screen);
            return screen.ToString();
        }

        public void Dispose()
        {
            // Closing input ends the app's command stream; the app then has 30 seconds to exit
            // before its process tree is killed.
            if (!Closed)
                process.StandardInput.Close();
            if (!process.WaitForExit(30000))
                process.Kill(true);
        }
    }

    /// <summary>
    /// The app started in this process the way the phone starts it (SplashActivity on the device
    /// stand-in), for the tests that reach into its views; the user is logged in as Amy.
    /// </summary>
    public static class InProcess
    {
        /// <summary>
        /// Runs once: a Phone logs in as the pilot account, its folder is handed to the in-process
        /// app, then the app starts from its splash activity.
        /// </summary>
        static readonly Lazy<bool> started = new Lazy<bool>(() =>
        {
            // The phone is disposed before the in-process app starts, so the two never use the
            // folder at the same time.
            using (var phone = Phone.LoggedIn(Service.Shared, Phone.Amy))
                Android.App.Phone.DataDir = phone.DataDir;
            Environment.SetEnvironmentVariable("OBNEDEX_SERVICE_URL", Service.Shared.Url);
            Android.App.Phone.Start(typeof(ObneDex.Droid.SplashActivity), new Android.Content.Intent());
            // Running an empty action waits until the freshly started app is idle.
            Run(() => { });
            return true;
        });

        /// <summary>
        /// Reading Value triggers the one-time start, and later calls return at once.
        /// </summary>
        public static void Start() => _ = started.Value;

        /// <summary>Runs the action on the app's main thread and waits until the app is idle.</summary>
        public static void Run(Action action)
        {
            // The action is queued to run on the app's main thread, not the test's; RunUntilIdle
            // then waits with a 30 second limit.
            Android.App.MainThread.Instance.Post(_ => action(), null);
            Android.App.MainThread.Instance.RunUntilIdle(TimeSpan.FromSeconds(30));
        }
    }
}
