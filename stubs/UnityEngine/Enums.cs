// Stand-in for enums of the Unity 4 engine: SendMessageOptions, RuntimePlatform, NetworkReachability, Space.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum Space
    {
        World = 0,
        Self = 1,
    }
}
