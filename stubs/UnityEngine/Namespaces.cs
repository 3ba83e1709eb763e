// Stand-in of the Unity engine: UnityEvent<T0> and UnityAction<T0>, and the namespaces the scripts
// import but use nothing from (an internal placeholder type makes each exist for them).
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call)
        {
            listeners += call;
        }

        public void Invoke(T0 arg0)
        {
            listeners?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.U2D
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Playables
{
    internal static class NamespacePlaceholder
    {
    }
}
