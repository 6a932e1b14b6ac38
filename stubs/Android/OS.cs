// Stands in for Android.OS of Mono.Android: the version the stand-in reports, Bundle, Handler and
// Message (delayed messages run on a timer thread, as there is no looper here), IBinder.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        O = 26,
        P = 28,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always API 33 in this stub, whatever the machine, where Android reports the running
            /// device's own level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public static class Environment
    {
        public static string DirectoryDcim => "DCIM";
    }

    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> значения = new Dictionary<string, object>();

        public void PutInt(string key, int value) => значения[key] = value;

        public int GetInt(string key, int defaultValue) =>
            значения.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public string GetString(string key) => значения.TryGetValue(key, out var v) ? v as string : null;

        public void PutAll(Bundle bundle)
        {
            foreach (var пара in bundle.значения)
            {
                значения[пара.Key] = пара.Value;
            }
        }
    }

    public sealed class Message : Java.Lang.Object
    {
        internal Handler Target;

        public int What { get; set; }
    }

    public class Handler : Java.Lang.Object
    {
        public virtual void HandleMessage(Message msg) { }

        public Message ObtainMessage() => new Message { Target = this };

        public bool SendMessageDelayed(Message msg, long delayMillis)
        {
            Task.Delay(System.TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => msg.Target.HandleMessage(msg));
            return true;
        }
    }

    public interface IBinder
    {
    }
}
