/*
 * Serializable notification payload for a category rename, carrying the type id, the id, the name
 * and the old path.
 */
using System;
using NotificationMessenger.Contracts;

namespace Infrastructure.Notifications
{
    [Serializable]
    public class ChangeCategoryNameNotification : BaseNotification
    {
        public int TypeId;
        public int Id;
        public string Name;
        public string OldPath;
    }
}
