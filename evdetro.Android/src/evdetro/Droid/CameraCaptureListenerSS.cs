/*
 * Turns Camera2 capture completion callbacks into an assignable delegate, so callers receive each
 * TotalCaptureResult without subclassing.
 */
using Android.Hardware.Camera2;
using System;

namespace evdetro.Droid;



internal class CameraCaptureListenerSS : CameraCaptureSession.CaptureCallback
{
    public Action<TotalCaptureResult> OnCompleted;

    public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
    {
        OnCompleted?.Invoke(result);
    }


}
