using System;
using System.Collections.Generic;
using System.Linq;
using D3API.Common.Action;
using D3API.Common.BlockHandler;
using ScheduleHandler;
using Solrovan;
using Solrovan.Actions;
using Solrovan.AirSchedule;
using Solrovan.Plugins.AdjustScheduleBlockSizes;
using Solrovan.Plugins.AnnounceComposerIntegration.Extenders;
using Scheduler;
using Solrovan.Sys;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The schedule actions and editors (006, 048, 021), created behind the licence check and handed
    /// what the task scheduler or the native schedule screens handed them.
    /// </summary>
    public class ScheduleActionsTests
    {
        public ScheduleActionsTests()
        {
            Assert.NotNull(TestStation.Started);
        }

        static IScheduleFolder Folder(string name)
        {
            return ScheduleManager.GetScheduleFolders(false).Single(f => f.Name == name);
        }

        static IMediaElem Elem(string name, MediaType type, int size_ms, uint remote_cmd = 0, string category = null, double seconds = 0)
        {
            IMediaElem elem = MdbEngine.CreateNewMediaElem();
            elem.Name = name;
            elem.Type = type;
            elem.PlanSize = size_ms;
            elem.RemoteCmd = remote_cmd;
            if (category != null) elem.Category = new List<AttributeValue> { new AttributeValue(category) };
            elem.CurrentMarkup = new Markup(44100) { SmplTotalSize = (int)(seconds * 44100) };
            return elem;
        }

        /// <summary>A new block of the day in the folder, holding the elements.</summary>
        static IScheduleBlock Block(string folder, DateTime day, BlockType type, TimeSpan time, params IMediaElem[] elems)
        {
            ISchedule sch = Folder(folder).OpenSchedule(day);
            IScheduleBlock block = SolrovanEnvironment.ScheduleManagerImpl.CreateBlock(new FileEditInfo(), sch, EBlockBehaviour.BB_BROADAST, type, time, "Block " + time);
            var editable = (IScheduleBlockEditable)block;
            editable.BeginEdit(new FileEditInfo());
            foreach (IMediaElem e in elems) editable.InsertElement(e, 0);
            editable.EndEdit();
            return block;
        }

        [Fact]
        public void Block_size_task_sets_a_commercial_block_of_the_main_schedule_to_the_real_size_of_the_source_schedule()
        {
            const int days_ahead = 3;
            DateTime day = DateTime.Today.AddDays(days_ahead);
            IScheduleBlock main = Block("Main", day, BlockType.BLK_TYPE_RECL, TimeSpan.FromHours(8), Elem("Spot A", MediaType.MT_COMMERCIALS, 30000));
            Block("Regional", day, BlockType.BLK_TYPE_RECL, TimeSpan.FromHours(8), Elem("Spot A", MediaType.MT_COMMERCIALS, 30000), Elem("Spot B", MediaType.MT_COMMERCIALS, 15000));
            ActionInfo adjust = PluginJobsTests.ScheduledTask("AdjustCommercialBlkSizes");
            var args = (AdjustBlkSizesArgs)((IActionWithArgs)adjust.Action).CreateArgObject();
            args.DaysAhead = days_ahead;
            args.BatchArgs.Schedules.Add("Regional");
            args.BatchArgs.ProcSetup.MainSchedule = "Main";
            args.BatchArgs.ProcSetup.FillCommBlkWithItems = new BlockFillItemSetup(MediaType.MT_COMMERCIALS);
            args.BatchArgs.ProcSetup.ModifyBlockPlanSizes = true;

            TaskInProgress run = PluginJobsTests.Run(new ActionStep(new ActionWithArgs(adjust, args), NextStepCondition.Any, "Adjust"));

            Assert.Equal(ActionResult.Success, run.WholeTaskResult);
            IMediaElem pause = main.Elements.Cast<IMediaElem>().Single(e => e.PhonoType == PhonoTypes.PTYPE_PAUSE);
            Assert.Equal(15000, pause.PlanSize);
            Assert.Equal(45000, main.RealSize);
            Assert.Equal(45000, main.Size);
        }

        [Fact]
        public void Block_size_task_with_no_adjustment_chosen_leaves_the_main_schedule_as_it_is()
        {
            DateTime day = DateTime.Today.AddDays(4);
            IScheduleBlock main = Block("Main", day, BlockType.BLK_TYPE_RECL, TimeSpan.FromHours(9), Elem("Spot A", MediaType.MT_COMMERCIALS, 30000));
            Block("Regional", day, BlockType.BLK_TYPE_RECL, TimeSpan.FromHours(9), Elem("Spot C", MediaType.MT_COMMERCIALS, 60000));
            var action = (IProgressiveAction)new AdjustScheduleBlockSizesExtender().GetActionsFor(null).Single();
            var args = (AdjustBlkSizesArgs)((IActionWithArgs)action).CreateArgObject();
            args.DaysAhead = 4;
            args.BatchArgs.Schedules.Add("Regional");
            args.BatchArgs.ProcSetup.MainSchedule = "Main";

            action.DoProgressive(null, args, null);

            Assert.Equal(new[] { "Spot A" }, main.Elements.Cast<IMediaElem>().Select(e => e.Name));
            Assert.Equal(30000, main.RealSize);
        }

        [Fact]
        public void Block_size_task_fails_for_a_source_schedule_that_does_not_exist()
        {
            var action = (IProgressiveAction)new AdjustScheduleBlockSizesExtender().GetActionsFor(null).Single();
            var args = (AdjustBlkSizesArgs)((IActionWithArgs)action).CreateArgObject();
            args.BatchArgs.Schedules.Add("No such schedule");
            args.BatchArgs.ProcSetup.MainSchedule = "Main";
            args.BatchArgs.ProcSetup.ModifyBlockPlanSizes = true;

            Assert.Throws<FentetorException>(() => action.DoProgressive(null, args, null));
            Assert.True(action.CanDo(null, args));
        }

        [Fact]
        public void ID_jingle_substitution_swaps_a_jingle_for_the_mapped_element_whose_runtime_is_closest()
        {
            MdbEngine.MdbInsert(Elem("ID short", MediaType.MT_JINGLES, 9000, 4801, "ID new", 9.0));
            MdbEngine.MdbInsert(Elem("ID long", MediaType.MT_JINGLES, 10800, 4801, "ID new", 10.8));
            MdbEngine.MdbInsert(Elem("Other jingle", MediaType.MT_JINGLES, 10000, 4801, "Other", 10.0));
            IScheduleBlock block = Block("Main", DateTime.Today.AddDays(5), BlockType.BLK_TYPE_MUS, TimeSpan.FromHours(10),
                Elem("Station ID", MediaType.MT_JINGLES, 10000, 4801, "ID", 10.0));
            var handler = BehindTheCheck.Extender<BlockHandlerPlugin>("ScheduleEditorExtender", "BlockHandlers");
            var action = (BlockHandlerAction)handler.GetActionsFor(null).Single();
            var settings = (IdJingleSubstSettings)action.CreateArgObject();
            settings.ElementLayout = ElementLayout.NewElement;
            settings.ReplaceElementsList.Add(new IdJingleSubstSettings.ReplaceElementMap
            {
                OldElementType = MediaType.MT_JINGLES, OldElementGroup = "id", NewElementType = MediaType.MT_JINGLES, NewElementGroup = "ID new"
            });

            action.Do(new BlockToProcess { Block = block, BlockFileName = "10:00" }, settings);

            IMediaElem swapped = block.Elements.Cast<IMediaElem>().Single();
            Assert.Equal("ID long", swapped.Name);
            Assert.Equal((int)(10.8 * 44100), swapped.CurrentMarkup.SmplTotalSize);
            Assert.False(((IScheduleBlockEditable)block).IsEdit());
        }

        [Fact]
        public void ID_jingle_substitution_removes_an_element_without_replacement_unless_told_to_leave_it()
        {
            IScheduleBlock block = Block("Main", DateTime.Today.AddDays(6), BlockType.BLK_TYPE_MUS, TimeSpan.FromHours(10),
                Elem("Old ID", MediaType.MT_JINGLES, 10000, 4802, "ID", 10.0), Elem("Song", MediaType.MT_MUSIC, 200000, 0));
            var action = (BlockHandlerAction)BehindTheCheck.Extender<BlockHandlerPlugin>("ScheduleEditorExtender", "BlockHandlers").GetActionsFor(null).Single();
            var settings = (IdJingleSubstSettings)action.CreateArgObject();
            settings.ReplaceElementsList.Add(new IdJingleSubstSettings.ReplaceElementMap { OldElementType = MediaType.MT_JINGLES, OldElementGroup = "ID", NewElementType = MediaType.MT_JINGLES, NewElementGroup = "Nothing mapped" });
            var target = new BlockToProcess { Block = block, BlockFileName = "10:00" };

            action.Do(target, settings);
            Assert.Equal(2, block.Elements.Cast<object>().Count());

            settings.LeaveChangedElement = false;
            action.Do(target, settings);
            Assert.Equal(new[] { "Song" }, block.Elements.Cast<IMediaElem>().Select(e => e.Name));
        }

        [Fact]
        public void ID_jingle_settings_come_back_from_their_saved_node_and_from_the_older_XML_presets()
        {
            var settings = new IdJingleSubstSettings { ElementLayout = ElementLayout.OldElementByQuery, DurationDifference = 2, LeaveChangedElement = false };
            settings.ReplaceElementsList.Add(new IdJingleSubstSettings.ReplaceElementMap { OldElementType = MediaType.MT_JINGLES, OldElementGroup = "ID", NewElementType = MediaType.MT_PROMOS, NewElementGroup = "Promo" });
            IValueContainer node = SolrovanEnvironment.ConfigurationImpl.CreateValueContainer("Handler");
            settings.SaveTo(node, null);
            var loaded = new IdJingleSubstSettings();
            loaded.LoadFrom(node);
            var xml = new System.Xml.XmlDocument();
            xml.LoadXml("<Handler><LeaveChangedElement>0</LeaveChangedElement><ElementLayout>2</ElementLayout><DurationDifference>2</DurationDifference>"
                + "<ElemMap><oldElementType>2</oldElementType><oldElementGroup>ID</oldElementGroup><newElementType>4</newElementType><newElementGroup>Promo</newElementGroup></ElemMap></Handler>");
            var from_xml = new IdJingleSubstSettings();
            from_xml.FromXml(xml.DocumentElement);

            foreach (IdJingleSubstSettings s in new[] { loaded, from_xml })
            {
                Assert.Equal(ElementLayout.OldElementByQuery, s.ElementLayout);
                Assert.False(s.LeaveChangedElement);
                Assert.Single(s.FindCategoryMaps(MediaType.MT_JINGLES, "id"));
                Assert.Empty(s.FindCategoryMaps(MediaType.MT_JINGLES, null));
            }
        }

        class ScheduleContext : IMediaScheduleContext
        {
            public IScheduleBlock ContextBlock { get; set; }
            public ISchedule ContextSchedule { get; set; }
            public IScheduleFolder ContextScheduleFolder { get; set; }
            public void Dispose() { }
        }

        [Fact]
        public void Add_announce_inserts_numbered_promo_placeholders_into_the_block_of_the_schedule_context_menu()
        {
            DateTime day = DateTime.Today.AddDays(7);
            IScheduleBlock block = Block("Main", day, BlockType.BLK_TYPE_PROG, TimeSpan.FromHours(12));
            var menu = BehindTheCheck.Extender<AnnounceComposerIntegrationMenu>("Schedule.ItemContextMenu", "Schedule");
            var context = new ScheduleContext { ContextBlock = block, ContextSchedule = Folder("Main").OpenSchedule(day), ContextScheduleFolder = Folder("Main") };
            IAction add = menu.GetActionsFor(context).Single(a => a.Info.UID == "OpenAddAnnounceAction");
            Assert.True(add.CanDo(context, null));
            Assert.NotNull(menu.GetUICommandForAction(add));

            add.Do(context, null);
            add.Do(context, null);

            IMediaElem[] announces = block.Elements.Cast<IMediaElem>().ToArray();
            Assert.Equal(new[] { "Промо 1", "Промо 2" }, announces.Select(e => e.Name));
            Assert.All(announces, e => Assert.Equal(PhonoTypes.PTYPE_PLACEHOLDER, e.PhonoType));
        }
    }
}
