using System;

namespace evdetro
{
    /// <summary>
    /// Данные уведомления, которые INotificationManager передает в NotificationReceived.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
