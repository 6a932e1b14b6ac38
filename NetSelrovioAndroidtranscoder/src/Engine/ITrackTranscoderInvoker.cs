/*
 * Wraps any Java object implementing the TrackTranscoder interface so C# can drive it through
 * ITrackTranscoder. The constructor validates the object against the interface and keeps a global
 * reference to its concrete class. Each property or method looks up its JNI method ID against that
 * class on first use, stores it in an id_ field, and calls through JNIEnv. The static cb_ fields
 * and n_ callbacks form the opposite path, from Java into a C# ITrackTranscoder implementation.
 * Dispose frees the class reference.
 */
using System;
using Android.Runtime;

namespace Net.Selrovio.Androidtranscoder.Engine {
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/engine/TrackTranscoder", DoNotGenerateAcw=true)]
	internal class ITrackTranscoderInvoker : global::Java.Lang.Object, global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder {
		/// <summary>
		/// Keyed by the interface's Java name. java_class_ref reads this table for the type check
		/// in Validate.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("net/selrovio/androidtranscoder/engine/TrackTranscoder", typeof (ITrackTranscoderInvoker));

		/// <summary>
		/// Global reference to the wrapped object's concrete class. It is used both for method
		/// lookups and as ThresholdClass.
		/// </summary>
		IntPtr class_ref;
		static Delegate cb_getDeterminedFormat;
#pragma warning disable 0169
		/// <summary>
		/// The null check builds the delegate once and returns the same one on every later call.
		/// Each handler getter below follows this rule.
		/// </summary>
		static Delegate GetGetDeterminedFormatHandler ()
		{
			if (cb_getDeterminedFormat == null)
				cb_getDeterminedFormat = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeterminedFormat);
			return cb_getDeterminedFormat;
		}

		static IntPtr n_GetDeterminedFormat (IntPtr jnienv, IntPtr native__this)
		{
			// Java owns native__this during the call, so the peer is looked up with DoNotTransfer.
			// The format goes back as a new local reference, or zero for null.
			global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeterminedFormat);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for getDeterminedFormat, zero until the property is first read. Each
		/// id_ field below follows the same rule for its own method.
		/// </summary>
		IntPtr id_getDeterminedFormat;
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
			global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsFinished;
		}
#pragma warning restore 0169

		IntPtr id_isFinished;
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
			global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The C# implementation's long is returned to Java as is, with no conversion.
			return __this.WrittenPresentationTimeUs;
		}
#pragma warning restore 0169

		IntPtr id_getWrittenPresentationTimeUs;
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
			global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards Java's release call to the C# implementation's Release. n_Setup below does
			// the same for Setup.
			__this.Release ();
		}
#pragma warning restore 0169

		IntPtr id_release;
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
			global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Setup ();
		}
#pragma warning restore 0169

		IntPtr id_setup;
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
			global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards Java's stepPipeline call to the C# implementation and returns its bool
			// unchanged.
			return __this.StepPipeline ();
		}
#pragma warning restore 0169

		IntPtr id_stepPipeline;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the per-instance class, because the wrapped object's real type is known only at
		/// run time.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Turns a raw handle into an ITrackTranscoder. It reuses an existing wrapper for the same
		/// Java object when the runtime has one; otherwise it creates one, handling the reference
		/// as transfer directs.
		/// </summary>
		public static  global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject <global::Net.Selrovio.Androidtranscoder.Engine.ITrackTranscoder> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base constructor call, before any field is set. It throws
			// InvalidCastException, naming both classes, when the object does not implement
			// TrackTranscoder.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "net.selrovio.androidtranscoder.engine.TrackTranscoder"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only a non-zero reference and then zeroing it lets Dispose run twice
			// without freeing the reference again.
			if (this.class_ref != System.IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITrackTranscoderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference would expire when the current native frame ends. A global
			// copy is kept instead, and the local one is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='TrackTranscoder']/method[@name='getDeterminedFormat' and count(parameter)=0]"
		public unsafe global::Android.Media.MediaFormat DeterminedFormat {
			get {
				// A method ID stays valid while its class is loaded, and the global class
				// reference keeps it loaded. One lookup therefore serves every later read.
				if (id_getDeterminedFormat == IntPtr.Zero)
					id_getDeterminedFormat = JNIEnv.GetMethodID (class_ref, "getDeterminedFormat", "()Landroid/media/MediaFormat;");
				// CallObjectMethod returns a local reference, which TransferLocalRef hands to the
				// new MediaFormat wrapper. A null result yields null.
				return global::Java.Lang.Object.GetObject<global::Android.Media.MediaFormat> (JNIEnv.CallObjectMethod  (Handle, id_getDeterminedFormat), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='TrackTranscoder']/method[@name='isFinished' and count(parameter)=0]"
		public unsafe bool IsFinished {
			get {
				if (id_isFinished == IntPtr.Zero)
					id_isFinished = JNIEnv.GetMethodID (class_ref, "isFinished", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isFinished);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='TrackTranscoder']/method[@name='getWrittenPresentationTimeUs' and count(parameter)=0]"
		public unsafe long WrittenPresentationTimeUs {
			get {
				if (id_getWrittenPresentationTimeUs == IntPtr.Zero)
					id_getWrittenPresentationTimeUs = JNIEnv.GetMethodID (class_ref, "getWrittenPresentationTimeUs", "()J");
				// "()J" declares a long return, read with CallLongMethod as a 64-bit value.
				return JNIEnv.CallLongMethod  (Handle, id_getWrittenPresentationTimeUs);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='TrackTranscoder']/method[@name='release' and count(parameter)=0]"
		public unsafe void Release ()
		{
			if (id_release == IntPtr.Zero)
				id_release = JNIEnv.GetMethodID (class_ref, "release", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_release);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='TrackTranscoder']/method[@name='setup' and count(parameter)=0]"
		public unsafe void Setup ()
		{
			if (id_setup == IntPtr.Zero)
				id_setup = JNIEnv.GetMethodID (class_ref, "setup", "()V");
			// Like Release, this passes no arguments and calls through this instance's handle with
			// the cached method ID.
			JNIEnv.CallVoidMethod  (Handle, id_setup);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='TrackTranscoder']/method[@name='stepPipeline' and count(parameter)=0]"
		public unsafe bool StepPipeline ()
		{
			if (id_stepPipeline == IntPtr.Zero)
				id_stepPipeline = JNIEnv.GetMethodID (class_ref, "stepPipeline", "()Z");
			return JNIEnv.CallBooleanMethod  (Handle, id_stepPipeline);
		}

	}
}
