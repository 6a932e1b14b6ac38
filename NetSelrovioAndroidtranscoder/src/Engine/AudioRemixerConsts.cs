/*
 * Keeps the older AudioRemixerConsts name usable: it inherits the static Downmix, Passthrough and
 * Upmix getters, and the Obsolete attribute points callers to AudioRemixer.
 */
using System;
using Android.Runtime;

namespace Net.Selrovio.Androidtranscoder.Engine {
	// Metadata.xml XPath class reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioRemixer.Consts']"
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/engine/AudioRemixer", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'AudioRemixer' type. This type will be removed in a future release.")]
	public abstract class AudioRemixerConsts : global::Net.Selrovio.Androidtranscoder.Engine.AudioRemixer {

		private AudioRemixerConsts ()
		{
		}
	}
}
