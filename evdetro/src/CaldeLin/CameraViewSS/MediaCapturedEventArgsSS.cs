/*
 * Carries the result of a capture (a file path, raw image bytes and a rotation) and builds the
 * Image and Video sources lazily on first access. Image prefers the bytes over the path, and Video
 * is built only from a non-empty path.
 */
using System;
using System.IO;

using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;

namespace evdetro.CaldeLin.CameraViewSS
{
    public class MediaCapturedEventArgsSS : EventArgs
    {
        private readonly string path;
        private readonly Lazy<ImageSource> imageSource;
        private readonly Lazy<FileMediaSource> mediaSource;


        public MediaCapturedEventArgsSS(string path = default, byte[] imageData = default, double rotation = 0.0)
        {
            this.path = path;
            Rotation = rotation;
            ImageData = imageData;

            imageSource = new Lazy<ImageSource>(GetImageSource);
            mediaSource = new Lazy<FileMediaSource>(GetMediaSource);
        }

        public byte[] ImageData { get; }
        public double Rotation { get; }

        public ImageSource Image => imageSource.Value;
        public FileMediaSource Video => mediaSource.Value;

        private ImageSource GetImageSource()
        {
            // Bytes win over the path. The stream factory creates a new MemoryStream over the same
            // array each time the source is read.
            if (ImageData != default)
                return ImageSource.FromStream(() => new MemoryStream(ImageData));
            else
                return !string.IsNullOrEmpty(path) ? path : default;
        }

        private FileMediaSource GetMediaSource()
        {
            // A non-empty path converts implicitly to a FileMediaSource; otherwise Video is null.
            if (path != default && !string.IsNullOrEmpty(path))
                return path;

            return default;
        }
    }
}
