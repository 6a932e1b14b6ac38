/*
 * Managed binding for a Java class that wraps an Android MediaCodec and hands out its input and
 * output ByteBuffers by index. The public constructor creates the Java object and attaches this
 * wrapper to it. GetInputBuffer and GetOutputBuffer call the Java methods through JNI and wrap the
 * returned buffers. The static n_ methods and their handler getters let Java calls reach managed
 * overrides. Every path goes through the shared _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Net.Selrovio.Androidtranscoder.Compat {
	// Metadata.xml XPath class reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecBufferCompatWrapper']"
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/compat/MediaCodecBufferCompatWrapper", DoNotGenerateAcw=true)]
	public class MediaCodecBufferCompatWrapper : global::Java.Lang.Object {
		/// <summary>
		/// JNI class handle for this type, looked up through _members.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object this class's member table, so its JNI lookups use this
		/// Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// JNI class handle, taken from _members like class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this object adopts that
		/// reference or leaves it with the caller.
		/// </summary>
		protected MediaCodecBufferCompatWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached marshalling delegate; null until the first GetGetInputBuffer_IHandler call.
		/// </summary>
		static Delegate cb_getInputBuffer_I;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on GetInputBuffer; creates the Java-to-managed delegate
		/// on first use and returns the same one afterwards.
		/// </summary>
		static Delegate GetGetInputBuffer_IHandler ()
		{
			if (cb_getInputBuffer_I == null)
				cb_getInputBuffer_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetInputBuffer_I);
			return cb_getInputBuffer_I;
		}

		/// <summary>
		/// Called from Java: finds the managed peer without taking ownership of native__this, runs
		/// GetInputBuffer, including any override, and returns the buffer as a local JNI handle.
		/// </summary>
		static IntPtr n_GetInputBuffer_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Net.Selrovio.Androidtranscoder.Compat.MediaCodecBufferCompatWrapper __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Compat.MediaCodecBufferCompatWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetInputBuffer (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecBufferCompatWrapper']/constructor[@name='MediaCodecBufferCompatWrapper' and count(parameter)=1 and parameter[1][@type='android.media.MediaCodec']]"
		[Register (".ctor", "(Landroid/media/MediaCodec;)V", "")]
		public unsafe MediaCodecBufferCompatWrapper (global::Android.Media.MediaCodec p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer already exists, so no second Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One-slot argument array; a null MediaCodec is passed to Java as a null handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Creates the Java object for GetType(), which can be a subclass. SetHandle must
				// own the new local reference before FinishCreateInstance runs the constructor on
				// this.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/media/MediaCodec;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/media/MediaCodec;)V", this, __args);
			} finally {
				// Keeps p0 reachable until the JNI call has used its handle.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_getOutputBuffer_I;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy caching as GetGetInputBuffer_IHandler, for getOutputBuffer.
		/// </summary>
		static Delegate GetGetOutputBuffer_IHandler ()
		{
			if (cb_getOutputBuffer_I == null)
				cb_getOutputBuffer_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetOutputBuffer_I);
			return cb_getOutputBuffer_I;
		}

		/// <summary>
		/// Java entry point for getOutputBuffer; resolves the peer and returns a local handle, like
		/// n_GetInputBuffer_I.
		/// </summary>
		static IntPtr n_GetOutputBuffer_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Net.Selrovio.Androidtranscoder.Compat.MediaCodecBufferCompatWrapper __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Compat.MediaCodecBufferCompatWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetOutputBuffer (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecBufferCompatWrapper']/method[@name='getInputBuffer' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getInputBuffer", "(I)Ljava/nio/ByteBuffer;", "GetGetInputBuffer_IHandler")]
		public virtual unsafe global::Java.Nio.ByteBuffer GetInputBuffer (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// Virtual dispatch, so a Java-side override of getInputBuffer runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getInputBuffer.(I)Ljava/nio/ByteBuffer;", this, __args);
				// Wraps the returned ByteBuffer and takes ownership of its local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.compat']/class[@name='MediaCodecBufferCompatWrapper']/method[@name='getOutputBuffer' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getOutputBuffer", "(I)Ljava/nio/ByteBuffer;", "GetGetOutputBuffer_IHandler")]
		public virtual unsafe global::Java.Nio.ByteBuffer GetOutputBuffer (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// Same virtual call pattern as GetInputBuffer, passing the index as the only
				// argument.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getOutputBuffer.(I)Ljava/nio/ByteBuffer;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Created once per type from the JNI class name. The constructor, both methods and the
		/// class properties all look up their JNI members here.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/selrovio/androidtranscoder/compat/MediaCodecBufferCompatWrapper", typeof (MediaCodecBufferCompatWrapper));
	}
}
