// Stand-in for the UnityEngine sub-namespaces the game imports without using any of their types (SceneManagement, Assertions, SocialPlatforms, SocialPlatforms.GameCenter): they only have to exist.
namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal static class NamespaceMarker
    {
    }
}
