/*
 * Keeps the Vuforia camera in continuous autofocus by setting that mode once Vuforia starts and
 * again each time the app resumes from pause.
 */
using UnityEngine;
using Vuforia;


// 自动调焦挂载在AR相机上
public class ARCameraAutoFocus : MonoBehaviour
{
	void Start()
	{
		VuforiaARController vuforia = VuforiaARController.Instance;

		vuforia.RegisterVuforiaStartedCallback(OnVuforiaStarted);

		vuforia.RegisterOnPauseCallback(OnPaused);
	}

	void OnDestroy()
	{
		// Unregistering stops the singleton from calling back into this destroyed component.
		VuforiaARController.Instance.UnregisterVuforiaStartedCallback(OnVuforiaStarted);
		VuforiaARController.Instance.UnregisterOnPauseCallback(OnPaused);
	}

	private void OnVuforiaStarted()
    {
		//开启自动调焦
		CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
	}
	private void OnPaused(bool paused)
    {
		if (!paused)
        {// Resumed,
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }
    }
}
