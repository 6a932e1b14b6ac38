/*
 * Binds a Java RuntimeException subclass so C# code can construct, throw and catch it with a
 * message. The message constructor turns the C# string into a Java string, runs the Java
 * constructor with it, and then frees the temporary string reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Net.Selrovio.Androidtranscoder.Engine {
	[global::Android.Runtime.RegisterAttribute ("net/selrovio/androidtranscoder/engine/InvalidOutputFormatException", DoNotGenerateAcw=true)]
	public class InvalidOutputFormatException : global::Java.Lang.RuntimeException {
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("net/selrovio/androidtranscoder/engine/InvalidOutputFormatException", typeof (InvalidOutputFormatException));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// The runtime uses this constructor when an existing Java exception object needs a C#
		/// wrapper.
		/// </summary>
		protected InvalidOutputFormatException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		//
		// Summary:
		//     Initializes a new instance of the "net/selrovio/androidtranscoder/engine/InvalidOutputFormatException"
		//     class with the specified detail message.
		//
		// Parameters:
		//
		//   p0:
		//     The detail message.
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.selrovio.androidtranscoder.engine']/class[@name='InvalidOutputFormatException']/constructor[@name='InvalidOutputFormatException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe InvalidOutputFormatException (string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) {
			// A handle that is already set means a subclass or the runtime created the Java
			// object, so nothing more is built.
			if (Handle != IntPtr.Zero)
				return;

			// NewString makes a local Java string reference. The finally block deletes it even
			// when construction throws; the constructed exception holds its own reference to the
			// message.
			IntPtr native_message = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_message);
				// The signature string selects the one-string constructor. this.GetType() lets a
				// C# subclass get an object of its own Java type.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
			}
		}
	}
}
