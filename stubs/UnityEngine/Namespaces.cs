// Stand-in for the Unity namespaces the scripts import (UnityEngine.Playables, UI, UIElements, Rendering,
// Unity.VisualScripting): only what they use.
namespace UnityEngine.Playables
{
    public struct Playable { }
    public struct FrameData { }

    public class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
    }
}

// The scripts import these namespaces but use nothing of them.
namespace UnityEngine.UI { public static class Namespace { } }
namespace UnityEngine.UIElements { public static class Namespace { } }
namespace UnityEngine.Rendering { public static class Namespace { } }

namespace Unity.VisualScripting
{
    public static class UnityObjectUtility
    {
        /// <summary>True for null and for a destroyed engine object.</summary>
        public static bool IsUnityNull(this object o) => o == null || (o is UnityEngine.Object u && u == null);
    }
}
