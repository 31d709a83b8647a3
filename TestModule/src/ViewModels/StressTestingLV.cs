/*
 * Stress test for a list view. After StartTest, a dispatcher timer fires roughly six times a
 * second, removing a run of products and inserting freshly generated ones into the observable
 * collection behind TovarsView. StopTest stops both timers.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using TestModule.Model;

namespace TestModule.ViewModels
{
    public class StressTestingLV
    {
        private readonly ObservableCollection<TovarObject> _tovars;
        private readonly Random _rnd = new Random();
        private readonly CollectionViewSource _cvs = new CollectionViewSource();
        private readonly DispatcherTimer _timerElements;
        private readonly DispatcherTimer _timerTheme;

        public ICollectionView TovarsView
        {
            get { return _cvs.View; }
        }


        public ICommand StartTestCommand { get; private set; }
        public ICommand StopTestCommand { get; private set; }

        public StressTestingLV()
        {
            _tovars = new ObservableCollection<TovarObject>(TovarObject.GenerateTovarsList(5, 230, _rnd));
            _cvs.Source = _tovars;

            _timerElements = new DispatcherTimer();
            // 1666666 ticks of 100 ns is about 166.7 ms, close to six ticks per second.
            _timerElements.Interval = new TimeSpan(1666666);
            _timerElements.Tick += TimerElementsOnTick;

            _timerTheme = new DispatcherTimer();
            _timerTheme.Interval = TimeSpan.FromMilliseconds(250);
            _timerTheme.Tick += _timerThemeOnTick;

            StartTestCommand = new DelegateCommand(StartTest);
            StopTestCommand = new DelegateCommand(StopTest);
        }

        private void StopTest()
        {
            _timerElements.Stop();
            _timerTheme.Stop();
        }

        private void StartTest()
        {
            _timerElements.Start();
        }

        private void _timerThemeOnTick(object sender, EventArgs e)
        {
        }

        private void TimerElementsOnTick(object sender, EventArgs eventArgs)
        {
            // Target size 500..1999; deleteIndex 200..Count-2; dropIndex 0..Count-deleteIndex-1.
            int tovarsCount = this._rnd.Next(500, 2000);
            int deleteIndex = this._rnd.Next(200, this._tovars.Count - 1);
            int dropIndex = this._rnd.Next(0, this._tovars.Count - deleteIndex);

            // Removing shifts later items down while i grows and the bound shrinks. For example,
            // with 230 items, deleteIndex 210 and dropIndex 5, removals at 5..12 stop when i
            // reaches 13 against a bound of 12, leaving 222.
            for (int i = dropIndex; i < this._tovars.Count - deleteIndex; i++)
            {
                this._tovars.RemoveAt(i);
            }

            // Asks for the gap to the target size; if the collection is already larger, the count
            // is negative and no products are made.
            var tovarCollection = TovarObject.GenerateTovarsList(5, tovarsCount - this._tovars.Count, this._rnd);

            var tovarNumber = 0;
            // Inserts items from dropIndex onward; in the example, a target of 1000 gives 778 new
            // products, of which 773 are inserted, ending at 995.
            for (int i = dropIndex; i < tovarCollection.Count; i++)
            {
                this._tovars.Insert(i, tovarCollection[tovarNumber++]);
            }
        }
    }
}
