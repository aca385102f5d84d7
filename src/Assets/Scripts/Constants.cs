// The game's real pages are not known: these links are placeholders.
public static class Constants
{
    public const string FACEBOOK_LINK = "https://example.com/facebook";
    public const string TWITTER_LINK = "https://example.com/twitter";
    public const string APP_LINK_IOS = "https://example.com/app-ios";
    public const string APP_LINK_ANDROID = "https://example.com/app-android";
    public const string MORE_APP_LINS = "https://example.com/more-apps";
    public const string COSTUMER_SUPPORT_EMAIL = "support@example.com";
    public const string IAP_ENDLESS_MODE = "endless_mode";
}
