/*
 * Base item set shared by managers and subscriptions, held in a ThreadSafeList, with lookup by id
 * or by predicate, an EventType tag and a free-form CustomParams dictionary.
 */
using D3API.Common.Generic;
using MatrixTypes;
using System;
using System.Collections.Generic;

namespace RouterManualControl
{
    public interface ICustomItemEntity
    {
        ICustomItem Find(string id);
        bool Exists(Predicate<ICustomItem> predicate);

        ThreadSafeList<ICustomItem> Items { get; set; }
        EventType EventType { get; set; }
        Dictionary<string, object> CustomParams { get; set; }
    }
}
