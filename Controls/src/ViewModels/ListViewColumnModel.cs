/*
 * Column description for a list view: name, display name, data type, width, visibility and
 * expander flag. Each setter raises PropertyChanged only when the value actually changes. Only the
 * name, width and visibility fields are marked DataMember, so a DataContract serializer writes
 * just those three.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Controls.ViewModels
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class ListViewColumnModel : IListViewColumnModel, INotifyPropertyChanged
    {
        [DataMember]
        string _Name;

        string _DisplayName;

        Type _DataType;

        [DataMember]
        int _Width;

        [DataMember]
        bool _IsVisible = true;

        bool _HasExpander;

        /// <summary>
        /// Throws on a null or empty name. Width is written straight to the field, so a new column
        /// starts at 100 without raising PropertyChanged.
        /// </summary>
        public ListViewColumnModel(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new Exception("name is null");

            Name = name;
            _Width = 100;
        }

        public string Name
        {
            get => _Name;

            // Only the constructor or a subclass can rename a column.
            protected set
            {
                if (_Name == value)
                    return;

                _Name = value;
                OnPropertyChanged();
            }
        }

        public string DisplayName
        {
            // Falls back to Name while no display name is set. For example, a column created as
            // "Size" shows "Size" until DisplayName is assigned, and assigning null brings the
            // fallback back.
            get => _DisplayName ?? _Name;

            set
            {
                // The check compares the stored field, not the fallback. Setting the display name
                // to the current Name therefore still stores it and raises the event.
                if (_DisplayName == value)
                    return;

                _DisplayName = value;

                OnPropertyChanged();
            }
        }

        public Type DataType
        {
            get => _DataType;

            set
            {
                if (_DataType == value)
                    return;

                _DataType = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        ///     Задает ширину колонки
        /// </summary>
        public int Width
        {
            get => _Width;

            set
            {
                if (_Width == value)
                    return;

                _Width = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        ///     Видимость колонки
        /// </summary>
        public bool IsVisible
        {
            get => _IsVisible;

            set
            {
                if (_IsVisible == value)
                    return;

                _IsVisible = value;
                OnPropertyChanged();
            }
        }

        public bool HasExpander
        {
            get => _HasExpander;

            set
            {
                if (_HasExpander == value)
                    return;

                _HasExpander = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns Name rather than DisplayName, so a column placed directly in a list shows its
        /// internal name.
        /// </summary>
        public override string ToString() => Name;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example "Width" when called
        /// from the Width setter.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
