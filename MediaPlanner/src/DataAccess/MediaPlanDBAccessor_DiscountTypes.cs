/*
 * Inserts a discount type and returns the integer that SafeExecuteQuery gives back.
 */
using System;
using System.Collections.Generic;
using QueryBuildDictionary = System.Collections.Generic.Dictionary<string, object>;
using MediaPlanner.ObjectModel;
using DateTime = System.DateTime;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor
    {
        public int AddDiscountType(DiscountType type)
        {
            string q = BuildInsertQuery(DISCOUNT_TYPES_TABLE, GetDiscountTypeParams(type));
            // GetDiscountTypeParams is called a second time here, building a new map with the same
            // values as the one used for the query text.
            int type_id = SafeExecuteQuery(q, GetDiscountTypeParams(type));
            return type_id;
        }
    }
}
