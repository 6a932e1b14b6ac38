// Stand-in for Xamarin.CommunityToolkit (the package is not served here): the popup, its navigation
// extensions, TouchEffect's attached properties, ObservableRangeCollection, MediaElement, AvatarView,
// the camera enums and XCT.Init, with only the members the app uses. A popup is shown by keeping it
// as the current one; ShowPopupAsync completes when the popup is dismissed, as on a phone.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init() { }
    }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// The notification mode is ignored: this stub always raises one Reset, even when nothing
        /// was added, whereas the toolkit raises an Add event carrying the new items and their
        /// start index for the default mode and raises nothing for an empty range. A null
        /// collection fails here in the foreach, not with the toolkit's ArgumentNullException.
        /// </summary>
        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            foreach (var item in collection)
                Items.Add(item);
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}

namespace Xamarin.CommunityToolkit.Core
{
    [TypeConverter(typeof(MediaSourceConverter))]
    public abstract class MediaSource : Element
    {
        public static implicit operator MediaSource(string source) => (FileMediaSource)source;
    }

    public sealed class FileMediaSource : MediaSource
    {
        public string File { get; set; }
        public static implicit operator FileMediaSource(string file) => new FileMediaSource { File = file };
    }

    public sealed class MediaSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => (FileMediaSource)value;
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    using Xamarin.CommunityToolkit.Core;

    public enum CameraCaptureMode { Default, Photo, Video }
    public enum CameraFlashMode { Off, On, Auto, Torch }
    public enum CameraOptions { Default, Front, Rear, External }

    [ContentProperty(nameof(Content))]
    public abstract class BasePopup : VisualElement
    {
        View content;
        /// <summary>The popup's view; it takes the popup's binding context, as on the phone.</summary>
        public View Content
        {
            get => content;
            set
            {
                content = value;
                if (value != null)
                    value.Parent = this;
            }
        }
        public Size Size { get; set; }
        public LayoutOptions HorizontalOptions { get; set; }
        public LayoutOptions VerticalOptions { get; set; }
        internal TaskCompletionSource<object> Result { get; } = new TaskCompletionSource<object>();
        /// <summary>The popup on show; null when none is.</summary>
        public static BasePopup Current { get; internal set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (content != null)
                SetInheritedBindingContext(content, BindingContext);
        }

        public void Dismiss(object result)
        {
            if (Current == this)
                Current = null;
            Result.TrySetResult(result);
        }
    }

    public class Popup<T> : BasePopup { }

    public class Popup : Popup<object> { }

    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement));
        public MediaSource Source { get => (MediaSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        /// <summary>
        /// ShowsPlaybackControls, AutoPlay and Aspect are plain properties in this stub, unlike the
        /// toolkit's bindable properties, so they cannot be targets of a binding.
        /// </summary>
        public bool ShowsPlaybackControls { get; set; }
        public bool AutoPlay { get; set; }
        public Aspect Aspect { get; set; }
        /// <summary>
        /// Stop does nothing in this stub, whereas the toolkit's MediaElement asks the platform
        /// player to stop playback.
        /// </summary>
        public void Stop() { }
    }

    public class AvatarView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(AvatarView));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public double Size { get; set; }
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    using Xamarin.CommunityToolkit.UI.Views;

    public static class NavigationExtensions
    {
        public static void ShowPopup(this INavigation navigation, BasePopup popup) => BasePopup.Current = popup;

        public static Task<object> ShowPopupAsync(this INavigation navigation, Popup popup)
        {
            BasePopup.Current = popup;
            return popup.Result.Task;
        }
    }
}

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>Attached properties of the toolkit's touch effect; a tap runs Command with CommandParameter.</summary>
    public static class TouchEffect
    {
        public static readonly BindableProperty AnimationDurationProperty = BindableProperty.CreateAttached("AnimationDuration", typeof(int), typeof(TouchEffect), 0);
        public static readonly BindableProperty PulseCountProperty = BindableProperty.CreateAttached("PulseCount", typeof(int), typeof(TouchEffect), 0);
        public static readonly BindableProperty NativeAnimationProperty = BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);
        public static readonly BindableProperty NormalBackgroundColorProperty = BindableProperty.CreateAttached("NormalBackgroundColor", typeof(Color), typeof(TouchEffect), Color.Default);
        public static readonly BindableProperty PressedBackgroundColorProperty = BindableProperty.CreateAttached("PressedBackgroundColor", typeof(Color), typeof(TouchEffect), Color.Default);
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null);
        public static readonly BindableProperty AnimationEasingProperty = BindableProperty.CreateAttached("AnimationEasing", typeof(Easing), typeof(TouchEffect), null);

        public static int GetAnimationDuration(BindableObject b) => (int)b.GetValue(AnimationDurationProperty);
        public static void SetAnimationDuration(BindableObject b, int value) => b.SetValue(AnimationDurationProperty, value);
        public static int GetPulseCount(BindableObject b) => (int)b.GetValue(PulseCountProperty);
        public static void SetPulseCount(BindableObject b, int value) => b.SetValue(PulseCountProperty, value);
        public static bool GetNativeAnimation(BindableObject b) => (bool)b.GetValue(NativeAnimationProperty);
        public static void SetNativeAnimation(BindableObject b, bool value) => b.SetValue(NativeAnimationProperty, value);
        public static Color GetNormalBackgroundColor(BindableObject b) => (Color)b.GetValue(NormalBackgroundColorProperty);
        public static void SetNormalBackgroundColor(BindableObject b, Color value) => b.SetValue(NormalBackgroundColorProperty, value);
        public static Color GetPressedBackgroundColor(BindableObject b) => (Color)b.GetValue(PressedBackgroundColorProperty);
        public static void SetPressedBackgroundColor(BindableObject b, Color value) => b.SetValue(PressedBackgroundColorProperty, value);
        public static ICommand GetCommand(BindableObject b) => (ICommand)b.GetValue(CommandProperty);
        public static void SetCommand(BindableObject b, ICommand value) => b.SetValue(CommandProperty, value);
        public static object GetCommandParameter(BindableObject b) => b.GetValue(CommandParameterProperty);
        public static void SetCommandParameter(BindableObject b, object value) => b.SetValue(CommandParameterProperty, value);
        public static Easing GetAnimationEasing(BindableObject b) => (Easing)b.GetValue(AnimationEasingProperty);
        public static void SetAnimationEasing(BindableObject b, Easing value) => b.SetValue(AnimationEasingProperty, value);

        /// <summary>What a tap on the element does.</summary>
        public static void Tap(BindableObject b)
        {
            var command = GetCommand(b);
            var parameter = GetCommandParameter(b);
            if (command?.CanExecute(parameter) == true)
                command.Execute(parameter);
        }
    }
}
