using System.Collections.Generic;

namespace website_spelling_checker
{
    /// <summary>
    /// One queued page to crawl; Host is the start address's host, so it is the same for every
    /// entry.
    /// </summary>
    public class URLsToCheckObject
    {
        public string URLAddress;
        public string Host;

    }

    /// <summary>
    /// A link found on a crawled page; the crawler only uses destinationURL, after stripping one
    /// trailing slash.
    /// </summary>
    public class LinkObject
    {
        public string sourceURL;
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

    /// <summary>
    /// Outcome of checking one page. The crawler reads NewListOFURLSToCheck and SpellingResult,
    /// treating either as absent when null.
    /// </summary>
    public class URLCheckResultObject
    {
        public int URLID { get; set; }
        public int Checkcounter;
        public string URLAddress { get; set; }
        /// <summary>
        /// Starts empty rather than null, so a page without links adds nothing to the queue.
        /// </summary>
        public List<LinkObject> NewListOFURLSToCheck = new List<LinkObject>();
        public URLSpellCheckResultObject SpellingResult;
        public string Host;

        public bool didErrorOccur;

    }
}
