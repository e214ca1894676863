/*
 * The ad ids that NotificationManager.loadAd takes: 0 is the interstitial.
 */
public enum AD_TYPE
{
    INTERSTITIAL = 0,
}
