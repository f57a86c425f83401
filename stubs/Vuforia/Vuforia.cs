// Stand-in for the Vuforia AR engine and camera: trackables whose status the host sets, the
// abstract behaviours the project's scripts extend, the AR controller's started and pause
// callbacks (fired by the host), the camera's focus mode, and the behaviour component factory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new();

        public string TrackableName { get; internal set; }
        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler) => handlers.Add(trackableEventHandler);

        /// <summary>The camera sees the target in a new status: each handler is told (previous, new).</summary>
        public void SetStatus(Status status)
        {
            var previous = CurrentStatus;
            CurrentStatus = status;
            foreach (var h in handlers.ToList()) h.OnTrackableStateChanged(previous, status);
        }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour
    {
    }

    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour
    {
    }

    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour
    {
    }

    public interface IBehaviourComponentFactory
    {
        ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class FactorySetter : Attribute
    {
    }

    public static class BehaviourComponentFactory
    {
        public static IBehaviourComponentFactory Instance { get; set; }

        /// <summary>Makes a scene's image target, its behaviour put on through the registered factory.</summary>
        public static ImageTargetAbstractBehaviour CreateImageTarget(string name)
        {
            var target = Instance.AddImageTargetBehaviour(new GameObject(name));
            target.TrackableName = name;
            return target;
        }
    }

    public class VuforiaARController
    {
        readonly List<Action> started = new();
        readonly List<Action<bool>> paused = new();

        public static VuforiaARController Instance { get; } = new();

        public void RegisterVuforiaStartedCallback(Action callback) => started.Add(callback);
        public void RegisterOnPauseCallback(Action<bool> callback) => paused.Add(callback);
        public void UnregisterVuforiaStartedCallback(Action callback) => started.Remove(callback);
        public void UnregisterOnPauseCallback(Action<bool> callback) => paused.Remove(callback);

        public void Start()
        {
            foreach (var c in started.ToList()) c();
        }

        public void Pause(bool pause)
        {
            foreach (var c in paused.ToList()) c(pause);
        }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; } = new();
        public FocusMode? focusMode;

        public bool SetFocusMode(FocusMode mode)
        {
            focusMode = mode;
            Debug.Log("Camera focus mode: " + mode);
            return true;
        }
    }
}
