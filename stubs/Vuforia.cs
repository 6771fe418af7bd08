// Stand-in for Vuforia, the AR camera SDK; there is no camera here. Initializing it succeeds at once,
// and an image target counts as tracked while Vuforia has started.
using UnityEngine;

namespace Vuforia
{
    public class VuforiaBehaviour : MonoBehaviour
    {
        public static VuforiaBehaviour Instance { get; private set; }

        void Awake() => Instance = this;
    }

    public class VuforiaRuntime
    {
        public enum InitState { NOT_INITIALIZED, INITIALIZING, INITIALIZED }

        public static VuforiaRuntime Instance { get; private set; } = new VuforiaRuntime();

        public InitState InitializationState { get; private set; }

        public void InitVuforia() => InitializationState = InitState.INITIALIZED;

        /// <summary>The host's side: a new start, with Vuforia not yet initialized.</summary>
        public static void Reset()
        {
            Instance = new VuforiaRuntime();
            CameraDevice.Instance = new CameraDevice();
        }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; internal set; } = new CameraDevice();

        public FocusMode CurrentFocusMode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            CurrentFocusMode = mode;
            return true;
        }
    }

    public class VuforiaARController
    {
        public static VuforiaARController Instance { get; } = new VuforiaARController();

        /// <summary>Initialized, and the VuforiaBehaviour enabled.</summary>
        public bool HasStarted => VuforiaRuntime.Instance.InitializationState == VuforiaRuntime.InitState.INITIALIZED
            && VuforiaBehaviour.Instance != null && VuforiaBehaviour.Instance.enabled;
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }

        public Status CurrentStatus => VuforiaARController.Instance.HasStarted ? Status.TRACKED : Status.NO_POSE;
    }

    public class ImageTargetBehaviour : TrackableBehaviour { }
}
