using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BriraVik.NewDesign.UndoRedoManagers;
using BriraVik.NewDesign.UndoRedoManagers.Managers;
using BriraVik.NewDesign.UndoRedoManagers.ObjectComparers;
using BriraVik.NewDesign.Utils;
using CommonAttributes;
using Xunit;

namespace Njm.Tests
{
    /// <summary>The editor's undo history (122) and the collection that reports its items' changes.</summary>
    public class EditorUndoTests
    {
        public class Tempo : ICloneable
        {
            public int Bpm { get; set; }

            public object Clone()
            {
                return new Tempo { Bpm = Bpm };
            }
        }

        public class Beat
        {
            [UndoRedoMember, UndoRedoForceCloneMember]
            public Tempo Tempo = new Tempo();
        }

        public class Pad : INotifyPropertyChanged
        {
            [UndoRedoMember]
            public int Order { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            public void Rename()
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Title"));
            }
        }

        [Fact]
        public void A_snapshot_keeps_its_own_copy_of_a_force_cloned_field()
        {
            var beat = new Beat();
            beat.Tempo.Bpm = 120;

            var snapshot = beat.UndoRedoClone();
            beat.Tempo.Bpm = 90;

            Assert.Equal(120, snapshot.Tempo.Bpm);
        }

        [Fact]
        public void An_ordering_change_in_a_group_is_kept_as_one_undo_step()
        {
            var manager = new UndoRedoManager();
            var pad = new Pad();
            manager.AddToTrackedItems(pad);

            manager.StartGroupChanging("Move pages");
            manager.UpdateItemChanges(pad, null, "Move", ChangeType.Ordering);
            manager.StopGroupChanging();

            Assert.Equal(new[] { "Move pages" }, manager.GetUndoActionDefinitionList().Select(d => d.Definition));
            Assert.True(manager.CanUndo);
        }

        [Fact]
        public void A_long_history_keeps_its_last_two_thousand_steps()
        {
            var manager = new UndoRedoManager();
            var pad = new Pad();
            manager.AddToTrackedItems(pad);

            for (int i = 0; i < 2005; i++)
            {
                manager.UpdateItemChanges(pad, null, "Move " + i, ChangeType.Ordering);
            }

            var steps = manager.GetUndoActionDefinitionList();
            Assert.Equal(2000, steps.Count);
            Assert.Equal("Move 2004", steps.First().Definition);
            Assert.Equal("Move 5", steps.Last().Definition);
        }

        [Fact]
        public void The_collection_reports_a_change_of_its_items_and_follows_a_replaced_item()
        {
            var first = new Pad();
            var second = new Pad();
            var collection = new FullyObservableCollection<Pad> { first };
            var changed = new List<object>();
            collection.CollectionChanged += (s, e) =>
            {
                Assert.Equal(NotifyCollectionChangedAction.Move, e.Action);
                changed.Add(s);
            };

            first.Rename();
            collection[0] = second;
            first.Rename();
            second.Rename();

            Assert.Equal(new object[] { first, second }, changed);
        }
    }
}
