using Android.Runtime;

namespace Net.Selrovio.Androidtranscoder.Format {
	// Metadata.xml XPath interface reference: path="/api/package[@name='net.selrovio.androidtranscoder.format']/interface[@name='MediaFormatStrategy']"
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/format/MediaFormatStrategy", "", "Net.Selrovio.Androidtranscoder.Format.IMediaFormatStrategyInvoker")]
	public interface IMediaFormatStrategy : IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.format']/interface[@name='MediaFormatStrategy']/method[@name='createAudioOutputFormat' and count(parameter)=1 and parameter[1][@type='android.media.MediaFormat']]"
		[global::Android.Runtime.Register ("createAudioOutputFormat", "(Landroid/media/MediaFormat;)Landroid/media/MediaFormat;", "GetCreateAudioOutputFormat_Landroid_media_MediaFormat_Handler:Net.Selrovio.Androidtranscoder.Format.IMediaFormatStrategyInvoker, Xamarin.MP4Transcoder")]
		global::Android.Media.MediaFormat CreateAudioOutputFormat (global::Android.Media.MediaFormat p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.format']/interface[@name='MediaFormatStrategy']/method[@name='createVideoOutputFormat' and count(parameter)=1 and parameter[1][@type='android.media.MediaFormat']]"
		[global::Android.Runtime.Register ("createVideoOutputFormat", "(Landroid/media/MediaFormat;)Landroid/media/MediaFormat;", "GetCreateVideoOutputFormat_Landroid_media_MediaFormat_Handler:Net.Selrovio.Androidtranscoder.Format.IMediaFormatStrategyInvoker, Xamarin.MP4Transcoder")]
		global::Android.Media.MediaFormat CreateVideoOutputFormat (global::Android.Media.MediaFormat p0);

	}

}
