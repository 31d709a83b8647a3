/*
 * Pairs a set of integer attribute values with one selected value.
 */
using System;
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel.GridCells
{
    public class ColorConflict
    {
        public IEnumerable<Int32> AttributeValues;
        public Int32 SelectedAttributeValue;
    }
}
