using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace evdetro.CaldeLin.CameraViewSS
{
    /// <summary>
    /// The app's camera control (MediaPage). The phone's renderer shows the preview, takes the
    /// picture or video when ShutterClicked is raised, and reports back through
    /// RaiseMediaCaptured, RaiseAvailable and the IsBusy and MaxZoom values it sets.
    /// </summary>
    public class CameraViewSS : View
    {
        public static readonly BindableProperty CaptureModeProperty = BindableProperty.Create(nameof(CaptureMode), typeof(CameraCaptureMode), typeof(CameraViewSS), CameraCaptureMode.Default);
        public static readonly BindableProperty FlashModeProperty = BindableProperty.Create(nameof(FlashMode), typeof(CameraFlashMode), typeof(CameraViewSS), CameraFlashMode.Off);
        public static readonly BindableProperty CameraOptionsProperty = BindableProperty.Create(nameof(CameraOptions), typeof(CameraOptions), typeof(CameraViewSS), CameraOptions.Default);
        public static readonly BindableProperty ZoomProperty = BindableProperty.Create(nameof(Zoom), typeof(double), typeof(CameraViewSS), 1d);
        public static readonly BindableProperty MaxZoomProperty = BindableProperty.Create(nameof(MaxZoom), typeof(double), typeof(CameraViewSS), 1d);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(CameraViewSS), false);

        public CameraCaptureMode CaptureMode { get => (CameraCaptureMode)GetValue(CaptureModeProperty); set => SetValue(CaptureModeProperty, value); }
        public CameraFlashMode FlashMode { get => (CameraFlashMode)GetValue(FlashModeProperty); set => SetValue(FlashModeProperty, value); }
        public CameraOptions CameraOptions { get => (CameraOptions)GetValue(CameraOptionsProperty); set => SetValue(CameraOptionsProperty, value); }
        public double Zoom { get => (double)GetValue(ZoomProperty); set => SetValue(ZoomProperty, value); }
        public double MaxZoom { get => (double)GetValue(MaxZoomProperty); set => SetValue(MaxZoomProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }

        public event EventHandler<MediaCapturedEventArgsSS> MediaCaptured;
        public event EventHandler<bool> OnAvailable;
        /// <summary>Raised with the property's name once a change of it has been applied.</summary>
        public event Шифрование0.Событие ElementPropertyChangedEnd;
        /// <summary>For the renderer: take a picture, or start or stop a video, in CaptureMode.</summary>
        public event EventHandler ShutterClicked;

        public void Shutter() => ShutterClicked?.Invoke(this, EventArgs.Empty);

        public void RaiseMediaCaptured(MediaCapturedEventArgsSS args) => MediaCaptured?.Invoke(this, args);

        public void RaiseAvailable(bool available) => OnAvailable?.Invoke(this, available);

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            ElementPropertyChangedEnd?.Invoke(propertyName, "");
        }
    }
}
