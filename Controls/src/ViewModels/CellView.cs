/*
 * Exposes one cell of a row as a bindable value. Reads and writes go through the owning row's
 * Source, keyed by the column model, and a change notification is raised only when SetValue
 * reports that the write took effect.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Controls.ViewModels
{
    public class CellView : INotifyPropertyChanged
    {
        public CellView(NodeItemView owner, IListViewColumnModel columnModel)
        {
            // Both arguments are required because ColumnName and Value dereference them on every
            // access.
            if (owner == null || columnModel == null) {
                throw new System.ArgumentNullException();
            }
            Owner = owner;
            ColumnModel = columnModel;
        }

        public NodeItemView Owner { get; protected set; }

        public string ColumnName
        {
            get { return ColumnModel.Name; }
        }

        public IListViewColumnModel ColumnModel { get; protected set; }
        public object Value
        {
            get
            {
                return Owner.Source.GetValue(ColumnModel);
            }
            set
            {
                if (Owner.Source.SetValue(ColumnModel, value))
                {
                    OnPropertyChanged("Value");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
		
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }	
    }
}
