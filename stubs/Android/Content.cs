// Stands in for Android.Content and Android.Content.Res of Mono.Android: Context (system services,
// broadcasts delivered to the receiver the intent names, the app's files folder), Intent and
// BroadcastReceiver.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string JobSchedulerService = "jobscheduler";

        private static readonly Dictionary<string, Java.Lang.Object> Службы = new Dictionary<string, Java.Lang.Object>
        {
            { NotificationService, new Android.App.NotificationManager() },
            { JobSchedulerService, new Android.App.Job.JobScheduler() },
        };

        public Res.Resources Resources { get; } = new Res.Resources();

        public Java.Lang.Object GetSystemService(string name)
        {
            Службы.TryGetValue(name, out var служба);
            return служба;
        }

        /// <summary>Delivers the intent to the receiver it names, as the system does for an explicit broadcast.</summary>
        public virtual void SendBroadcast(Intent intent)
        {
            // Delivers synchronously on the calling thread and only to an explicitly named
            // receiver; Android delivers asynchronously and also to receivers matched by action.
            if (intent.ComponentType != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.ComponentType))
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(intent.ComponentType);
                receiver.OnReceive(this, intent);
            }
        }

        /// <summary>The app's own folder of the given kind, under the local application data folder.</summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "evdetro", "files", type ?? "");
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Java.Lang.Class cls) => Type = cls.Type;

        public Type Type { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionLockedBootCompleted = "android.intent.action.LOCKED_BOOT_COMPLETED";
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
        public const string ActionUserPresent = "android.intent.action.USER_PRESENT";

        public Intent(Context context, Type type) => ComponentType = type;

        /// <summary>The activity, service or receiver the intent is meant for.</summary>
        public Type ComponentType { get; }

        public string Action { get; private set; }

        public Android.OS.Bundle Extras { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent PutExtras(Android.OS.Bundle extras)
        {
            Extras = Extras ?? new Android.OS.Bundle();
            Extras.PutAll(extras);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public string GetStringExtra(string name) => Extras?.GetString(name);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
    }
}
