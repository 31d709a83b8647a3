using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Solrovan.Practices.Prism.Extender.ICSharpCodeTreeView;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using Xunit;

namespace Wpf.Tests
{
    public class PrismExtenderTests
    {
        /// <summary>A dialog window without WPF: ShowDialog runs what the user would do.</summary>
        private class DialogWindow : IDialogWindow
        {
            public Action<DialogWindow> UserAction;
            public int CloseCount;
            public object DataContext { get; set; }
            public event EventHandler Closed;
            public void Show() { }
            public void ShowDialog(object owner) { UserAction(this); }
            public void Close() { CloseCount++; RaiseClosed(); }
            public void RaiseClosed() { Closed?.Invoke(this, EventArgs.Empty); }
        }

        private class EditViewModel : DialogValidatableViewModel
        {
            public EditViewModel(IDialogWindow view) : base(view) { }

            private string _name;
            [Required(ErrorMessage = "Name is required")]
            [StringLength(5, ErrorMessage = "Name is too long")]
            public string Name
            {
                get { return _name; }
                set { SetPropertyAndValidate(ref _name, value, () => Name); }
            }

            public bool SetName(string value) { return SetPropertyAndValidate(ref _name, value, "Name"); }
            public bool ValidateAll() { return Validate(); }
            public bool Errors { get { return HasError; } }
        }

        [Fact]
        public void OkCommandClosesTheDialogWithTrueAndBindsTheViewModel()
        {
            var window = new DialogWindow { UserAction = w => ((EditViewModel)w.DataContext).OkCommand.Execute() };
            var vm = new EditViewModel(window);

            Assert.Same(vm, window.DataContext);
            Assert.True(vm.ShowDialog(null));
            Assert.Equal(1, window.CloseCount);
            Assert.Same(vm, window.GetViewModel<EditViewModel>());
        }

        [Fact]
        public void ClosingTheWindowByItsFrameGivesFalse()
        {
            var window = new DialogWindow { UserAction = w => w.RaiseClosed() };
            var vm = new EditViewModel(window);

            Assert.False(vm.ShowDialog(null));
        }

        [Fact]
        public void SetPropertyAndValidateReportsAndClearsThePropertyError()
        {
            var vm = new EditViewModel(new DialogWindow());
            var changed = new List<string>();
            ((INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.False(vm.SetName("toolong"));
            Assert.Equal("Name is too long", vm["Name"]);
            Assert.True(vm.Errors);

            Assert.True(vm.SetName("ok"));
            Assert.Null(vm["Name"]);
            Assert.False(vm.Errors);

            // An unchanged value is neither notified nor validated again.
            Assert.False(vm.SetName("ok"));
            Assert.Equal(new[] { "Name", "Name" }, changed);
        }

        [Fact]
        public void ValidateChecksEveryRuleOfTheModel()
        {
            var vm = new EditViewModel(new DialogWindow());

            Assert.False(vm.ValidateAll());
            Assert.Equal("Name is required", vm["Name"]);

            vm.Name = "abc";
            Assert.True(vm.ValidateAll());
            Assert.Null(vm["Name"]);
        }

        [Fact]
        public void ValidateNotifiesAPropertyWithASingleError()
        {
            var vm = new EditViewModel(new DialogWindow());
            var changed = new List<string>();
            ((INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.False(vm.ValidateAll());

            Assert.Equal("Name is required", vm["Name"]);
            Assert.Equal(new[] { "Name" }, changed);
        }

        [Fact]
        public void UpdateParentStateMarksTheChainUpToAChangedAncestor()
        {
            var root = new SharpTreeNodeWithState();
            var middle = new SharpTreeNodeWithState();
            var leaf = new SharpTreeNodeWithState();
            root.Children.Add(middle);
            middle.Children.Add(leaf);
            root.State = NodeState.Inserted;
            var events = new List<NodeState>();
            middle.StateChanged += (s, e) => events.Add(e.State);

            leaf.UpdateParentState();

            Assert.Equal(NodeState.Updated, leaf.State);
            Assert.Equal(NodeState.Updated, middle.State);
            Assert.Equal(NodeState.Inserted, root.State);
            Assert.Equal(new List<NodeState> { NodeState.Updated }, events);

            root.SetChildStateNotChanged();
            Assert.Equal(NodeState.NotChanged, root.State);
            Assert.Equal(NodeState.NotChanged, middle.State);
            Assert.Equal(NodeState.NotChanged, leaf.State);
            Assert.Equal(new List<NodeState> { NodeState.Updated, NodeState.NotChanged }, events);
        }
    }
}
