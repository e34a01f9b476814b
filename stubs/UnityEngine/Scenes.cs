// Stand-in for UnityEngine.SceneManagement and UnityEngine.Analytics: a scene is a builder that the
// host registers under its name, loaded at the end of the frame; analytics events are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending.Add((sceneName, mode));
    }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void Custom(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("analytics " + customEventName + " " + string.Join(" ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
    }
}
