/*
 * Spell checks one page's HTML against the word lists in DataHolder and returns each hit as a
 * SpellingProblem inside a URLSpellCheckResultObject. The settings choose the text to check: the
 * lower-cased inner text of the <p> elements, the whole lower-cased HTML, or nothing. That text is
 * cut into sentences at periods, and each sentence is cut into tokens at WordSeparators. A list
 * word is flagged once for every token that equals it exactly. The American, English-only and
 * common-misspelling checks each have their own setting and run in that order, and problem ids
 * come from the run-wide counter in DataHolder.
 */
using System;
using System.Linq;
using System.Threading;
using HtmlAgilityPack;

namespace website_spelling_checker
{
    class SpellChecker
    {
        /// <summary>
        /// A period is not listed here because the text is already split into sentences at periods.
        /// Hyphens and apostrophes are not separators either, so "colour-blind" stays one token and
        /// does not match "colour".
        /// </summary>
        private static readonly char[] WordSeparators = { ' ', ',', '!', '?', ';', ':', '(', ')', '"' };

        internal URLSpellCheckResultObject PerformSpellingCheckOnHTML(string htmlToCheck, string URL)
        {
            // The result is created before the try block, so the catch path still has an object to
            // return.
            URLSpellCheckResultObject URLSpellingResultObject = new URLSpellCheckResultObject();
            try
            {
                if (htmlToCheck == null)
                {
                    // Null input gets the newly created result back, with nothing added to it.
                    return URLSpellingResultObject;
                }

                string htmlTextToCheck = "";

                // Check for P tags only or all words?
                HtmlDocument doc = new HtmlDocument
                {
                    OptionFixNestedTags = true
                };
                doc.LoadHtml(htmlToCheck);
                // "//p" matches paragraphs at any depth. SelectNodes gives null rather than an
                // empty collection when nothing matches, which is why the next line checks for
                // null.
                HtmlNodeCollection htmlParagraphNodesFound = doc.DocumentNode.SelectNodes("//p");

                // If CheckPTagsOnly is on but the page has no <p>, control falls through to the
                // CheckAllHTML branch. With neither setting usable, an empty result is returned.
                if (htmlParagraphNodesFound != null && htmlParagraphNodesFound.Count > 0 && Properties.Settings.Default.CheckPTagsOnly)
                {
                    // A <br> becomes a space, so the words either side of it stay apart in the
                    // paragraph text.
                    foreach (var lineBreak in doc.DocumentNode.Descendants("br").ToList())
                    {
                        lineBreak.ParentNode.ReplaceChild(doc.CreateTextNode(" "), lineBreak);
                    }
                    // Find nodes related to paragraphs <p></p>
                    foreach (var item in htmlParagraphNodesFound)
                    {
                        // The leading space keeps the last word of one paragraph apart from the
                        // first word of the next.
                        htmlTextToCheck += " " + item.InnerText.ToLower();
                    }
                }
                else if (Properties.Settings.Default.CheckAllHTML)
                {
                    // This takes the raw markup, tags and attributes included, so words inside
                    // them can also match.
                    htmlTextToCheck = htmlToCheck.ToLower();
                }
                else
                {
                    return URLSpellingResultObject;
                }

                // Line breaks (\n, \r\n or a lone \r) become spaces, so words either side of one
                // stay apart; convert to lower case
                htmlTextToCheck = htmlTextToCheck.ToLower().Replace("\n", " ").Replace("\r", " ");
                // Each piece becomes the surroundingText of any problem found in it. For example,
                // "i like colour. (colour) is nice!" gives "i like colour" and " (colour) is
                // nice!", and each of the two yields one match for "colour".
                string[] textOfInterest = htmlTextToCheck.Split(new[] { ".", Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                if (Properties.Settings.Default.CheckForAmericanOnlySpellingMistakes)
                {
                    foreach (var word in DataHolder.AmericanWords)
                    {
                        // Only list words of five or more characters are checked. The Contains
                        // test is just a cheap substring filter: "color" inside "colorful" passes
                        // it, but no token equals "color", so nothing is added.
                        if (word.Length > 4 && htmlTextToCheck.Contains(word.ToLower()))
                        {
                            foreach (var sentences in textOfInterest)
                            {
                                // Tokens are split on spaces, commas and the punctuation that can
                                // follow or wrap a word, so "colour!" or "(colour)" matches.
                                foreach (var wordToCheck in sentences.Split(WordSeparators))
                                {
                                    // Every matching token adds its own problem, so a word used
                                    // three times in a sentence gives three entries with the same
                                    // surroundingText.
                                    if (wordToCheck.ToLower().Trim() == word.ToLower().Trim())
                                    {
                                        // The counter is shared across all pages and workers, so
                                        // it is taken with Interlocked; ids stay unique for the
                                        // whole run and start at 1.
                                        URLSpellingResultObject.SpellingMistake.Add(new SpellingProblem()
                                        {
                                            SpellingProblemId = Interlocked.Increment(ref DataHolder.SpellingProblemsFound),
                                            correctSpelling = "?",
                                            incorrectSpelling = word,
                                            typeOfProblem = "american",
                                            surroundingText = sentences,
                                            UrlOfProblem = URL
                                        });
                                    }
                                }
                            }
                        }
                    }
                }

                // The English-only pass mirrors the American one, with the same length filter and
                // exact token match, but tags its problems "english".
                if (Properties.Settings.Default.CheckForEnglishOnlySpellingMistakes)
                {
                    foreach (var word in DataHolder.EnglishWords)
                    {
                        if (word.Length > 4 && htmlTextToCheck.Contains(word.ToLower()))
                        {
                            foreach (var sentences in textOfInterest)
                            {
                                foreach (var wordToCheck in sentences.Split(WordSeparators))
                                {
                                    if (wordToCheck.ToLower().Trim() == word.ToLower().Trim())
                                    {
                                        URLSpellingResultObject.SpellingMistake.Add(new SpellingProblem()
                                        {
                                            SpellingProblemId = Interlocked.Increment(ref DataHolder.SpellingProblemsFound),
                                            correctSpelling = "?",
                                            incorrectSpelling = word,
                                            typeOfProblem = "english",
                                            surroundingText = sentences,
                                            UrlOfProblem = URL
                                        });
                                    }
                                }

                            }
                        }
                    }
                }

                // Common-misspelling problems are added last, and they carry a real correction
                // instead of "?".
                if (Properties.Settings.Default.CheckForCommonSpellingMistakes)
                {
                    foreach (var word in DataHolder.MisspeltWords)
                    {
                        // Each entry has the form correct#incorrect. An entry with no '#' throws
                        // at the next line; the catch below then ends the whole check and keeps
                        // only the problems already added.
                        string correctSpelling = word.Split('#')[0];
                        string incorrectSpelling = word.Split('#')[1];

                        // Unlike the other two lists, this one has no minimum length, so short
                        // misspellings are checked too.
                        if (htmlTextToCheck.Contains(incorrectSpelling.ToLower()))
                        {
                            foreach (var sentences in textOfInterest)
                            {
                                foreach (var wordToCheck in sentences.Split(WordSeparators))
                                {
                                    if (wordToCheck.ToLower().Trim() == incorrectSpelling.ToLower().Trim())
                                    {
                                        URLSpellingResultObject.SpellingMistake.Add(new SpellingProblem()
                                        {
                                            SpellingProblemId = Interlocked.Increment(ref DataHolder.SpellingProblemsFound),
                                            correctSpelling = correctSpelling,
                                            incorrectSpelling = incorrectSpelling,
                                            typeOfProblem = "common",
                                            surroundingText = sentences,
                                            UrlOfProblem = URL
                                        });
                                    }
                                }

                            }
                        }

                    }
                }

            }
            catch
            {
                // Not able to load all html
            }

            // Returned on every path, including after an exception, so the caller may get a
            // partial list.
            return URLSpellingResultObject;
        }
    }
}
