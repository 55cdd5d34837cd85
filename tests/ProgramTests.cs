/*
 * End-to-end tests that drive ApiExample's Program by reflection against a local server process
 * built beside the tests. Each test gets a fresh temporary folder, and where the server is needed
 * StartServer launches one on a free loopback port with the given token lifetime. Run calls Main
 * with the console captured and returns the exit code and output; other tests set static fields
 * and call Authorize and GetMinutes directly. AssertMinutesOf checks the PDFs in the folder
 * against meetings read from the server's own data file, and Dispose kills every server the test
 * started and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using MeetingBooster.Api;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ApiExample.Tests
{
    // Runs ApiExample's own code against the stand-in server; the program keeps its state in static fields
    // and the console, so these tests stay in one class and never run in parallel.
    public class ProgramTests : IDisposable
    {
        const string Admin = "anna@company.example";
        const string AdminPassword = "admin-secret";
        static readonly Type Program = Assembly.Load("ApiExample").GetType("ApiExample.Program");
        /// <summary>
        /// Built by swapping tests/bin for stubs/MeetingBoosterServer/bin in the test's output
        /// path, so both projects must be built with the same configuration and target folders
        /// below bin.
        /// </summary>
        static readonly string ServerFolder = AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "MeetingBoosterServer", "bin"));
        /// <summary>
        /// The expectations come from the same data.json the server loads, since StartServer passes
        /// no --data and the server then reads the file beside its dll.
        /// </summary>
        static readonly JSMeeting[] Meetings = JObject.Parse(File.ReadAllText(Path.Combine(ServerFolder, "data.json")))["Meetings"].ToObject<JSMeeting[]>();
        /// <summary>
        /// Held meetings are those with an ActualEnd; the query is lazy, so it is filtered again at
        /// each use.
        /// </summary>
        static readonly IEnumerable<JSMeeting> Held = Meetings.Where(m => m.ActualEnd.HasValue);

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with its own empty
        /// folder.
        /// </summary>
        readonly string Folder = Directory.CreateTempSubdirectory().FullName;
        readonly List<Process> Servers = new List<Process>();

        public void Dispose()
        {
            Servers.ForEach(server => server.Kill());
            Directory.Delete(Folder, true);
        }

        string StartServer(int lifetime)
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var url = "http://127.0.0.1:" + port;
            // The --urls, --lifetime and logging switches feed the server's configuration; Warning
            // level keeps its request logs out of the test output.
            Servers.Add(Process.Start("dotnet", new[] { Path.Combine(ServerFolder, "MeetingBoosterServer.dll"), "--urls", url, "--lifetime", lifetime.ToString(), "--Logging:LogLevel:Default", "Warning" }));
            // Polls up to 150 times with 200 ms pauses, about 30 seconds, until a connection
            // succeeds, which shows the server is listening.
            for (int i = 0; i < 150; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return url;
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new TimeoutException("The stand-in server did not start");
        }

        static object Call(string method, params object[] args)
        {
            // The target is null because every method called is static; an exception thrown inside
            // arrives wrapped in TargetInvocationException.
            return Program.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        static FieldInfo Field(string name)
        {
            return Program.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        static (int Code, string Output) Run(params string[] args)
        {
            var output = new StringWriter();
            var stdout = Console.Out;
            var stderr = Console.Error;
            Console.SetOut(output);
            Console.SetError(output);
            try
            {
                // args is cast to object so that Invoke passes the string array as Main's single
                // argument instead of spreading its elements as separate arguments.
                return ((int)Call("Main", (object)args), output.ToString());
            }
            finally
            {
                // Restored in finally so the console is back to normal for later tests even when
                // Main throws.
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
        }

        void AssertMinutesOf(IEnumerable<JSMeeting> meetings)
        {
            // File names come from the program's own GetFileName, so the test follows its naming
            // rules; two meetings with one name would make ToDictionary throw.
            var expected = meetings.ToDictionary(m => (string)Call("GetFileName", m), m => m.Title);
            // Both sides are sorted, so the folder must hold exactly the expected PDFs, with none
            // missing and none extra.
            Assert.Equal(expected.Keys.OrderBy(n => n), Directory.GetFiles(Folder, "*.pdf").Select(Path.GetFileName).OrderBy(n => n));
            foreach (var minutes in expected)
            {
                // Read as Latin-1, the encoding the server writes PDFs in; the title is looked for
                // as a PDF string in parentheses, which holds only for titles without parentheses
                // or backslashes, since the server escapes those.
                var pdf = File.ReadAllText(Path.Combine(Folder, minutes.Key), Encoding.Latin1);
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("(" + minutes.Value + ")", pdf);
            }
        }

        [Fact]
        public void FewerThanFourArgumentsPrintUsage()
        {
            // Three arguments, one fewer than Main needs, must give exit code -1 and the usage
            // text.
            var run = Run("http://127.0.0.1", Folder, Admin);

            Assert.Equal(-1, run.Code);
            Assert.Contains("Parameters: url folder email password", run.Output);
            Assert.Contains("Example:", run.Output);
        }

        [Fact]
        public void MissingFolderIsReported()
        {
            var run = Run("http://127.0.0.1", Path.Combine(Folder, "missing"), Admin, AdminPassword);

            Assert.Equal(-1, run.Code);
            Assert.Contains("does not exist", run.Output);
        }

        [Fact]
        public void WrongPasswordFailsToAuthenticate()
        {
            // The server answers a wrong password with a 400 invalid_grant error, which the
            // program must report with exit code -1.
            var run = Run(StartServer(3600), Folder, Admin, "wrong");

            Assert.Equal(-1, run.Code);
            Assert.Contains("Failed to authenticate", run.Output);
        }

        [Fact]
        public void ExportSavesMinutesOfHeldMeetingsAndTheTask()
        {
            var run = Run(StartServer(3600), Folder, Admin, AdminPassword);

            Assert.Equal(0, run.Code);
            AssertMinutesOf(Held);
            Assert.All(Held, m => Assert.Contains(m.Title, run.Output));
            // The server returns the saved task as JSON, and its Subject must show up in the
            // program's output.
            Assert.Contains("\"Subject\":\"Remember to buy beer for birthday party\"", run.Output);
            Assert.True(File.Exists(Path.Combine(Folder, "settings.txt")));
        }

        [Fact]
        public void NextRunFetchesOnlyMeetingsModifiedSince()
        {
            var since = new DateTime(2026, 4, 1);
            // The folder's settings.txt holds a tick count; the program must use it so the
            // server's lastmodified filter returns only meetings modified on or after that time,
            // which the expected list mirrors.
            File.WriteAllText(Path.Combine(Folder, "settings.txt"), since.Ticks.ToString());

            var run = Run(StartServer(3600), Folder, Admin, AdminPassword);

            Assert.Equal(0, run.Code);
            AssertMinutesOf(Held.Where(m => m.ModifiedTime >= since));
        }

        [Fact]
        public void ExpiredTokenIsRefreshed()
        {
            // A one-second token lifetime; the test sets the program's static fields itself
            // instead of going through Main.
            Field("Url").SetValue(null, StartServer(1));
            using (var client = new WebClient())
            {
                Field("Wc").SetValue(null, client);
                Assert.True((bool)Call("Authorize", Admin, AdminPassword));
                var token = ((JSOAuthResponse)Field("Oauth").GetValue(null)).access_token;
                // 1.5 seconds is past the one-second lifetime, so the server now answers 401 for
                // the old access token.
                Thread.Sleep(1500);

                Call("GetMinutes", Folder, null);

                // A different access token shows that GetMinutes got a new one after the token
                // expired.
                Assert.NotEqual(token, ((JSOAuthResponse)Field("Oauth").GetValue(null)).access_token);
            }
            AssertMinutesOf(Held);
        }

        [Fact]
        public void UserWithoutAccessIsTold()
        {
            // A user who is not an admin must get exit code -2 and the access message.
            var run = Run(StartServer(3600), Folder, "bo@company.example", "user-secret");

            Assert.Equal(-2, run.Code);
            Assert.Contains("You do not have access", run.Output);
        }
    }
}
