/*
 * Wraps a Java object that implements the AudioRemixer interface so C# can call remix on it
 * through IAudioRemixer. The constructor checks the object's type and keeps a global reference to
 * its actual Java class. Remix resolves its method ID against that class on first use, then calls
 * it through JNI. Dispose releases the class reference before the base wrapper is disposed.
 */
using System;
using Android.Runtime;

namespace Net.Selrovio.Androidtranscoder.Engine {
	[global::Android.Runtime.Register ("net/selrovio/androidtranscoder/engine/AudioRemixer", DoNotGenerateAcw=true)]
	internal class IAudioRemixerInvoker : global::Java.Lang.Object, global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("net/selrovio/androidtranscoder/engine/AudioRemixer", typeof (IAudioRemixerInvoker));

		/// <summary>
		/// Per-instance global reference to the wrapped object's own class, not the interface. It
		/// is set in the constructor and cleared in Dispose.
		/// </summary>
		IntPtr class_ref;
		static Delegate cb_remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once through the null check and returns the same one on every later
		/// request. This is the path by which Java calls a C# IAudioRemixer implementation.
		/// </summary>
		static Delegate GetRemix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_Handler ()
		{
			if (cb_remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_ == null)
				cb_remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_);
			return cb_remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_;
		}

		static void n_Remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer __this = global::Java.Lang.Object.GetObject<global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both buffers are wrapped without taking ownership, because the references belong to
			// the Java caller.
			global::Java.Nio.ShortBuffer p0 = global::Java.Lang.Object.GetObject<global::Java.Nio.ShortBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Nio.ShortBuffer p1 = global::Java.Lang.Object.GetObject<global::Java.Nio.ShortBuffer> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Remix (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for remix. It is found on the first call and reused for as long as this
		/// instance lives.
		/// </summary>
		IntPtr id_remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static  global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject <global::Net.Selrovio.Androidtranscoder.Engine.IAudioRemixer> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor stores the handle. An object of the wrong type
			// fails here with an InvalidCastException that names its actual Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "net.selrovio.androidtranscoder.engine.AudioRemixer"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and the reset afterwards make a second Dispose skip the delete.
			if (this.class_ref != System.IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IAudioRemixerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass gives a local reference that is valid only within the current native
			// frame. It is therefore copied to a global reference for the wrapper's lifetime, and
			// the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='AudioRemixer']/method[@name='remix' and count(parameter)=2 and parameter[1][@type='java.nio.ShortBuffer'] and parameter[2][@type='java.nio.ShortBuffer']]"
		public unsafe void Remix (global::Java.Nio.ShortBuffer p0, global::Java.Nio.ShortBuffer p1)
		{
			if (id_remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_ == IntPtr.Zero)
				id_remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_ = JNIEnv.GetMethodID (class_ref, "remix", "(Ljava/nio/ShortBuffer;Ljava/nio/ShortBuffer;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The call dispatches on the wrapped object's own class, so whichever Java
			// implementation of remix it has is the one that runs.
			JNIEnv.CallVoidMethod  (Handle, id_remix_Ljava_nio_ShortBuffer_Ljava_nio_ShortBuffer_, __args);
		}

	}
}
