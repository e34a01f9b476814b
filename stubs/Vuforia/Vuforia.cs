// Stand-in for the Vuforia AR SDK. The AR camera is a device: the host tells it what it sees (a cloud
// target's metadata, a surface point, a light estimate) and it calls back as the SDK does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Vuforia
{
    public class VuforiaRuntime
    {
        public static VuforiaRuntime Instance { get; } = new VuforiaRuntime();
        /// <summary>
        /// Does nothing in this stub; in Vuforia it starts the engine's initialisation.
        /// </summary>
        public void InitVuforia() { }
    }

    public class ImageTargetBehaviour : MonoBehaviour { }

    public interface ICloudRecoEventHandler
    {
        void OnInitialized(TargetFinder targetFinder);
        void OnInitError(TargetFinder.InitState initError);
        void OnUpdateError(TargetFinder.UpdateState updateError);
        void OnStateChanged(bool scanning);
        void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult);
    }

    public class CloudRecoBehaviour : MonoBehaviour
    {
        readonly List<ICloudRecoEventHandler> handlers = new List<ICloudRecoEventHandler>();
        bool scanning = true;

        public bool CloudRecoEnabled
        {
            get => scanning;
            set
            {
                scanning = value;
                handlers.ToList().ForEach(h => h.OnStateChanged(value));
            }
        }

        public void RegisterEventHandler(ICloudRecoEventHandler handler)
        {
            handlers.Add(handler);
            handler.OnInitialized(TrackerManager.Instance.GetTracker<ObjectTracker>().TargetFinder);
            handler.OnStateChanged(scanning);
        }

        // The camera recognised a cloud target with this metadata.
        internal void Recognise(string metadata)
        {
            if (scanning) handlers.ToList().ForEach(h => h.OnNewSearchResult(new TargetFinder.TargetSearchResult { MetaData = metadata }));
        }
    }

    public class TargetFinder
    {
        public enum InitState { INIT_SUCCESS, INIT_ERROR_NO_NETWORK_CONNECTION }
        public enum UpdateState { UPDATE_SUCCESS, UPDATE_ERROR_NO_NETWORK_CONNECTION }

        public class TargetSearchResult
        {
            public string MetaData { get; internal set; }
        }

        /// <summary>
        /// Does nothing here, unlike Vuforia, where it removes the targets tracked from cloud
        /// results.
        /// </summary>
        public void ClearTrackables(bool destroyGameObjects) { }

        public ImageTargetBehaviour EnableTracking(TargetSearchResult result, GameObject gameObject)
        {
            gameObject.SetActive(true);
            return gameObject.GetComponent<ImageTargetBehaviour>();
        }
    }

    public abstract class Tracker { }

    public class ObjectTracker : Tracker
    {
        public TargetFinder TargetFinder { get; } = new TargetFinder();
    }

    public class IlluminationManager
    {
        public float? AmbientIntensity { get; internal set; }
        public float? AmbientColorTemperature { get; internal set; }
    }

    public class StateManager
    {
        readonly IlluminationManager illumination = new IlluminationManager();
        public IlluminationManager GetIlluminationManager() => illumination;
    }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; } = new TrackerManager();
        readonly ObjectTracker objectTracker = new ObjectTracker();
        readonly StateManager stateManager = new StateManager();
        public T GetTracker<T>() where T : Tracker => objectTracker as T;
        public StateManager GetStateManager() => stateManager;
    }

    public class HitTestResult
    {
        public Vector3 Position { get; internal set; }
        public Quaternion Rotation { get; internal set; }
    }

    public class HitTestEvent : UnityEvent<HitTestResult> { }

    public class PlaneFinderBehaviour : MonoBehaviour
    {
        // The surface the camera sees now, or null.
        internal static HitTestResult surface;

        public HitTestEvent OnAutomaticHitTest;
        public HitTestEvent OnInteractiveHitTest;
        public GameObject PlaneIndicator;

        public bool SurfaceFound => surface != null;
        public void ResetSurface() => surface = null;

        void Update()
        {
            if (surface != null) OnAutomaticHitTest.Invoke(surface);
        }

        public void PerformHitTest(Vector2 screenPosition)
        {
            // The screen position is ignored, so any tap hits the one stored surface, whereas
            // Vuforia tests what lies under that point.
            if (surface != null) OnInteractiveHitTest.Invoke(surface);
        }
    }
}
