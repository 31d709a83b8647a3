/*
 * Generic CRUD contract over string ids, with reads of one item or all items and a DataChanged
 * event.
 */
using System;
using System.Collections.Generic;

namespace D23API.Crud
{
    public interface IController<TItem>
    {
        string Create(TItem item);

        TItem Read(string id);
        IEnumerable<TItem> Read();
        void Update(TItem item);
        void Delete(string id);

        event EventHandler DataChanged;
    }
}
