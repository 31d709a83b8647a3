/*
 * Exposes 230 generated products with five scopes and categories as a collection view for the
 * styling grid.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using TestModule.Model;

namespace TestModule.ViewModels
{
    public class DataGridStylingViewModel
    {
        private readonly ObservableCollection<TovarObject> _tovars;
        private readonly Random _rnd = new Random();
        private readonly CollectionViewSource _cvs = new CollectionViewSource();

        public ICollectionView TovarsView { get { return _cvs.View; } }

        public DataGridStylingViewModel()
        {
            _tovars =
                new ObservableCollection<TovarObject>(TovarObject.GenerateTovarsList(5, 230, _rnd));
            // The source is the observable collection, so adds and removes on _tovars reach
            // TovarsView.
            _cvs.Source = _tovars;
        }
    }
}
