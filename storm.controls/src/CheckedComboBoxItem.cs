/*
 * Holds a display name, an arbitrary payload object and an index as one freely settable record,
 * with ToString giving a diagnostic text form.
 */
using System;

namespace storm.controls
{
    public class CheckedComboBoxItem
    {
        private int index;
        private string name;
        private object item;

        public CheckedComboBoxItem()
        {

        }

        public CheckedComboBoxItem(string name, object item, int index)
        {
            this.name = name;
            this.item = item;
            this.index = index;

        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public object Item
        {
            get { return item; }
            set { item = value; }
        }
        public override string ToString()
        {
            // Gives for example name: 'Red', index: 3; the payload object is left out of the text.
            return string.Format("name: '{0}', index: {1}", name, index);
        }
    }
}
