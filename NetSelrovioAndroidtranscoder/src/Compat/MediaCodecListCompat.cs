/*
 * Managed binding for a Java codec-list class. The constructor takes a selector, either
 * RegularCodecs (0) or AllCodecs (1), and creates the Java object. FindDecoderForFormat and
 * FindEncoderForFormat send a MediaFormat to Java and return the chosen codec name as a managed
 * string. GetCodecInfos returns the codec descriptions as an array. All three methods are called
 * non-virtually and have no Java-to-managed callbacks, so managed subclasses cannot override them
 * from the Java side.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Net.Selrovio.Androidtranscoder.Compat {
	// Metadata.xml XPath class reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecListCompat']"
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/compat/MediaCodecListCompat", DoNotGenerateAcw=true)]
	public class MediaCodecListCompat : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecListCompat']/field[@name='ALL_CODECS']"
		[Register ("ALL_CODECS")]
		public const int AllCodecs = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecListCompat']/field[@name='REGULAR_CODECS']"
		[Register ("REGULAR_CODECS")]
		public const int RegularCodecs = (int) 0;

		/// <summary>
		/// JNI class handle for this type, resolved through _members.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this class's member table for its JNI lookups.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer says whether this object takes ownership.
		/// </summary>
		protected MediaCodecListCompat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecListCompat']/constructor[@name='MediaCodecListCompat' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register (".ctor", "(I)V", "")]
		public unsafe MediaCodecListCompat (int p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer already exists, so creation is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes the selector unchanged; only 0 and 1 have named constants here.
				__args [0] = new JniArgumentValue (p0);
				// Creates the Java object for GetType(). The handle is set before
				// FinishCreateInstance so the constructor call has a target.
				var __r = _members.InstanceMethods.StartCreateInstance ("(I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(I)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecListCompat']/method[@name='findDecoderForFormat' and count(parameter)=1 and parameter[1][@type='android.media.MediaFormat']]"
		[Register ("findDecoderForFormat", "(Landroid/media/MediaFormat;)Ljava/lang/String;", "")]
		public unsafe string FindDecoderForFormat (global::Android.Media.MediaFormat p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Non-virtual call: the Java base implementation runs even if a subclass overrides
				// the method.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("findDecoderForFormat.(Landroid/media/MediaFormat;)Ljava/lang/String;", this, __args);
				// Converts the Java string to a managed string and releases the local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the MediaFormat reachable until Java has used its handle.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecListCompat']/method[@name='findEncoderForFormat' and count(parameter)=1 and parameter[1][@type='android.media.MediaFormat']]"
		[Register ("findEncoderForFormat", "(Landroid/media/MediaFormat;)Ljava/lang/String;", "")]
		public unsafe string FindEncoderForFormat (global::Android.Media.MediaFormat p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Same call and string conversion as FindDecoderForFormat, for encoders.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("findEncoderForFormat.(Landroid/media/MediaFormat;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecListCompat']/method[@name='getCodecInfos' and count(parameter)=0]"
		[Register ("getCodecInfos", "()[Landroid/media/MediaCodecInfo;", "")]
		public unsafe global::Android.Media.MediaCodecInfo[] GetCodecInfos ()
		{
			try {
				// The method takes no arguments, so null is passed instead of an argument array.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("getCodecInfos.()[Landroid/media/MediaCodecInfo;", this, null);
				// Copies the Java array into a managed MediaCodecInfo array, taking ownership of
				// the local reference.
				return (global::Android.Media.MediaCodecInfo[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Android.Media.MediaCodecInfo));
			} finally {
			}
		}

		/// <summary>
		/// Per-type JNI member table keyed by the Java class name; every member above uses it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/selrovio/androidtranscoder/compat/MediaCodecListCompat", typeof (MediaCodecListCompat));
	}
}
