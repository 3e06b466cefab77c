/// <summary>
/// Build switches for where the race reads its design-time configs. Web: files downloaded to the
/// config folder on disk (LoadLevelAsyncAuto fetches them first). Resource: text assets under
/// Resources. With neither set no config is read.
/// </summary>
public static class ComplieSetting
{
    public const bool FetchConfigFromWeb = false;
    public const bool FetchConfigFromResource = true;
}
