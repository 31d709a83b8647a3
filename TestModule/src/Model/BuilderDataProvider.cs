/*
 * Builds the node tree shown by the test list. A one-shot timer fires two seconds after
 * construction, and the first firing asks Emulator for a block. That block and its eight media
 * items are wrapped in NodeItem objects, and the Changed event hands the resulting NodeList to
 * subscribers. Columns is built in the constructor before any node, because FillNodeItem receives
 * it for every node. The timer restarts itself on each firing, while a static counter lets only
 * the first firing across all instances create data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Contracts.Editors;
using Controls.Sample;
using Controls.ViewModels;
using Controls.ViewModels.NodeListView;
using Infrastructure.Plugin;
using TORBEVIA.Core;
using System.Timers;

namespace TestModule.Model
{
    /// <summary>
    /// Signature of Changed; the argument is the provider's whole ModelList, not only the nodes
    /// just added.
    /// </summary>
    delegate void ChangedDelegate(NodeList source);

    class BuilderDataProvider
    {
        #region Members

        /// <summary>
        /// Lock object handed to DbgLock around each timer firing.
        /// </summary>
        private object sync = new object();

        public event ChangedDelegate Changed;
        public ObservableCollection<IListViewColumnModel> Columns { get; protected set; }
        public NodeList ModelList { get; protected set; }

        private readonly IEditorResolver EditorResolver;
        private Emulator _Emulator;

        public Emulator Emulator
        {
            get { return _Emulator; }
        }
     
            // Для быстрой блокорвки элементов спанов...
        SpanColumns BlockSpanColumns =
            new SpanColumns("Title") {ColumnNames = new[] {"Title", "Artist"}};

        /// <summary>
        /// With AutoReset off it fires once per Start, and timer_Elapsed_Add calls Start again, so
        /// it keeps firing about every 2000 ms. Elapsed runs on a thread-pool thread, so Changed is
        /// raised there too.
        /// </summary>
        private Timer timer;

        #endregion

        #region Constructors

        public BuilderDataProvider(IEditorResolver editorResolver)
        {
            if (editorResolver == null)
                throw new ArgumentNullException();

            EditorResolver = editorResolver;
            _Emulator = new Emulator();
            ModelList = new NodeList();
            PrepareColumns();

            timer = new Timer();
            timer.AutoReset = false;
            timer.Interval = 2000; // ms
            timer.Elapsed += timer_Elapsed_Add;
            timer.Start();
        }


        #endregion

        #region Methods

        /// <summary>
        /// Создание столбцов списка.
        /// </summary>
        public void PrepareColumns()
        {
            // A fresh collection replaces any earlier one, so code that already holds the old
            // Columns reference keeps the old columns.
            Columns = new ObservableCollection<IListViewColumnModel>();
            // время
            Columns.Add(new ListViewColumnModel("Start") {Width = 70});
            Columns.Add(new ListViewColumnModel("Duration") {Width = 70});
            // тип
            Columns.Add(new ListViewColumnModel("Type") {Width = 50});
        }


        /// <summary>
        /// Static, so shared by every instance: once any provider has created data, later firings
        /// and later providers create none.
        /// </summary>
        private static int _CallCount;

        private void timer_Elapsed_Add(object sender, ElapsedEventArgs e)
        {
            using (new DbgLock(lock_object: sync))
            {
                if (_CallCount == 0)
                {
                    Data_Changed();
                }
                _CallCount++;
                // Restarts the one-shot timer; without this it would fire only once.
                timer.Start();
            }
        }

        private void ClearItems()
        {
            ModelList.Items[0].Items.Clear();
        }

        void OnChanged(NodeList source)
        {
            // Copies the delegate first, so a handler removed on another thread between the check
            // and the call cannot leave a null to invoke.
            var local = Changed;
            if (local != null)
                local(source);
        }

        /// <summary>
        /// Static counter giving each created block a distinct id across all instances; the first
        /// block gets 0.
        /// </summary>
        private static int GID = 0;

        void Data_Changed()
        {
            NodeList items = this.ModelList;
            // Создаём блок
            const int MaxCount = 1;
            // MaxCount is 1 and CreateTreeBlockItem(..., 0, 1) passes its level check, so each
            // call appends exactly one block node.
            for (int i = 0; i < MaxCount; i++)
                CreateTreeBlockItem(items.Items, 0, 1);

            // PrepareColumns adds no Title column, so this renames one only if FillNodeItem has
            // put one into Columns by now; otherwise it does nothing.
            ChangeColumns();
            OnChanged(items);
        }

        private void ChangeColumns()
        {
            var c = Columns.FirstOrDefault(c2 => c2.Name == "Title");
            if (c != null)
            {
                c.DisplayName = "Название";
                c.Width = 300;
            }
        }

        void CreateTreeBlockItem(IList<INodeItem> Items, int level, int maxlevel)
        {
            // Stops once level reaches maxlevel; with level 0 and maxlevel 1, one node is added
            // and nothing deeper.
            if (level >= maxlevel)
                return;

            INodeItem node = CreateBlockItem();
            Items.Add(node);
        }



        /// <summary>
        /// Создайте блок
        /// </summary>
        private INodeItem CreateBlockItem()
        {
            NodeItem res = new NodeItem();

            // Post-increment: the first block gets id 0, the next 1, and so on.
            var bi = _Emulator.CreateBlock(GID++);
            res.Tag = bi;

            res.IsExpanded = true;
            // Flag stored by key; MyCellTemplateSelector asks for the same key to pick
            // block-header templates.
            res["IsBlockBegin"] = true;

            // Fills the node's cells from the BlockItem using Columns, with
            // CreateListViewColumnModel passed as the column model factory.
            BuilderNodeItem.FillNodeItem(EditorResolver, item: res, obj: bi, 
                columns: Columns, 
                customEditorTypeViewModel: null, 
                createListViewColumnModel: CreateListViewColumnModel);


            // Every block node shares this one SpanColumns instance.
            res.SpanColumns = BlockSpanColumns;


            // Children are added after the block's own cells, one node per media item, which is
            // eight for an Emulator block.
            foreach (var mi in bi.Items)
            {
                var node2 = CreateMediaItem(mi);
                res.Items.Add(node2);
            }

            return res;
        }


        IListViewColumnModel CreateListViewColumnModel(object obj, string name, Type type, string displayName, bool isVisible)
        {
            // The display name falls back to the caller's displayName because
            // GetCustomColumnDisplayName returns null; every such column starts 100 wide.
            return new ListViewColumnModel(name)
            {
                DataType = type,
                DisplayName = GetCustomColumnDisplayName(name) ?? displayName,
                IsVisible = isVisible,
                Width = 100
            };
        }

        /// <summary>
        /// Установка имён по-другому
        /// </summary>
        private string GetCustomColumnDisplayName(string name)
        {
            return null;
        }


        /// <summary>
        /// Создать элемент медиа
        /// </summary>
        INodeItem CreateMediaItem(MediaItem mi)
        {
            NodeItem ni = new NodeItem();
            ni.Tag = mi;

            // Media nodes are filled without a column factory, unlike block nodes.
            BuilderNodeItem.FillNodeItem(EditorResolver, item: ni, obj: mi, columns: Columns);
            return ni;
        }
        #endregion

    }


}
