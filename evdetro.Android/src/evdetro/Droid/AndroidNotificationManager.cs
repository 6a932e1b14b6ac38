/*
 * Implements the notification interface on Android around one static instance. The first object
 * constructed becomes Instance, which receivers check before creating one. Sending a notification
 * is handed to MainActivity.ВывестиСобытие, which receives none of the title, message or time
 * arguments.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using System;

namespace evdetro.Droid;

public class AndroidNotificationManager : INotificationManager
{
    public const string channelId = "location_notification";
    public const string channelName = "Local Notifications";
    public const string channelDescription = "The default channel for notifications.";
    /// <summary>
    /// These are the intent extra keys that AlarmHandler uses to read the message and title.
    /// </summary>
    public const string MessageKey = "message";
    public const string TitleKey = "title";
    public const string COUNT_KEY = "count";

    public static readonly int NOTIFICATION_ID = 1000;


    private NotificationManager manager;
    private int messageId = 0;
    private int pendingIntentId = 0;
    private bool channelInitialized = false;

    public static AndroidNotificationManager Instance { get; private set; }

    public event EventHandler NotificationReceived;

    public AndroidNotificationManager()
    {
        Initialize();
    }

    public void Initialize()
    {
        // Only the first instance is kept, and later constructions leave Instance pointing at the
        // earlier object.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ReceiveNotification(string title, string message)
    {
        throw new NotImplementedException();
    }

    public void SendNotification(string title, string message, DateTime? notifyTime = null)
    {
        MainActivity.ВывестиСобытие();
    }

}
