/*
 * Transcodes a video to a 720p output with Xamarin.MP4Transcoder and returns the output file;
 * errors propagate from the await.
 */
using System;
using Java.IO;
using Xamarin.MP4Transcoder;

namespace evdetro.Droid
{
    public class VideoConverter
    {
        public VideoConverter() { }

        public static async System.Threading.Tasks.Task<File> ConvertFileAsync(string NameFileInput, System.Action<string> logger = null, System.Action<int, int> onProgress = null)
        {
            var inputFile = new File(NameFileInput);
            // The output sits beside the input: /x/a.mp4 becomes /x/a.mp4.mpg.
            var ouputFile = new File(inputFile.CanonicalPath + ".mpg");
            ouputFile.DeleteOnExit();

            var transcoder = Transcoder.For720pFormat(2000000);

            // A progress of 0.257 is reported as (25, 100).
            await transcoder.ConvertAsync(inputFile, ouputFile, progress => { onProgress?.Invoke((int)(progress * 100), 100); });

            return ouputFile;
        }
    }
}
