// Stand-in for Xamarin.Essentials, whose netstandard build throws for these calls: they belong to
// the phone. MainThread runs the action; the device members do nothing or pick nothing (the file
// picker gives only what a test has put in FilePicker.Picked); SecureStorage keeps files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public enum DevicePlatform { Unknown, iOS, Android, UWP }

    public class FilePickerFileType
    {
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes) => FileTypes = fileTypes;
        public IDictionary<DevicePlatform, IEnumerable<string>> FileTypes { get; }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }
        public FilePickerFileType FileTypes { get; set; }
    }

    public class FileResult
    {
        public FileResult(string fullPath) { FullPath = fullPath; FileName = Path.GetFileName(fullPath); }
        public string FullPath { get; }
        public string FileName { get; set; }
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    /// <summary>The phone's file picker: here nobody picks, so nothing is returned but the files a test has put in Picked.</summary>
    public static class FilePicker
    {
        public static List<string> Picked { get; } = new List<string>();
        public static Task<FileResult> PickAsync(PickOptions options = null) => Task.FromResult<FileResult>(null);
        public static Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) => Task.FromResult<IEnumerable<FileResult>>(Picked.ConvertAll(p => new FileResult(p)));
    }

    /// <summary>The phone's camera: here no photo or video is taken.</summary>
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync() => Task.FromResult<FileResult>(null);
        public static Task<FileResult> CaptureVideoAsync() => Task.FromResult<FileResult>(null);
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => Task.CompletedTask;
    }

    public static class Vibration
    {
        public static void Vibrate(TimeSpan duration) { }
    }

    /// <summary>
    /// The phone's keystore: here each value is a file of its own in the app's data folder.
    /// </summary>
    public static class SecureStorage
    {
        static string FileOf(string key) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ".securestorage", key);

        public static Task<string> GetAsync(string key) => Task.FromResult(File.Exists(FileOf(key)) ? File.ReadAllText(FileOf(key)) : null);

        public static Task SetAsync(string key, string value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileOf(key)));
            File.WriteAllText(FileOf(key), value ?? throw new ArgumentNullException(nameof(value)));
            return Task.CompletedTask;
        }
    }
}
