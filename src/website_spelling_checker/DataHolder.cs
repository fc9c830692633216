/*
 * Static counters and word lists shared by the whole run; SpellChecker reads the lists and
 * increments SpellingProblemsFound.
 */
namespace website_spelling_checker
{
    public static class DataHolder
    {
        public static int SpellingProblemsFound = 0;
        public static int PagesWithDownloadErrors = 0;

        // Word lists
        public static string[] EnglishWords;

        public static string[] AmericanWords;

        public static string[] MisspeltWords;
    }
}
