/*
 * Holds observable progress state. Each setter stores the value and raises PropertyChanged only
 * when the value actually changes, so bound views refresh without redundant events. Progress is
 * not stored; it is computed from the other values on each read.
 */
using System.ComponentModel;
using Solrovan.Actions;

namespace TaskProgress
{
    public class TaskProgressImpl : ITaskProgress , INotifyPropertyChanged, IProgressCallback
    {
        private string _status;
        private double _progress;
        private double _from;
        private double _to;

        public string Status
        {
            get { return _status; }
            set
            {
                // Strings are compared by value, so assigning equal text, or null over null,
                // raises no event.
                if (_status == value)
                    return;
                
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        public double From
        {
            get { return _from;}
            set
            {
                // double.Equals is used for the comparison, which treats NaN as equal to NaN, so
                // repeated NaN assignments notify only once.
                if (_from.Equals(value))
                    return;
                 
                _from = value;
                OnPropertyChanged("From");
            }
        }

        public double To
        {
            get { return _to; }
            set
            {
                if (_to.Equals(value))
                    return;

                _to = value;
                OnPropertyChanged("To");
            }
        }


        public double Position
        {
            get { return _progress; }
            set
            {
                if (_progress.Equals(value))
                    return;
                 
                _progress = value;
                // A change to Position is announced under the name "Progress", the derived
                // property. No "Position" event is raised, and From and To raise only their own
                // names.
                OnPropertyChanged("Progress");
            }
        }

        public double Progress
        {
            get
            {
                // Computed by Percent on every read.
                return this.Percent();
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value)
                    return;

                _title = value;
                OnPropertyChanged("Title");
            }
        }

        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                    return;
                 
                _text = value;
                OnPropertyChanged("Text");
            }
        }

        private ICancellable _cancellable;
        public ICancellable Cancellable
        {
            get { return _cancellable; }
            set
            {
                // Compares by reference, so a different instance that is otherwise equal still
                // notifies.
                if (ReferenceEquals(_cancellable, value))
                    return;
                
                _cancellable = value;
                OnPropertyChanged("Cancellable");
            }
        }

        protected void OnPropertyChanged(string p)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(p));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
