/*
 * Builds server URLs. Each endpoint is stored as an encoded constant, and GetUrl joins a host part
 * to the path part, each passed through StringHelper.SwapChar(…, 0, 1) and StringCrypto.getValue.
 * A non-empty GAME_SERVER_URL environment variable overrides everything. Otherwise test mode picks
 * HOST_TEST, and isBak picks HOST_BAK over HOST. xlWWW flips isBak after request failures and
 * successes, so later calls change host.
 */
using UnityEngine;

public class URLs
{

    /// <summary>
    /// Read on every GetUrl call; xlWWW sets it true after two consecutive failures and false after
    /// any success.
    /// </summary>
    public static bool isBak;

    public static readonly string HTTP = "http";

    //服务器地址和访问端口
    private static readonly string HOST = "UTOinDTrJlTNTiJNcrOiIIRS7c3x4jUmit5RgJdXG5w=";
    /// <summary>
    /// Used in place of HOST while isBak is set.
    /// </summary>
    private static readonly string HOST_BAK = "RWAchWcoZdjns+Q/pD+SNfcs8q+7/3B4W1alyWl/CBk=";
    /// <summary>
    /// Used whenever OSHelper.IsTestMode() is true, whatever isBak holds.
    /// </summary>
    private static readonly string HOST_TEST = "PjUb0M7GRU+jj7049LkVpof1QdjIgHIdSEJtqqDBCkVY7u9gTFrRvfE1tnKHC0lx";

    /// <summary>
    /// Endpoint paths in the same stored form as the hosts, each decoded by the same steps in
    /// GetUrl.
    /// </summary>
    private static readonly string URL_INIT = "I9Kh9B+mGbBVsrdO0GtYZA==";
    private static readonly string URL_UPDATE = "gviZyfcmR20LNKLtVn5W0g==";
    private static readonly string URL_LOGIN = "0mDT/yI5gTLGuUqA0vw+6Q==";
    private static readonly string URL_EXCHANGE = "2J3l8K3ioal9LbAQr9bSNA==";
    private static readonly string URL_MAIL = "4iG37dcYu3vEHVE1zdX0Rg==";
    private static readonly string URL_NOTICE = "diW1YV6c+wjZBDSBu26QZg==";
    private static readonly string URL_LOTTERY = "/KDmJ3ND4hppkbkpEkyEmg==";
    private static readonly string URL_TASK = "WtfusBLxiTJUw+kvebeaew==";
    private static readonly string URL_SIGNIN = "v5iISbUzdcfi6XcZ9awr8g==";
    private static readonly string URL_SHOP = "LWKnKwziYZcY71pT9FoAgg==";
    private static readonly string URL_GET_GIFTS = "D4uRBo4v7ffx1YlocnD+zrZYJ1839RHseOF4dXpK9CA=";
    private static readonly string URL_RANK = "sxAi+mANUeOzSdNWis3Vog==";
    private static readonly string URL_SEND_GAS = "y5Y5Op02dS7bT9Wb3HUxPw==";
    private static readonly string URL_P_MAIL = "zf8jUraOPTsaWR+0Dd4u2g==";
    private static readonly string URL_UPLOAD_SCORE = "b5TE9qilSJaJ3Ui9LICDEv7OkTfecBdEKMoJKaWTmjo=";
    private static readonly string URL_UPLOAD_PREFS = "Msehm6v+82VsC4CDId0m7v7OkTfecBdEKMoJKaWTmjo=";
    private static readonly string URL_FEEDBACK = "paLpw2gNVVkACv+poYXIyg==";
    private static readonly string URL_GET_CAR = "ztLzX452zsn+0zd7uxbyag==";
    private static readonly string URL_GET_RACER = "HxpZ4w/6Gm7LN0aigKY+ObZYJ1839RHseOF4dXpK9CA=";
    private static readonly string URL_POST_DATA = "FdxCG/Xm/AJEvsaquG0cArsCTV7c61BVLvQB7t5OZhg=";
    private static readonly string URL_GET_AWRAD = "tibTSoRVfeAVfRvWTeYF07ZYJ1839RHseOF4dXpK9CA=";

    public static string GetInitUrl()
    {
        return GetUrl(URL_INIT);
    }

    public static string GetUpdateUrl()
    {
        return GetUrl(URL_UPDATE);
    }

    public static string GetLoginUrl()
    {
        return GetUrl(URL_LOGIN);
    }

    /// <summary>
    /// With the override set, the constant is only URI-escaped, not decoded, and trailing slashes
    /// are trimmed so exactly one '/' separates base and path. Without it, test mode is checked
    /// before isBak.
    /// </summary>
    public static string GetUrl(string urlConstant)
    {
        string localServer = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (!string.IsNullOrEmpty(localServer)) return localServer.TrimEnd('/') + "/" + System.Uri.EscapeDataString(urlConstant);
        string urlC = StringHelper.SwapChar(urlConstant, 0, 1);
		string host = string.Empty;
        if (OSHelper.IsTestMode())
        {
			host = StringHelper.SwapChar (HOST_TEST, 0, 1);
			return StringCrypto.getValue (host) + StringCrypto.getValue (urlC);
        }
        if (isBak)
        {
            host = StringHelper.SwapChar (HOST_BAK, 0, 1);
        }
        else
        {
            host = StringHelper.SwapChar (HOST, 0, 1);
        }
		return StringCrypto.getValue (host) + StringCrypto.getValue (urlC);
    }

    public static string GetExchangeUrl()
    {
        return GetUrl(URL_EXCHANGE);
    }

    public static string GetMailUrl() 
	{
		return GetUrl(URL_MAIL);
    }

    public static string GetNoticeUrl()
    {
        return GetUrl(URL_NOTICE);
    }

    public static string GetLottery()
    {
        return GetUrl(URL_LOTTERY);
    }

    public static string GetTaskUrl()
    {
        return GetUrl(URL_TASK);
    }

    public static string GetSignInURL()
    {
        return GetUrl(URL_SIGNIN);
    }

    public static string GetShopUrl()
    {
        return GetUrl(URL_SHOP);
    }

    public static string GetRankUrl()
    {
        return GetUrl(URL_RANK);
    }

    public static string GetSendGasUrl()
    {
        return GetUrl(URL_SEND_GAS);
    }

    /// <summary>
    /// This, GetUploadScoreUrl and GetGiftsUrl are instance methods and need a URLs object.
    /// GetUploadScore is the static form of GetUploadScoreUrl.
    /// </summary>
    public string GetProcessMailUrl()
    {
        return GetUrl(URL_P_MAIL);
    }

    public string GetUploadScoreUrl()
    {
        return GetUrl(URL_UPLOAD_SCORE);
    }

    public static string GetUpdatePrefsUrl()
    {
        return GetUrl(URL_UPLOAD_PREFS);
    }

    public string GetGiftsUrl()
    {
        return GetUrl(URL_GET_GIFTS);
    }

    public static string GetFeedBackUrl()
    {
        return GetUrl(URL_FEEDBACK);
    }

    public static string GetCarUrl()
    {
        return GetUrl(URL_GET_CAR);
    }

    public static string GetRacerUrl()
    {
        return GetUrl(URL_GET_RACER);
    }

    public static string GetUploadDataUrl() 
    {
        return GetUrl(URL_POST_DATA);
    }

    public static string GetUploadScore() 
    {
        return GetUrl(URL_UPLOAD_SCORE);
    }
    public static string GetAwardUrl()
    {
        return GetUrl(URL_GET_AWRAD);
    }
}
