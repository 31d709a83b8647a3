/*
 * View model for a combo box filter whose choices are a dictionary from values of U to display
 * strings. It exposes the wrapped model's chosen value and choice list and raises change
 * notifications when either is replaced.
 */
using System.Collections.Generic;
using Controls.ViewModels;

namespace TORBEVIA.ExpressionFilter.WPF.ViewModels
{
    public class ComboBoxFilterViewModel<T, U> : ComboBoxFilterBaseViewModel<T>
    {
        public ComboBoxFilterViewModel(ComboBoxFilter<T, U> model) : base(model)
        {

        }

        /// <summary>
        /// The cast holds because the only constructor takes a ComboBoxFilter&lt;T, U&gt; and
        /// ModelT is readonly.
        /// </summary>
        public ComboBoxFilter<T, U> ComboBoxFilterTU { get { return (ComboBoxFilter<T, U>)this.ModelT; } }

        public U SelectedValue
        {
            get { return ComboBoxFilterTU.SelectedValue; }
            set
            {
                // Compared with object.Equals, so value types compare by value and null matches
                // null.
                if(!(Equals(ComboBoxFilterTU.SelectedValue, value)))
                {
                    ComboBoxFilterTU.SelectedValue = value;
                    RaisePropertyChanged(() => SelectedValue);
                }
            }
        }

        public Dictionary<U, string> Items
        {
            get
            {
                return ComboBoxFilterTU.Items;                
            }
            set
            {
                // Compared by reference, so adding entries to the same dictionary raises no
                // notification; assign a new dictionary to notify.
                if(ComboBoxFilterTU.Items != value)
                {
                    ComboBoxFilterTU.Items = value;                    
                    RaisePropertyChanged(() => Items);
                }
            }
        }
    }
}
