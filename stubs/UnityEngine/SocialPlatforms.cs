// Part of the plain stand-in of the Unity engine API: the social platform namespaces, which the game opens
// but whose types it doesn't use; each holds the one achievement type.

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
    }
}
