/*
 * Tests the spell check of HTML and the crawl of a single page. Spelling tests call SpellChecker
 * directly with HTML strings. Crawl tests run Checker against PageServer, a local HttpListener
 * that serves one page. Each test first restores the shared static word lists, problem counter and
 * settings to a fixed baseline.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

// DataHolder and Settings.Default are static and shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace website_spelling_checker
{
    public class CheckerTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this runs before each one and undoes
        /// changes such as the English check being switched off in an earlier test.
        /// </summary>
        public CheckerTests()
        {
            // Read as MainWindow reads them, from the working directory.
            DataHolder.EnglishWords = File.ReadAllLines("english_only_words.txt");
            DataHolder.AmericanWords = File.ReadAllLines("american_only_words.txt");
            DataHolder.MisspeltWords = File.ReadAllLines("misspelt_words.txt");
            DataHolder.SpellingProblemsFound = 0;
            Properties.Settings.Default.CheckForCommonSpellingMistakes = true;
            Properties.Settings.Default.CheckForAmericanOnlySpellingMistakes = true;
            Properties.Settings.Default.CheckForEnglishOnlySpellingMistakes = true;
            Properties.Settings.Default.CheckPTagsOnly = true;
            Properties.Settings.Default.CheckAllHTML = false;
            // Zero delay keeps the crawl tests from waiting before their requests.
            Properties.Settings.Default.RequestDelayCount = 0;
        }

        /// <summary>
        /// Returns only the reported words in the order found, using a fixed URL.
        /// </summary>
        private static string[] Found(string html)
        {
            return new SpellChecker().PerformSpellingCheckOnHTML(html, "http://test/").SpellingMistake.Select(p => p.incorrectSpelling).ToArray();
        }

        [Fact]
        public void SpellCheckOfAPageFindsEachKindOfProblem()
        {
            // Uses the last entry of each word file rather than fixed words, so the test follows
            // whatever the files hold.
            string american = DataHolder.AmericanWords.Last();
            string english = DataHolder.EnglishWords.Last();
            // Each misspelt line is split at '#': index 0 is the expected correct spelling and
            // index 1 is the misspelling placed in the page.
            string[] misspelt = DataHolder.MisspeltWords.Last().Split('#');
            // Starting the shared counter at 10 shows that ids continue from it: the three
            // problems get 11, 12 and 13, and the counter ends at 13.
            DataHolder.SpellingProblemsFound = 10;

            var result = new SpellChecker().PerformSpellingCheckOnHTML(
                "<html><body><p>One " + american + " here. Two " + english + " there.</p><p>Three " + misspelt[1] + " words.</p></body></html>",
                "http://test/page");

            Assert.Equal(3, result.SpellingMistake.Count);
            var first = result.SpellingMistake[0];
            Assert.Equal(new[] { "american", "english", "common" }, result.SpellingMistake.Select(p => p.typeOfProblem));
            Assert.Equal(new[] { american, english, misspelt[1] }, result.SpellingMistake.Select(p => p.incorrectSpelling));
            Assert.Equal(new[] { 11, 12, 13 }, result.SpellingMistake.Select(p => p.SpellingProblemId));
            Assert.Equal(misspelt[0], result.SpellingMistake[2].correctSpelling);
            // The expected context is lower-cased and stops at the full stop, so the second
            // sentence of the same paragraph is not included.
            Assert.Equal("one " + american + " here", first.surroundingText.Trim());
            Assert.Equal("three " + misspelt[1] + " words", result.SpellingMistake[2].surroundingText.Trim());
            Assert.All(result.SpellingMistake, p => Assert.Equal("http://test/page", p.UrlOfProblem));
            Assert.Equal(13, DataHolder.SpellingProblemsFound);
        }

        [Fact]
        public void SpellCheckReadsOnlyWhatTheSettingsAsk()
        {
            // Paragraph mode leaves out text outside <p>.
            Assert.Empty(Found("<div>a colour here</div><p>plain words</p>"));

            // A page without <p> is read whole only when All HTML is set.
            Assert.Empty(Found("<div>a colour here</div>"));
            Properties.Settings.Default.CheckPTagsOnly = false;
            Properties.Settings.Default.CheckAllHTML = true;
            Assert.Equal(new[] { "colour" }, Found("<div>a colour here</div>"));

            // A check that is off finds nothing.
            Properties.Settings.Default.CheckForEnglishOnlySpellingMistakes = false;
            // With the English-only check off, "colour" is no longer reported even when the whole
            // page is read.
            Assert.Empty(Found("<div>a colour here</div>"));
        }

        [Fact]
        public void SpellCheckFindsWordsByPunctuationAndLineBreaks()
        {
            // Words next to "!", "?" and parentheses are still found and are reported in page
            // order.
            Assert.Equal(new[] { "colour", "centre", "honour" }, Found("<p>What colour! Which centre? A (honour) scheme.</p>"));
            // A newline, a carriage return and a <br> each separate "colour" from the next word.
            Assert.Equal(new[] { "colour" }, Found("<p>the colour\nscheme</p>"));
            Assert.Equal(new[] { "colour" }, Found("<p>the colour\rscheme</p>"));
            Assert.Equal(new[] { "colour" }, Found("<p>the colour<br>scheme</p>"));
        }

        [Fact]
        public void CrawlOfAPageKeepsSameHostLinksAndFindings()
        {
            using (var server = new PageServer())
            {
                // The four links are a relative path, the same host with a fragment, another host,
                // and mailto; only the first two are expected back, resolved and without the
                // fragment.
                server.Page = "<html><body><p>A colour page.</p>"
                    + "<a href=\"second.html\">Second</a>"
                    + "<a href=\"" + server.Address + "third.html#part\">Third</a>"
                    + "<a href=\"http://elsewhere.example/page.html\">Off site</a>"
                    + "<a href=\"mailto:someone@elsewhere.example\">Mail</a></body></html>";

                // The host given matches the server address, which is what makes its links count
                // as the same host.
                var result = new Checker().PerformCheckOnURL(new URLsToCheckObject() { URLAddress = server.Address, Host = "127.0.0.1" }, null);

                Assert.False(result.didErrorOccur);
                Assert.Equal(new[] { server.Address + "second.html", server.Address + "third.html" }, result.NewListOFURLSToCheck.Select(l => l.destinationURL));
                Assert.Equal(new[] { "colour" }, result.SpellingResult.SpellingMistake.Select(p => p.incorrectSpelling));
            }
        }

        [Fact]
        public void CrawlOfAMissingPageCountsADownloadError()
        {
            using (var server = new PageServer())
            {
                // The download-error counter is static and the constructor does not reset it, so
                // the check is relative to its value before the call.
                int errorsBefore = DataHolder.PagesWithDownloadErrors;

                var result = new Checker().PerformCheckOnURL(new URLsToCheckObject() { URLAddress = server.Address + "missing", Host = "127.0.0.1" }, null);

                Assert.True(result.didErrorOccur);
                Assert.Equal(errorsBefore + 1, DataHolder.PagesWithDownloadErrors);
                Assert.Empty(result.NewListOFURLSToCheck);
            }
        }

        /// <summary>
        /// Serves Page as HTML at the root of a free port on 127.0.0.1, and 404 for any other path.
        /// </summary>
        private sealed class PageServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Address;
            public string Page = "";

            public PageServer()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Address);
                listener.Start();
                // Serving runs in the background, so the constructor returns as soon as the
                // listener is started.
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                // Dispose closes the listener, which makes the pending GetContextAsync throw; the
                // catch then ends the loop quietly.
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    // Page is read on each request, so a test can set it after construction once
                    // Address is known.
                    byte[] body = Encoding.UTF8.GetBytes(Page);
                    context.Response.ContentType = "text/html; charset=utf-8";
                    // Any path other than the root, such as "/missing", gets a 404 with a short
                    // text body.
                    if (context.Request.Url.AbsolutePath != "/")
                    {
                        context.Response.StatusCode = 404;
                        body = Encoding.UTF8.GetBytes("Not found");
                    }
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                // Closing the listener stops it listening and ends the Serve loop.
                listener.Close();
            }
        }
    }
}
