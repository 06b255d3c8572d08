/*
 * Each test gets its own score server process on a free loopback port, started in the constructor
 * and killed in Dispose. The game reaches that server through http_proxy, while the tests seed and
 * read scores by posting forms to hiscores.php directly. One test checks the scores window against
 * the server's best ten, the link to all scores, and the error shown once the server is gone. The
 * other checks that blank or placeholder names send nothing and that a typed name is stored with
 * the total score.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// The score server stand-in, started on a free loopback port; the game reaches it through
    /// http_proxy.
    /// </summary>
    public sealed class ScoreTests : IDisposable
    {
        static readonly string Game = new MainMenuControl().gameName;
        // The test's own requests go straight to the server.
        static readonly HttpClient Direct = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly Process server;
        readonly string address;

        public ScoreTests()
        {
            // Binding to port 0 lets the system pick a free port; the listener is then stopped so
            // the server process can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            address = "http://127.0.0.1:" + port;
            server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "ScoreServer.dll") + " " + port) { RedirectStandardOutput = true });
            server.BeginOutputReadLine();
            // Polls every 100 ms until the server accepts a connection; after about 100 failed
            // tries the filter turns false and the SocketException fails the test.
            for (int tries = 0; ; tries++)
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        break;
                }
                catch (SocketException) when (tries < 100)
                {
                    Thread.Sleep(100);
                }
            Environment.SetEnvironmentVariable("http_proxy", address);
        }

        public void Dispose()
        {
            // Clears the proxy so that later tests in the process don't route the game's requests
            // to this killed server.
            Environment.SetEnvironmentVariable("http_proxy", null);
            server.Kill();
        }

        /// <summary>
        /// Builds a form with sendGame first and then the given fields in order, blocking until the
        /// response body arrives as text.
        /// </summary>
        string Ask(params (string, string)[] fields)
        {
            var form = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("sendGame", Game) };
            foreach (var (key, value) in fields)
                form.Add(new KeyValuePair<string, string>(key, value));
            return Direct.PostAsync(address + "/hiscores.php", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void ScoresWindowListsTheTenBestFromTheServer()
        {
            // Eleven scores from 100 to 1100, so the window's limit of ten must leave out P1 with
            // its 100.
            for (int i = 1; i <= 11; i++)
                Ask(("myState", "write"), ("sendName", "P" + i), ("sendScores", (i * 100).ToString()));
            var play = new Play().ToMenu();
            play.Run("click bScore", "wait 0.1");
            Assert.Equal("P11\nP10\nP9\nP8\nP7\nP6\nP5\nP4\nP3\nP2\n", Text("PlayerName"));
            Assert.Equal("1100\n1000\n900\n800\n700\n600\n500\n400\n300\n200\n", Text("PlayerScore"));
            Assert.Contains("OpenURL http://scoreboard.example/hiscores.php?sendGame=" + Game + "&myState=readHtml", play.Run("click bAllScores"));
            // A null text means no PlayerName object is found, so the window has closed.
            Assert.Null(Text("PlayerName"));
            play.Run("click bScore", "wait 0.1", "click bOk");
            Assert.Null(Text("PlayerName"));

            // Waiting for exit makes sure the next fetch can't connect, which leaves the list
            // empty and prints the error.
            server.Kill();
            server.WaitForExit();
            Assert.Contains("Error connection! ", play.Run("click bScore", "wait 0.1"));
            Assert.Equal("", Text("PlayerName"));
        }

        [Fact]
        public void WonRaceSubmitsTheTotalScoreUnderATypedName()
        {
            var play = Started(1);
            play.Finish(0, 200);
            string score = Text("TotalScoreText");
            // An empty name, a space and the placeholder text must each be refused without
            // confirmation and without showing SubmitScoreText.
            foreach (string name in new[] { "", " ", "Enter Your Name ..." })
            {
                play.Run("click BSubmit", "type SubmitNameText " + name);
                Assert.DoesNotContain("Scores Sended!!!", play.Run("click BSubmitOk", "wait 0.1"));
                Assert.Null(Text("SubmitScoreText"));
            }
            // An empty read shows that none of the refused names reached the server.
            Assert.Equal("", Ask(("myState", "read")));
            play.Run("click BSubmit", "type SubmitNameText ACE DRIVER");
            Assert.Contains("Scores Sended!!!", play.Run("click BSubmitOk", "wait 0.1"));
            play.Run("click BRaceExit", "wait 0.1", "click bScore", "wait 0.1");
            Assert.Equal("ACE DRIVER\n", Text("PlayerName"));
            Assert.Equal(score + "\n", Text("PlayerScore"));
        }
    }
}
