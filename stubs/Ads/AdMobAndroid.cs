// Stand-in for the AdMob Android plug-in: there is no ad service here, so no ad is ever ready or shown.
public static class AdMobAndroid {
    public static void requestInterstital(string adUnitId) { }
    public static bool isInterstitalReady() { return false; }
    public static void displayInterstital() { }
}
