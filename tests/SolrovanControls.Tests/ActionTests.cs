using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Solrovan.Actions;
using Solrovan.Base;
using Solrovan.Serialization;
using Xunit;

namespace SolrovanControls.Tests
{
    /// <summary>The action model of 028: blocks of operations, their binding and their XML.</summary>
    public class ActionTests
    {
        static ActionOperation Op(string id, DMethod method, EIfError if_error, params object[] args)
        {
            var op = new ActionOperation(id, method, args);
            op.IfError = if_error;
            return op;
        }

        [Fact]
        public void ActionBlock_RunsItsOperationsInOrder_AndStopsWhereOnErrorBreaks()
        {
            var order = new List<string>();
            var block = new ActionBlock();
            block.AppendOperation(Op("first", p => { order.Add("first"); return 1; }, EIfError.Continue, "a"));
            block.AppendOperation(Op("fails", p => { throw new InvalidOperationException("no signal"); }, EIfError.Break));
            block.AppendOperation(Op("last", p => { order.Add("last"); return 3; }, EIfError.Continue));
            var failures = new List<string>();
            block.OnError += (sender, e) => failures.Add(e.Operation.ID + ":" + e.ErrorException.Message);

            object[] results = block.Execute();

            Assert.Equal(new[] { "first" }, order);
            Assert.Equal(new[] { "fails:no signal" }, failures);
            Assert.Equal(new object[] { 1, null, null }, results);
        }

        [Fact]
        public void ActionBlock_GoesOnAfterAFailure_WhenTheHandlerDoesNotBreak()
        {
            var block = new ActionBlock();
            block.AppendOperation(Op("fails", p => { throw new InvalidOperationException(); }, EIfError.Break));
            block.AppendOperation(Op("unbound", null, EIfError.Continue));
            block.AppendOperation(Op("last", p => "done", EIfError.Continue));
            var failures = new List<string>();
            block.OnError += (sender, e) => { failures.Add(e.Operation.ID); e.Break = false; };

            object[] results = block.Execute();

            Assert.Equal(new[] { "fails", "unbound" }, failures);
            Assert.Equal(new object[] { null, null, "done" }, results);
        }

        class Variables : IVariablesContext
        {
            public object GetValue(string variable_id) { return variable_id == "station" ? "Radio 1" : null; }
        }

        [Fact]
        public void ActionBlock_SavedAndLoaded_IsBoundAndFedByItsContext()
        {
            var op = new ActionOperation("greet", null, new Dictionary<string, MethodParam>
            {
                { "text", new MethodParam((object)"Hello") },
                { "count", new MethodParam((object)3) },
                { "who", new MethodParam("station") },
                { "mode", new MethodParam { UsedDefaultValue = true, DefaultValue = "loud" } },
            });
            op.DisplayName = "Greeting";
            var block = new ActionBlock { ID = "morning", DisplayName = "Morning show" };
            block.AppendOperation(op);
            string file = Path.GetTempFileName();
            try
            {
                block.Save(file);
                ActionBlock loaded = ActionBlock.Load(file);

                var context = new ActionData { EnvironmentVariables = new Variables() };
                Dictionary<string, object> got = null;
                context.AddOperationMethod("greet", p => { got = p; return null; });
                loaded.Bind(context);
                loaded.Execute(context);

                Assert.Equal("Morning show", loaded.DisplayName);
                Assert.Equal("Greeting", loaded.Operations[0].DisplayName);
                Assert.Equal("Hello", got["text"]);
                Assert.Equal(3, got["count"]);
                Assert.Equal("Radio 1", got["who"]);
                Assert.Equal("loud", got["mode"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        public class Holder
        {
            public SerDictionary<string, int> Counts = new SerDictionary<string, int>();
            public SerDictionary<string, Type> Types = new SerDictionary<string, Type>();
        }

        [Fact]
        public void SerDictionary_RoundTripsThroughXmlSerializer()
        {
            var holder = new Holder();
            holder.Counts.Add("news", 2);
            holder.Counts.Add("music", 5);
            holder.Types.Add("text", typeof(string));
            var serializer = new XmlSerializer(typeof(Holder));
            var text = new StringWriter();

            serializer.Serialize(text, holder);
            var back = (Holder)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal(holder.Counts, back.Counts);
            // A Type is written as its full name and found again by it.
            Assert.Equal(typeof(string), back.Types["text"]);
        }
    }
}
