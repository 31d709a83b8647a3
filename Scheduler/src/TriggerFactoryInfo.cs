/*
 * Wraps an ITriggerFactory so a list can show it: Title and Description are public with localized
 * column names, while UID and Factory stay internal. Each getter reads the factory on every call,
 * so a null factory fails only when a property is read.
 */
using Solrovan;
using Solrovan.Actions;
using NetHelpers.Localized;

namespace Scheduler
{
    internal class TriggerFactoryInfo
    {
        // the Trigger selected...
        internal ITriggerFactory Factory;
        public TriggerFactoryInfo(ITriggerFactory fact)
        {
            Factory = fact;
        }
        //UID from underlaying trigger
        internal string UID
        {
            get { return Factory.UID; }
        }
        //Title from underlying trigger...
        [LocalizedDisplayName("col_Title", "Scheduler")]
        public string Title
        {
            get
            {
                return Factory.Title;
            }
        }
        //Description from underlying trigger...
        [LocalizedDisplayName("col_Description", "Scheduler")]
        public string Description
        {
            get
            {
                return Factory.Description;
            }
        }
    }
}
