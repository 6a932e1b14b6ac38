/*
 * Platform contract for local notifications: initialize, send now or at an optional time, receive,
 * and raise NotificationReceived.
 */
using System;

namespace evdetro
{
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;
        void Initialize();
        void SendNotification(string title, string message, DateTime? notifyTime = null);
        void ReceiveNotification(string title, string message);
    }
}
