/*
 * Runs a camera screen that takes a photo on a short tap of the shutter button and records video
 * when the button is held. Press starts a background timer, and Clicked or the video button's
 * Released clear the shared ЕстьКасание flag, so how long the touch lasted picks the mode.
 * Captured media goes to the bound MediaViewModel for preview. PageClosedTask lets a caller await
 * the page's closing.
 */
using evdetro.Data;
using evdetro.Services;
using evdetro.ViewModels;
using Шифрование0;
using KlientDB;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;
using evdetro.CaldeLin.CameraViewSS;

namespace evdetro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MediaPage : ContentPage
	{
		/// <summary>
		/// Set by the shutter Press handler and cleared by Clicked, the video Released handler or
		/// the recording loop; the background timer and the recording loop read it to see if the
		/// finger is still down.
		/// </summary>
		bool ЕстьКасание = false;
		/// <summary>
		/// Camera zoom captured when a pinch starts; each pinch step is scaled by it.
		/// </summary>
		public double zoom;
		public double текуцийZoom;


		public MediaPage()
		{
			InitializeComponent();

			// Created before any handler can complete it, so PageClosedTask is never null.
			tcs = new TaskCompletionSource<bool>();
			zoomLabel.Text = string.Format("Zoom: {0}", zoomSlider.Value);
			// A capture-mode change raised here after a long press is what starts recording once
			// the camera has switched to video.
			cameraView.ElementPropertyChangedEnd += СвойствоИзменено;

		}

		/// <summary>
		/// Starts recording only when the long press flag is set and the changed property is
		/// CaptureMode, so other property changes are ignored.
		/// </summary>
		void СвойствоИзменено(string ответ, string ошибка)
		{
			var ВМедиа = BindingContext as MediaViewModel;
			if (ВМедиа.ДлительноеНажатие && ответ == "CaptureMode")
				ЗапуститьЗапись();
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// TrySetResult is used because PopAwaitableAsync also completes the task; the second
			// call then returns false instead of throwing.
			tcs.TrySetResult(true);
		}

		public Task PageClosedTask
		{
			get { return tcs.Task; }
		}

		TaskCompletionSource<bool> tcs { get; set; }

		public async Task PopAwaitableAsync()
		{
			await this.Navigation.PopAsync();
			// Когда страница выталкивается, мы устанавливаем выполнение задачи, которая была прослушана.
			tcs.TrySetResult(true);
		}

		private void ZoomSlider_ValueChanged(object sender, ValueChangedEventArgs e)
		{
			cameraView.Zoom = (float)zoomSlider.Value;
			zoomLabel.Text = String.Format("Zoom: {0}"
				, Math.Round(zoomSlider.Value));
		}

		private void VideoSwitch_Toggled(object sender, ToggledEventArgs e)
		{
			bool val = e.Value;
			if (val)
			{
				cameraView.CaptureMode = CameraCaptureMode.Video;
			}
			else
			{
				cameraView.CaptureMode = CameraCaptureMode.Photo;
			}
			// The PIN element is hidden while in video mode and shown again in photo mode.
			PIN.IsVisible = !val;
		}

		private void FrontCameraSwitch_Toggled(object sender, ToggledEventArgs e)
		{
			cameraView.CameraOptions = e.Value ? CameraOptions.Front : CameraOptions.Rear;
		}

		private void FlashSwitch_Toggled(object sender, ToggledEventArgs e)
		{
			cameraView.FlashMode = e.Value ? CameraFlashMode.On : CameraFlashMode.Off;
		}

		private void DoCameraThings_Clicked(object sender, EventArgs e)
		{

			var ТекБайндинг = (BindingContext as MediaViewModel);
			// A tap ends any long press, so a later CaptureMode change will not start recording.
			ТекБайндинг.ДлительноеНажатие = false;
			// If the flag is already cleared, the long press path has taken over and no photo is
			// taken.
			if (!ЕстьКасание)
				return;
			ЕстьКасание = false;
			if (cameraView.CaptureMode == CameraCaptureMode.Photo)
				cameraView.FlashMode = CameraFlashMode.Auto;

			SQLiteBase.ClicKey();
			cameraView.Shutter();
		}


		private void ОпределениеДлительногоНажатия()
		{
			// The loop sleeps four times of 100 ms, so a touch counts as a long press after about
			// 400 ms.
			var i = 0;
			do
			{
				System.Threading.Thread.Sleep(100);
				i += 1;
			} while (i <= 3);

			if (!ЕстьКасание)
				return;


			var ТекельментБаиндинг = (BindingContext as MediaViewModel);
			ТекельментБаиндинг.ДлительноеНажатие = true;
			MainThread.BeginInvokeOnMainThread(() =>
			{
				SQLiteBase.ClicKey();
				// If the camera is already in video mode recording starts at once; otherwise
				// changing the mode raises the property event, and СвойствоИзменено starts
				// recording.
				if (cameraView.CaptureMode == CameraCaptureMode.Video)
					ЗапуститьЗапись();
				else
					cameraView.CaptureMode = CameraCaptureMode.Video;
			});

		}

		/// <summary>
		/// Polls every 100 ms until the camera is in video mode, then posts one Shutter call to the
		/// main thread and switches the panels to the recording layout. ИдетРасчет is set by the
		/// posted action and blocks further posts until it is reset below. The loop ends when the
		/// touch flag clears or a shutter call has been made; once ii passes 10, the posted action
		/// clears the touch flag. The result tells whether recording was started.
		/// </summary>
		private bool ЗапуститьЗапись()
		{
			bool efwef = false;
			var ТекельментБаиндинг = (BindingContext as MediaViewModel);
			ТекельментБаиндинг.ДлительноеНажатие = true;
			int ii = 0;
			bool ИдетРасчет = false;
			while (true)
			{
				if (cameraView.CaptureMode != CameraCaptureMode.Video)
				{
					System.Threading.Thread.Sleep(100);
					continue;
				}

				if (ИдетРасчет)
				{
					System.Threading.Thread.Sleep(100);
					continue;
				}


				MainThread.BeginInvokeOnMainThread(() =>
				{

					ИдетРасчет = true;
					if (!cameraView.IsBusy)
					{
						cameraView.Shutter();

						if (!cameraView.IsBusy)
							ii++;

						panelControl.IsVisible = false;
						stackView.IsVisible = false;
						stackCameraVidio.IsVisible = true;

						doCameraThingsVideo.IsEnabled = true;

						efwef = true;

					}
					if (ii > 10)
						ЕстьКасание = false;

				});

				if (!ЕстьКасание)
					return efwef;

				if (efwef)
					return efwef;
				ИдетРасчет = false;

				ii += 1;
				System.Threading.Thread.Sleep(100);
			}
		}

		private void Cancel_Clicked(object sender, EventArgs e)
		{
			cameraView.CaptureMode = CameraCaptureMode.Photo;
			panelControl.IsVisible = true;
			stackView.IsVisible = false;
			stackCameraVidio.IsVisible = false;
			stackCameraView.IsVisible = true;

			doCameraThingsVideo.IsEnabled = false;
			var ТекБайндинг = (BindingContext as MediaViewModel);
			// Deletes the recorded file only when a non-empty path is stored and the file exists,
			// so cancelling a photo does nothing to disk.
			if (ТекБайндинг.ТекущийФайл != null && ТекБайндинг.ТекущийФайл != "")
			{
				var файл = new FileInfo(ТекБайндинг.ТекущийФайл);
				if(файл.Exists)
					файл.Delete();
			}
		}

		private void PhotoFrontTil_Clicked(object sender, EventArgs e)
		{
			cameraView.CameraOptions = cameraView.CameraOptions == CameraOptions.Rear ?
					CameraOptions.Front : CameraOptions.Rear;
		}

		private void DoCameraThings_Press(object sender, EventArgs e)
		{
			// Ignores repeated Press events while a touch is already being timed, so only one
			// background timer runs.
			if (ЕстьКасание)
				return;

			ЕстьКасание = true;
			Task.Run(() => ОпределениеДлительногоНажатия());
		}


		private void DoCameraVideo_Released(object sender, EventArgs e)
		{
			if (!ЕстьКасание)
				return;
			ЕстьКасание = false;
			// The second Shutter call on the video button stops the recording started by
			// ЗапуститьЗапись.
			cameraView.Shutter();

			stackCameraView.IsVisible = false;
			stackView.IsVisible = false;
		}

		private void DoCamera_End(object sender, EventArgs e)
		{
		}


		private void DoCameraThings_Released(object sender, EventArgs e)
		{

		}

		private void CameraView_OnAvailable(object sender, bool e)
		{
			if (e)
			{
				zoomSlider.Value = cameraView.Zoom;
				var maxZoom = cameraView.MaxZoom;

				// The slider is capped at the camera's MaxZoom only when that is above both the
				// minimum and the current value; otherwise the maximum becomes minimum plus one.
				if (maxZoom > zoomSlider.Minimum && maxZoom > zoomSlider.Value)
					zoomSlider.Maximum = maxZoom;
				else
					zoomSlider.Maximum = zoomSlider.Minimum + 1;
			}

			doCameraThings.IsEnabled = e;
			zoomSlider.IsEnabled = e;
		}

		public async void CameraView_MediaCaptured(object sender, MediaCapturedEventArgsSS e)
		{
			switch (cameraView.CaptureMode)
			{
				case CameraCaptureMode.Photo:
				default:
					(BindingContext as MediaViewModel).Режим = "Просмотр";
					previewVideo.IsVisible = false;
					stackView.IsVisible = true;
					PIN.IsVisible = true;
					stackCameraView.IsVisible = false;
					stackCameraVidio.IsVisible = false;
					panelControl.IsVisible = false;


					// The bytes are turned into a picture at the view model's quality, then
					// rotated 90 degrees.
					var len = e.ImageData.Length;
					cameraView.FlashMode = CameraFlashMode.Off;
					(this.BindingContext as MediaViewModel).ТекущаяКартинка =
						Картинка<Картинка>.ПолучитьКартинку(e.ImageData, (BindingContext as MediaViewModel).Качество);


					((BindingContext as MediaViewModel).ТекущаяКартинка as Картинка).Повернуть90(false);

					(this.BindingContext as MediaViewModel).РежимВидеоСъемки = false;
					break;

				case CameraCaptureMode.Video:
					(BindingContext as MediaViewModel).Режим = "Просмотр";

					Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
					{
						stackCameraView.IsVisible = false;
						stackCameraVidio.IsVisible = false;
						PIN.IsVisible = false;
						stackView.IsVisible = true;

						// The first frame of the video becomes the preview picture, and ТипМедиа
						// "1" marks it as video.
						var кадр = DependencyService.Get<ISS>().ПолучитьПервыйКадрВидео(e.Video.File);
						(this.BindingContext as MediaViewModel).ТекущийФайл = e.Video.File;
						(this.BindingContext as MediaViewModel).ТекущаяКартинка = кадр;
						(this.BindingContext as MediaViewModel).ТекущаяКартинка.ТипМедиа = "1";

						// The ID is the 36 characters after "VID_" in the file path; if "VID_"
						// starts at index 10, characters 14 to 49 are taken.
						var инд = (this.BindingContext as MediaViewModel).ТекущийФайл.IndexOf("VID_");
						(this.BindingContext as MediaViewModel).ТекущаяКартинка.ID = (this.BindingContext as MediaViewModel).ТекущийФайл.Substring(инд + 4 ,36);
						previewVideo.Source = e.Video;
						(this.BindingContext as MediaViewModel).РежимВидеоСъемки = true;
						previewVideo.IsVisible = true;
						previewVideo.AutoPlay = false;
						previewVideo.Stop();

					});

					break;

			}
		}

		private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
		{
			if(e.Status == GestureStatus.Started)
			{
				zoom = cameraView.Zoom;
				текуцийZoom = zoom;
				zoomLabel1.IsVisible = true;
			}
			else if(e.Status == GestureStatus.Completed)
			{
				zoomLabel1.IsVisible = false;
			}
			else if (e.Status == GestureStatus.Running)
			{
				// Each step adds the scale change times the starting zoom: with zoom 2 and scale
				// 1.5 the value grows by 1.0, and the result is kept between 1 and 10.
				текуцийZoom = текуцийZoom + (e.Scale - 1) * zoom;
				if (текуцийZoom > 10)
					текуцийZoom = 10;
				if (текуцийZoom < 1)
					текуцийZoom = 1;

				cameraView.Zoom = текуцийZoom;
				zoomLabel1.Text = String.Format("Х " + текуцийZoom.ToString("0.0"));
			}
		}
	}
}
