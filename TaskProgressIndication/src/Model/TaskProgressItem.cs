/*
 * Holds the observable state of one tracked task: status, title, text, a numeric range with a
 * current position, and an optional cancellation handle. Each setter ignores a value equal to the
 * stored one and otherwise raises PropertyChanged. The From, To and Position setters all announce
 * "Progress", which is recomputed on every read by the Percent extension.
 */
using System;
using System.ComponentModel;
using Solrovan.Actions;
using TaskProgress;

namespace TaskProgressIndication.Model
{
    public class TaskProgressItem : ITaskProgress
    {
        private string _status, _title, _text;
        private double _prosition, _from, _to;
        private ICancellable _cancellable;

        public string Status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;
                _status = value;

                OnPropertyChanged("Status");
            }
        }

        public double From
        {
            get { return _from; }
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN twice
                // raises only one notification.
                if (_from.Equals((double)value))
                    return;
                _from = value;

                // Only "Progress" is raised here, not "From", so a binding to From itself is not
                // refreshed when it changes.
                OnPropertyChanged("Progress");
            }
        }
        public double To
        {
            get { return _to; }
            set
            {
                if (_to.Equals((double)value))
                    return;
                _to = value;

                OnPropertyChanged("Progress");
            }
        }
        public double Position
        {
            get { return _prosition; }
            set
            {
                if (_prosition.Equals((double)value))
                    return;
                _prosition = value;

                OnPropertyChanged("Progress");
            }
        }
        public double Progress
        {
            // There is no backing field, so this value is only refreshed in bindings through the
            // "Progress" notifications from the range setters.
            get { return this.Percent(); }
        }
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

        /// <summary>
        /// This setter raises no change event, so a binding that reads Cancellable will not see a
        /// later assignment.
        /// </summary>
        public ICancellable Cancellable
        {
            get { return _cancellable; }
            set
            {
                if (_cancellable == value)
                    return;
                _cancellable = value;
            }
        }

        protected void OnPropertyChanged(string p)
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
                return;
            handler(this, new PropertyChangedEventArgs(p));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
