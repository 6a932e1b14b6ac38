/*
 * Lets C# create and drive a Java audio track transcoder, and lets C# subclasses override its
 * members. Each public member forwards to the matching Java method through the shared _members
 * table, keyed by method name and JNI signature. For each member, a static cached delegate and an
 * n_ callback form the reverse path. The Register attribute names the handler getter, and the
 * callback finds the managed peer and calls the C# member, which may be an override. The class
 * also implements ITrackTranscoder, so it can stand wherever that interface is expected.
 */
using System;
using Android.Runtime;

namespace Net.Selrovio.Androidtranscoder.Engine {
	[global::Android.Runtime.RegisterAttribute ("net/selrovio/androidtranscoder/engine/AudioTrackTranscoder", DoNotGenerateAcw=true)]
	public class AudioTrackTranscoder : Java.Lang.Object, global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder {
		/// <summary>
		/// One lookup table shared by every instance. It resolves the Java class and the
		/// constructor and method IDs used below.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("net/selrovio/androidtranscoder/engine/AudioTrackTranscoder", typeof (AudioTrackTranscoder));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the InvokeVirtual calls which managed type owns
		/// these bindings. For an instance of a C# subclass, the Java method is then called
		/// non-virtually. This means a base call from an overriding subclass reaches the Java code
		/// instead of looping back into the override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object. The transfer value
		/// says whether the wrapper takes over and frees the reference it is given.
		/// </summary>
		protected AudioTrackTranscoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioTrackTranscoder']/constructor[@name='AudioTrackTranscoder' and count(parameter)=4 and parameter[1][@type='android.media.MediaExtractor'] and parameter[2][@type='int'] and parameter[3][@type='android.media.MediaFormat'] and parameter[4][@type='net.selrovio.androidtranscoder.engine.QueuedMuxer']]"
		[Register (".ctor", "(Landroid/media/MediaExtractor;ILandroid/media/MediaFormat;Lnet/selrovio/androidtranscoder/engine/QueuedMuxer;)V", "")]
		public unsafe AudioTrackTranscoder (global::Android.Media.MediaExtractor p0, int p1, global::Android.Media.MediaFormat p2, global::Net.Selrovio.Androidtranscoder.Engine.QueuedMuxer p3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor: MediaExtractor, int, MediaFormat and
			// QueuedMuxer, returning void. It must match that constructor exactly for the lookup
			// to find it.
			const string __id = "(Landroid/media/MediaExtractor;ILandroid/media/MediaFormat;Lnet/selrovio/androidtranscoder/engine/QueuedMuxer;)V";

			// A non-zero handle means the Java object already exists, as when Java itself
			// constructs a C# subclass, so no second object is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [4];
				// A null argument is passed as a zero handle, which Java receives as null.
				__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue (p1);
				__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new global::Java.Interop.JniArgumentValue ((p3 == null) ? IntPtr.Zero : p3.Handle);
				// Passing this.GetType() lets a C# subclass get a Java object of its own
				// registered Java type. SetHandle takes ownership of the returned local reference.
				// FinishCreateInstance then completes the constructor call with the same
				// arguments.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the three wrappers reachable until the Java constructor has returned, so
				// their handles stay valid for the whole call. The int argument needs no such
				// guard.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p2);
				global::System.GC.KeepAlive (p3);
			}
		}

		/// <summary>
		/// Built once and reused. Java reaches it only when a C# subclass overrides
		/// DeterminedFormat.
		/// </summary>
		static Delegate cb_getDeterminedFormat;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on DeterminedFormat names this getter. The null check makes every
		/// request return the same delegate.
		/// </summary>
		static Delegate GetGetDeterminedFormatHandler ()
		{
			if (cb_getDeterminedFormat == null)
				cb_getDeterminedFormat = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeterminedFormat);
			return cb_getDeterminedFormat;
		}

		static IntPtr n_GetDeterminedFormat (IntPtr jnienv, IntPtr native__this)
		{
			// The peer is looked up with DoNotTransfer because the reference belongs to the
			// calling Java frame. ToLocalJniHandle returns a fresh local reference that Java then
			// owns, or zero for a null format.
			global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeterminedFormat);
		}
#pragma warning restore 0169

		public virtual unsafe global::Android.Media.MediaFormat DeterminedFormat {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioTrackTranscoder']/method[@name='getDeterminedFormat' and count(parameter)=0]"
			[Register ("getDeterminedFormat", "()Landroid/media/MediaFormat;", "GetGetDeterminedFormatHandler")]
			get {
				try {
					// The key is the method name, a dot, then its JNI signature. TransferLocalRef
					// lets the wrapper release the returned local reference, and a null result
					// comes back as null.
					global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDeterminedFormat.()Landroid/media/MediaFormat;", this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Media.MediaFormat> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same pattern as DeterminedFormat: a delegate cached once and a callback that forwards to
		/// the C# property, which a subclass may override.
		/// </summary>
		static Delegate cb_isFinished;
#pragma warning disable 0169
		static Delegate GetIsFinishedHandler ()
		{
			if (cb_isFinished == null)
				cb_isFinished = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsFinished);
			return cb_isFinished;
		}

		static bool n_IsFinished (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsFinished;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsFinished {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioTrackTranscoder']/method[@name='isFinished' and count(parameter)=0]"
			[Register ("isFinished", "()Z", "GetIsFinishedHandler")]
			get {
				try {
					// "Z" is the JNI code for boolean, so the value arrives as a plain bool with
					// no wrapper object.
					bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isFinished.()Z", this, null);
					return __result;
				} finally {
				}
			}
		}

		static Delegate cb_getWrittenPresentationTimeUs;
#pragma warning disable 0169
		static Delegate GetGetWrittenPresentationTimeUsHandler ()
		{
			if (cb_getWrittenPresentationTimeUs == null)
				cb_getWrittenPresentationTimeUs = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetWrittenPresentationTimeUs);
			return cb_getWrittenPresentationTimeUs;
		}

		static long n_GetWrittenPresentationTimeUs (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.WrittenPresentationTimeUs;
		}
#pragma warning restore 0169

		public virtual unsafe long WrittenPresentationTimeUs {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioTrackTranscoder']/method[@name='getWrittenPresentationTimeUs' and count(parameter)=0]"
			[Register ("getWrittenPresentationTimeUs", "()J", "GetGetWrittenPresentationTimeUsHandler")]
			get {
				try {
					// "J" is the JNI code for a 64-bit integer, which maps directly to C# long.
					long __result = _members.InstanceMethods.InvokeVirtualInt64Method ("getWrittenPresentationTimeUs.()J", this, null);
					return __result;
				} finally {
				}
			}
		}

		static Delegate cb_release;
#pragma warning disable 0169
		static Delegate GetReleaseHandler ()
		{
			if (cb_release == null)
				cb_release = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Release);
			return cb_release;
		}

		static void n_Release (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's release call lands here and runs the C# Release, so an override replaces the
			// Java behaviour unless it calls the base method.
			__this.Release ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioTrackTranscoder']/method[@name='release' and count(parameter)=0]"
		[Register ("release", "()V", "GetReleaseHandler")]
		public virtual unsafe void Release ()
		{
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("release.()V", this, null);
			} finally {
			}
		}

		static Delegate cb_setup;
#pragma warning disable 0169
		static Delegate GetSetupHandler ()
		{
			if (cb_setup == null)
				cb_setup = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Setup);
			return cb_setup;
		}

		static void n_Setup (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards Java's setup call to the C# Setup in the same way Release is forwarded.
			__this.Setup ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioTrackTranscoder']/method[@name='setup' and count(parameter)=0]"
		[Register ("setup", "()V", "GetSetupHandler")]
		public virtual unsafe void Setup ()
		{
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setup.()V", this, null);
			} finally {
			}
		}

		static Delegate cb_stepPipeline;
#pragma warning disable 0169
		static Delegate GetStepPipelineHandler ()
		{
			if (cb_stepPipeline == null)
				cb_stepPipeline = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_StepPipeline);
			return cb_stepPipeline;
		}

		static bool n_StepPipeline (IntPtr jnienv, IntPtr native__this)
		{
			global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.AudioTrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Whatever the C# member returns, including an override's result, is the bool Java
			// sees.
			return __this.StepPipeline ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioTrackTranscoder']/method[@name='stepPipeline' and count(parameter)=0]"
		[Register ("stepPipeline", "()Z", "GetStepPipelineHandler")]
		public virtual unsafe bool StepPipeline ()
		{
			try {
				// Calls the Java stepPipeline and returns its result unchanged.
				bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod ("stepPipeline.()Z", this, null);
				return __result;
			} finally {
			}
		}
	}
}
