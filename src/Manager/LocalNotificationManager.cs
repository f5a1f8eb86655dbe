/*
 * Keeps one lazily created instance holding a list of reminder messages. SendMessageBatch appends
 * one message for each entry of REMIND_DAYS, dated that many days after the local time of the
 * call. CancleMessageBatch empties the list.
 */
using System;
using System.Collections.Generic;

namespace Game.Manager
{
    public class LocalNotificationManager
    {
        public class LocalNotificationMessage
        {
            public DateTime fireDate;
            public string message;
        }

        // days after the last sign in, and the reminder sent then
        private static readonly int[] REMIND_DAYS = { 1, 3, 7 };
        private const string REMIND_MESSAGE = "彼からのメッセージが届いています。会いに行きましょう！";

        private static LocalNotificationManager instance;

        /// <summary>
        /// If SendMessageBatch is called twice without CancleMessageBatch in between, a second set
        /// of three is appended, so the list holds duplicates.
        /// </summary>
        public List<LocalNotificationMessage> scheduledMessages = new List<LocalNotificationMessage>();

        public static LocalNotificationManager Instance()
        {
            if (instance == null)
            {
                instance = new LocalNotificationManager();
            }
            return instance;
        }

        /// <summary>
        /// schedule the reminders counted from now
        /// </summary>
        public void SendMessageBatch()
        {
            foreach (int day in REMIND_DAYS)
            {
                LocalNotificationMessage notification = new LocalNotificationMessage();
                // With REMIND_DAYS {1, 3, 7}, a call at 10:00 gives fire dates of 10:00 tomorrow,
                // 10:00 in three days and 10:00 in seven days.
                notification.fireDate = DateTime.Now.AddDays(day);
                notification.message = REMIND_MESSAGE;
                scheduledMessages.Add(notification);
            }
        }

        /// <summary>
        /// cancel every reminder scheduled before
        /// </summary>
        public void CancleMessageBatch()
        {
            scheduledMessages.Clear();
        }
    }
}
