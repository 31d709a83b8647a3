/*
 * Holds an advertiser's name, contacts, agency, responsible manager, timestamps and discount
 * settings as settable properties on top of BusinessEntity, with ToString giving the name for
 * display and Clone producing a separate copy.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    using ObjectModel;

    /// <summary>
    /// Advertiser record. Clone copies fields shallowly and keeps the same Id.
    /// </summary>
    public class Covenantee : BusinessEntity, ICloneable
    {
        public Covenantee()
        {
        }

        /// <summary>
        /// Hands the id to the BusinessEntity base, which Clone relies on to give the copy the same
        /// Id.
        /// </summary>
        public Covenantee(int id) : base(id)
        {
        }
        
        public string Name { get; set; }
        public string Contacts { get; set; }
        public string Agency { get; set; }
        public User ResponsibleManager { get; set; }
        public DateTime InsertionTime { get; set; }
        public DateTime ModificationTime { get; set; }
        /// <summary>
        /// The discount type and value are stored apart from UseDiscount, and nothing in this class
        /// checks them against each other.
        /// </summary>
        public DiscountApplyType DiscountType { get; set; }
        public Double DiscountValue { get; set; }
        public bool UseDiscount { get; set; }
        public string ID_number { get; set; }
        public override string ToString()
        {
            // Returns null when Name was never set.
            return Name;
        }

        /// <summary>
        /// ID_number is copied; ResponsibleManager is shared by
        /// reference.
        /// </summary>
        public object Clone()
        {
            // The DateTime, double and bool properties are copied by value, so changing them on
            // the copy leaves the original unchanged.
            var newObj = new Covenantee(Id)
                             {
                                 Name = Name,
                                 Contacts = Contacts,
                                 Agency = Agency,
                                 InsertionTime = InsertionTime,
                                 ModificationTime = ModificationTime,
                                 ResponsibleManager = ResponsibleManager,
                                 DiscountType = DiscountType,
                                 DiscountValue = DiscountValue,
                                 UseDiscount = UseDiscount,
                                 ID_number = ID_number
                             };
            return newObj;
        }
    }
}
