/*
 * Editor contract that holds an operation description, an untyped value, an emptiness flag and a
 * function returning the available values.
 */
using System;
using System.Collections.Generic;

namespace D23API.Fields
{
    public interface IOperationAgrumentEditor
    {
        Func<object, IEnumerable<object>> AvailableValues { get; set; }
        FieldOperationDescription OperationDescription { get; set; }
        object Value { get; set; }
        bool IsEmpty { get; }
    }
}
