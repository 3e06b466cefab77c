using System.Text;
using UnityEngine;

/// <summary>
/// Starts the game's HTTP requests. A POST sends the StringCrypto text as the raw request body.
/// </summary>
public class HttpHelper
{
    public static WWW WWWPost(string url, string body)
    {
        return new WWW(url, Encoding.UTF8.GetBytes(body));
    }

    public static WWW WWWGet(string url)
    {
        return new WWW(url);
    }
}
