/*
 * Checks one crawled page. After the configured request delay it downloads the address and stops
 * early on a download failure or a non-HTML response. Otherwise it turns each href into an
 * absolute same-host http or https address and passes the raw HTML to SpellChecker. The small
 * classes around Checker are the data passed in and out: URLsToCheckObject carries the address and
 * its host, and URLCheckResultObject carries back the found links, the spelling result and the
 * error flag, with URLID assigned by the caller afterwards.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using HtmlAgilityPack;

namespace website_spelling_checker
{
    public class URLsToCheckObject
    {
        public string URLAddress;
        /// <summary>
        /// Links are kept only when their host equals this value exactly, so a different subdomain
        /// counts as another site.
        /// </summary>
        public string Host;

    }

    public class LinkObject
    {
        public string sourceURL;
        /// <summary>
        /// Absolute address with any #fragment removed; the caller still trims one trailing slash
        /// before queuing it.
        /// </summary>
        public string destinationURL;
        public string anchorText;


    }

    public class URLSpellCheckResultObject
    {
        public List<SpellingProblem> SpellingMistake = new List<SpellingProblem>();
    }

    public class SpellingProblem
    {
        public int SpellingProblemId { get; set; }
        public string incorrectSpelling { get; set; } = "";
        public string correctSpelling { get; set; } = "";
        public string typeOfProblem { get; set; } = "";
        public string surroundingText { get; set; } = "";
        public string UrlOfProblem { get; set; } = "";
    }

    public class URLCheckResultObject
    {
        public int URLID { get; set; }
        public int Checkcounter;
        public string URLAddress { get; set; }
        public List<LinkObject> NewListOFURLSToCheck = new List<LinkObject>();
        /// <summary>
        /// Stays null when the download fails or the response is not HTML, so callers must check it
        /// before use.
        /// </summary>
        public URLSpellCheckResultObject SpellingResult;
        public string Host;

        /// <summary>
        /// Set only when the download throws; a non-HTML page returns with it still false.
        /// </summary>
        public bool didErrorOccur;

    }

    /// <summary>
    /// Checks one page for a crawl worker: downloads it, collects its same-host links and spell
    /// checks it.
    /// </summary>
    public class Checker
    {
        /// <summary>
        /// Runs on several worker threads at once, each call building its own result and
        /// HtmlDocument.
        /// </summary>
        public URLCheckResultObject PerformCheckOnURL(URLsToCheckObject URLToCheck, dynamic mainWindow)
        {
            URLCheckResultObject result = new URLCheckResultObject() { URLAddress = URLToCheck.URLAddress, Host = URLToCheck.Host };

            // The delay between requests set in Crawl settings.
            Thread.Sleep(Properties.Settings.Default.RequestDelayCount);

            string html;
            string contentType;
            try
            {
                using (var client = new WebClient())
                {
                    html = client.DownloadString(URLToCheck.URLAddress);
                    // Read right after DownloadString so the headers are those of that response,
                    // before the using block disposes the client.
                    contentType = client.ResponseHeaders[HttpResponseHeader.ContentType];
                }
            }
            catch (Exception)
            {
                // Several workers count at once.
                result.didErrorOccur = true;
                Interlocked.Increment(ref DataHolder.PagesWithDownloadErrors);
                return result;
            }

            // Only HTML pages have links and text to check; anything else is no error.
            if (contentType == null || !contentType.ToLower().Contains("text/html"))
            {
                return result;
            }

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            // SelectNodes returns null rather than an empty collection when no anchor has an href,
            // hence the null check below.
            HtmlNodeCollection linkNodesFound = doc.DocumentNode.SelectNodes("//a[@href]");
            if (linkNodesFound != null)
            {
                Uri pageAddress = new Uri(URLToCheck.URLAddress);
                foreach (var link in linkNodesFound)
                {
                    // Relative links are resolved against the page; only http and https links on
                    // the crawled host are kept, without their #fragment.
                    if (!Uri.TryCreate(pageAddress, HtmlEntity.DeEntitize(link.GetAttributeValue("href", "")), out Uri destination))
                    {
                        continue;
                    }
                    if ((destination.Scheme != Uri.UriSchemeHttp && destination.Scheme != Uri.UriSchemeHttps) || destination.Host != URLToCheck.Host)
                    {
                        continue;
                    }
                    result.NewListOFURLSToCheck.Add(new LinkObject()
                    {
                        sourceURL = URLToCheck.URLAddress,
                        destinationURL = destination.GetLeftPart(UriPartial.Query),
                        anchorText = link.InnerText
                    });
                }
            }

            // The spell check gets the whole downloaded HTML, not only the text of the links.
            result.SpellingResult = new SpellChecker().PerformSpellingCheckOnHTML(html, URLToCheck.URLAddress);
            return result;
        }
    }
}
