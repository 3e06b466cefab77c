/// <summary>
/// Debug switches of the road, read from DebugIni.txt after yyDebugConfig.
/// </summary>
public class yyDebugRoadHantanWD
{
	/// <summary>
	/// Nothing in the race reads a road debug switch besides those yyDebugConfig loads from
	/// [RoadGen], so there is nothing more to take from the file.
	/// </summary>
	public static void LoadConfigInfos()
	{
	}
}
