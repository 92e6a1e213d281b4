/*
 * Tests the web sample end to end over HTTP. A class fixture starts the sample's run script on a
 * free loopback port and polls until it answers. Each test gets a session that carries cookies and
 * posts each page's hidden fields back. The tests walk the question flow through Next, Previous,
 * End and Cancel, and check which page each post lands on and what the Result span shows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.UI.WebControls;
using Elremex.DataActivities.UI.Web.WebControls;
using Xunit;

namespace Elremex.Tests
{
    /// <summary>
    /// Serves the web sample as examples/WebSample/run.sh serves it, on a free loopback port.
    /// </summary>
    public sealed class WebServer : IDisposable
    {
        private readonly Process _Process;
        public readonly string Root;

        public WebServer()
        {
            // Binding port 0 makes the system choose an unused port. The port is read back and
            // released so the run script can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Root = "http://127.0.0.1:" + port + "/";

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Elremex.sln"))) dir = Path.GetDirectoryName(dir);
            _Process = Process.Start(new ProcessStartInfo("bash", "examples/WebSample/run.sh " + port) { WorkingDirectory = dir, UseShellExecute = false });

            // Polls Done.aspx up to 120 times at 500 ms intervals, about one minute. Any
            // WebException, such as a refused connection, counts as not ready yet.
            for (int i = 0; i < 120; i++)
            {
                try { new WebSession(this).Get("Done.aspx"); return; }
                catch (WebException) { Thread.Sleep(500); }
            }
            throw new TimeoutException("the web sample did not start");
        }

        public void Dispose()
        {
            // Sends SIGTERM through kill so the script can shut down, then waits up to ten seconds
            // for it to exit.
            Process.Start("kill", "-TERM " + _Process.Id).WaitForExit();
            _Process.WaitForExit(10000);
        }
    }

    /// <summary>
    /// One browser session: keeps the cookie and posts the last page's form back.
    /// </summary>
    public sealed class WebSession
    {
        private readonly CookieContainer _Cookies = new CookieContainer();
        private readonly WebServer _Server;
        public string Url;
        public string Html;

        public WebSession(WebServer server)
        {
            _Server = server;
        }

        public string Get(string path)
        {
            return Send((HttpWebRequest)WebRequest.Create(_Server.Root + path), null);
        }

        public string Post(params string[] fields)
        {
            List<string> form = new List<string>();
            // Each hidden input is decoded from HTML and URL-encoded again, so view state survives
            // the postback. The pattern matches only inputs whose attributes appear as type, name,
            // id, value.
            foreach (Match hidden in Regex.Matches(Html, "type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form.Add(hidden.Groups[1].Value + "=" + Uri.EscapeDataString(WebUtility.HtmlDecode(hidden.Groups[2].Value)));
            // Fields alternate name and value, so ("NameBox", "Ana") adds NameBox=Ana.
            for (int i = 0; i < fields.Length; i += 2)
                form.Add(fields[i] + "=" + Uri.EscapeDataString(fields[i + 1]));
            // Posts to the URL of the last response, so a Get must come before the first Post.
            return Send((HttpWebRequest)WebRequest.Create(Url), string.Join("&", form));
        }

        private string Send(HttpWebRequest request, string form)
        {
            request.CookieContainer = _Cookies;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(form);
                using (Stream stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                // ResponseUri reflects any redirect that was followed, so Url records where the
                // server ended up.
                Url = response.ResponseUri.ToString();
                Html = reader.ReadToEnd();
            }
            return Url.Substring(Url.LastIndexOf('/') + 1);
        }

        public string Result
        {
            // The match is greedy within one line, and the result is empty when the page has no
            // Result span.
            get { return Regex.Match(Html, "<span id=\"Result\">(.*)</span>").Groups[1].Value; }
        }
    }

    public class WebTests : IClassFixture<WebServer>
    {
        private readonly WebServer _Server;
        private readonly WebSession _Session;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts its own session at the
        /// first question.
        /// </summary>
        public WebTests(WebServer server)
        {
            _Server = server;
            _Session = new WebSession(server);
            Assert.Equal("Question.aspx", _Session.Get("Default.aspx"));
        }

        [Fact]
        public void AnsweredQuestionsShowOnTheDonePage()
        {
            Assert.Equal("Composite.aspx", _Session.Post("NameBox", "Ana", "NextButton", "Next"));
            Assert.Equal("Done.aspx", _Session.Post("CityBox", "Lima", "ColorBox", "red", "NextButton", "Next"));
            Assert.Equal("Completed: visit 1 | Ana | Lima, red", _Session.Result);
        }

        [Fact]
        public void AnEmptyAnswerIsRefused()
        {
            Assert.Equal("Question.aspx", _Session.Post("NameBox", "", "NextButton", "Next"));
            Assert.Equal("Done.aspx", _Session.Post("NameBox", "Ana", "EndButton", "End"));
            Assert.Equal("Completed: visit 1 | Ana | ", _Session.Result);
        }

        [Fact]
        public void PreviousAsksAgainWithTheEarlierAnswerAndCancelEnds()
        {
            _Session.Post("NameBox", "Ana", "NextButton", "Next");
            Assert.Equal("Question.aspx", _Session.Post("CityBox", "", "ColorBox", "", "PreviousButton", "Previous"));
            Assert.Contains("value=\"Ana\" name=\"NameBox\"", _Session.Html);
            Assert.Equal("Question.aspx", _Session.Post("NameBox", "Ana", "PreviousButton", "Previous"));
            Assert.Equal("Done.aspx", _Session.Post("NameBox", "Eva", "CancelButton", "Cancel"));
            Assert.Equal("Cancelled: visit 2 | Ana | ", _Session.Result);
        }

        [Fact]
        public void ControlsWithTheSameIdKeepTheirOwnButtons()
        {
            // Two controls share one ID, and separate controller instances store and read the
            // buttons. The association must therefore follow each control object.
            TextBox first = new TextBox { ID = "NameBox" }, second = new TextBox { ID = "NameBox" };
            Button firstNext = new Button(), secondNext = new Button();
            new AnswerController().SetNextButton(first, firstNext);
            new AnswerController().SetNextButton(second, secondNext);
            Assert.Same(firstNext, new AnswerController().GetNextButton(first));
            Assert.Same(secondNext, new AnswerController().GetNextButton(second));
        }

        [Fact]
        public void EachSessionKeepsItsControllerUntilDone()
        {
            // A session without a cookie cannot open Question.aspx directly. The error status
            // makes GetResponse throw a WebException.
            Assert.Throws<WebException>(() => new WebSession(_Server).Get("Question.aspx"));
            _Session.Post("NameBox", "Ana", "EndButton", "End");
            _Session.Get("Done.aspx");
            Assert.Equal("No activity.", _Session.Result);
        }
    }
}
