// Stand-in for the AdMob Android ad plug-in and its service, which can't be had here: no ad is
// ready until the host loads one; showing it uses it up and counts it shown.

/// <summary>Interstitial ads, with the members spelled as WorldScript spells them.</summary>
public static class AdMobAndroid
{
    private static bool loaded;

    public static int shownCount { get; private set; }

    /// <summary>Host: an interstitial ad has loaded.</summary>
    public static void loadInterstitial() => loaded = true;

    public static bool isInterstitalReady() => loaded;

    public static void displayInterstital()
    {
        if (loaded)
        {
            loaded = false;
            shownCount++;
        }
    }
}
