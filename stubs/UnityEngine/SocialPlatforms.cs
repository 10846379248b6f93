// Part of the plain stand-in of the Unity engine API: the social platform namespaces, which the game opens
// but whose types it doesn't use; each holds the one achievement type.

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Achievement : IAchievement { }
}
