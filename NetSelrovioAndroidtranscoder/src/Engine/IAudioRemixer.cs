using Android.Runtime;

namespace Net.Selrovio.Androidtranscoder.Engine {
	// Metadata.xml XPath interface reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='AudioRemixer']"
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/engine/AudioRemixer", "", "Net.Selrovio.Androidtranscoder.Engine.IAudioRemixerInvoker")]
	public interface IAudioRemixer : IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/interface[@name='AudioRemixer']/method[@name='remix' and count(parameter)=2 and parameter[1][@type='java.nio.ShortBuffer'] and parameter[2][@type='java.nio.ShortBuffer']]"
		[global::Android.Runtime.Register ("remix", "(Ljava/nio/ShortBuffer;Ljava/nio/ShortBuffer;)V", "GetRemix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_Handler:Net.Selrovio.Androidtranscoder.Engine.IAudioRemixerInvoker, Xamarin.MP4Transcoder")]
		void Remix (global::Java.Nio.ShortBuffer p0, global::Java.Nio.ShortBuffer p1);

	}

}
