// Stand-in for the Google analytics plug-in: logPageView prints the path it was given.
namespace Google {
    public static class analytics {
        public static void logPageView(string path) { System.Console.WriteLine("analytics: " + path); }
    }
}
