/*
 * Exposes three predefined Java remixer objects to C# as IAudioRemixer values by reading static
 * fields of the Java AudioRemixer type. Each getter reads its field through the shared _members
 * table and wraps the reference it gets back.
 */
using Android.Runtime;

namespace Net.Selrovio.Androidtranscoder.Engine {
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/engine/AudioRemixer", DoNotGenerateAcw=true)]
	public abstract class AudioRemixer : global::Java.Lang.Object {

		/// <summary>
		/// The constructor is internal and the class is abstract, so code outside this assembly can
		/// neither create nor derive from it. It exists only to carry the static fields.
		/// </summary>
		internal AudioRemixer ()
		{
		}

		[global::Android.Runtime.Register ("DOWNMIX")]
		public static global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer Downmix {
			get {
				// The key is the field name, a dot, then the field's JNI type descriptor.
				// TransferLocalRef hands the local reference to the wrapper, which releases it.
				// Every read fetches the field again.
				return global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer> (_members.StaticFields.GetObjectValue ("DOWNMIX.Lnet/selrovio/androidtranscoder/engine/AudioRemixer;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("PASSTHROUGH")]
		public static global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer Passthrough {
			get {
				return global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer> (_members.StaticFields.GetObjectValue ("PASSTHROUGH.Lnet/selrovio/androidtranscoder/engine/AudioRemixer;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("UPMIX")]
		public static global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer Upmix {
			get {
				return global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer> (_members.StaticFields.GetObjectValue ("UPMIX.Lnet/selrovio/androidtranscoder/engine/AudioRemixer;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("net/selrovio/androidtranscoder/engine/AudioRemixer", typeof (AudioRemixer));
	}
}
