using Android.Runtime;

namespace Net.Selrovio.Androidtranscoder.Engine {
	// Metadata.xml XPath interface reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']"
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/engine/TrackTranscoder", "", "Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoderInvoker")]
	public interface ITrackTranscoder : IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='release' and count(parameter)=0]"
		[global::Android.Runtime.Register ("release", "()V", "GetReleaseHandler:Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoderInvoker, Xamarin.MP4Transcoder")]
		void Release ();
		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='setup' and count(parameter)=0]"
		[global::Android.Runtime.Register ("setup", "()V", "GetSetupHandler:Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoderInvoker, Xamarin.MP4Transcoder")]
		void Setup ();
		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='stepPipeline' and count(parameter)=0]"
		[global::Android.Runtime.Register ("stepPipeline", "()Z", "GetStepPipelineHandler:Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoderInvoker, Xamarin.MP4Transcoder")]
		bool StepPipeline ();

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='getDeterminedFormat' and count(parameter)=0]"
		global::Android.Media.MediaFormat DeterminedFormat {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='getDeterminedFormat' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getDeterminedFormat", "()Landroid/media/MediaFormat;", "GetGetDeterminedFormatHandler:Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoderInvoker, Xamarin.MP4Transcoder")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='isFinished' and count(parameter)=0]"
		bool IsFinished {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='isFinished' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isFinished", "()Z", "GetIsFinishedHandler:Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoderInvoker, Xamarin.MP4Transcoder")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='getWrittenPresentationTimeUs' and count(parameter)=0]"
		long WrittenPresentationTimeUs {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='TrackTranscoder']/method[@name='getWrittenPresentationTimeUs' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getWrittenPresentationTimeUs", "()J", "GetGetWrittenPresentationTimeUsHandler:Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoderInvoker, Xamarin.MP4Transcoder")] get;
		}

	}

}
