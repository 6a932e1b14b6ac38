/*
 * Forwards the outcome of Camera2 session configuration to two assignable delegates, so callers
 * can handle success and failure inline.
 */
using Android.Content;
using System;

namespace evdetro.Droid;

internal class CameraCaptureStateListenerSS : Android.Hardware.Camera2.CameraCaptureSession.StateCallback
{
	public Action<Android.Hardware.Camera2.CameraCaptureSession> OnConfigureFailedAction;
    public Action<Android.Hardware.Camera2.CameraCaptureSession> OnConfiguredAction;

    public override void OnConfigureFailed(Android.Hardware.Camera2.CameraCaptureSession session)
    {
		// If no delegate is assigned, the null-conditional call does nothing for either outcome.
		OnConfigureFailedAction?.Invoke(session);
    }

    public override void OnConfigured(Android.Hardware.Camera2.CameraCaptureSession session)
    {
        OnConfiguredAction?.Invoke(session);
    }
}
