// Stand-in for Vuforia's camera device and video background renderer (plain, for running the scripts off-device).
using System;
using System.Collections.Generic;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance { get; private set; } = new CameraDevice();

        // What the device has (host-set) and what the app did with it (host-read).
        public bool hasFrontCamera = true, hasBackCamera = true, hasFlash = true;
        public List<FocusMode> focusModes = new List<FocusMode>((FocusMode[])Enum.GetValues(typeof(FocusMode)));
        public CameraDirection direction;
        public FocusMode focusMode;
        public bool torch, started;

        public static void ResetDevice() { Instance = new CameraDevice(); }

        public bool Init(CameraDirection cameraDirection)
        {
            if (!(cameraDirection == CameraDirection.CAMERA_FRONT ? hasFrontCamera : hasBackCamera)) return false;
            direction = cameraDirection;
            return true;
        }

        public void Deinit() { }
        public bool Start() { return started = true; }
        public void Stop() { started = false; }

        public bool SetFlashTorchMode(bool on)
        {
            if (!hasFlash) return false;
            torch = on;
            return true;
        }

        public bool SetFocusMode(FocusMode mode)
        {
            if (!focusModes.Contains(mode)) return false;
            focusMode = mode;
            return true;
        }
    }

    public class VuforiaRenderer
    {
        public enum VideoBackgroundReflection { DEFAULT, ON, OFF }

        public struct VideoBackgroundConfig
        {
            public VideoBackgroundReflection reflection;
        }

        public static VuforiaRenderer Instance { get; internal set; } = new VuforiaRenderer();

        VideoBackgroundConfig config;

        public VideoBackgroundConfig GetVideoBackgroundConfig() { return config; }
        public void SetVideoBackgroundConfig(VideoBackgroundConfig backgroundConfig) { config = backgroundConfig; }
    }
}
