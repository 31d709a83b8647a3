using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using NetHelpers;
using NetHelpers.Compile;
using NetHelpers.Serialization;
using Xunit;

namespace Foundation.Tests
{
    public interface ICalc
    {
        int Apply(int a, int b);
    }

    public interface INamed
    {
        [System.ComponentModel.DisplayName("Shown name")]
        string Name { get; }
    }

    public class Named : INamed
    {
        public string Name { get; set; }
    }

    [DataContract]
    public class Station
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public List<int> Frequencies { get; set; }
    }

    public class Cloneable : ICloneable
    {
        public int Value;
        public object Clone() { return new Cloneable { Value = Value }; }
    }

    public class CopyTarget
    {
        public int Number { get; set; }
        public string Text { get; set; }
        public List<int> Plain { get; set; }
        [CopyFrom(CopyFromMethods.Clone)] public Cloneable Cloned { get; set; }
        [CopyFrom(CopyFromMethods.DoNotCopy)] public int Kept { get; set; }
    }

    public class NetHelpersTests
    {
        [Fact]
        public void InlineCompiler_ImplementsInterfaceFromSource_AndCachesPerCode()
        {
            var compiler = new InlineCompiler();
            var add = compiler.CreateImplementation<ICalc>("return a + b;");
            var mul = compiler.CreateImplementation<ICalc>("return a * b;");

            Assert.Equal(7, add.Apply(3, 4));
            Assert.Equal(12, mul.Apply(3, 4));
            Assert.Same(compiler.CompileImplementation("return a + b;", typeof(ICalc)), add.GetType());
            Assert.NotSame(add.GetType(), mul.GetType());
        }

        [Fact]
        public void EventsProxy_CallsQueuedHandlersOnItsThread_AndNotRemovedOnes()
        {
            var proxy = EventsProxy.GetInstance();
            try
            {
                List<IEventsQueue> handlers = null;
                var done = new ManualResetEventSlim();
                string thread = null;
                object sender = null;
                int calls = 0, removedCalls = 0;
                EventHandler<int> removed = (s, e) => Interlocked.Increment(ref removedCalls);
                proxy.AddReferenceHandler<int>(ref handlers, removed);
                proxy.AddReferenceHandler<int>(ref handlers, (s, e) =>
                {
                    thread = Thread.CurrentThread.Name;
                    sender = s;
                    calls += e;
                    done.Set();
                });
                proxy.RemoveReferenceHandler(handlers, removed);

                proxy.CallReferenceHandlers(handlers, this, 5);

                Assert.True(done.Wait(5000));
                Assert.Equal("EventsProxy", thread);
                Assert.Same(this, sender);
                Assert.Equal(5, calls);
                Assert.Equal(0, removedCalls);
            }
            finally
            {
                EventsProxy.ReleaseInstance();
            }
        }

        [Fact]
        public void CopyFromHelper_CopiesValuesAndClonesMarkedReferences()
        {
            var source = new CopyTarget { Number = 4, Text = "on air", Plain = new List<int> { 1 }, Cloned = new Cloneable { Value = 9 }, Kept = 1 };
            var target = new CopyTarget { Kept = 2 };

            // The first argument receives the values of the second.
            CopyFromHelper<CopyTarget>.CopyFrom(target, source);

            Assert.Equal(4, target.Number);
            Assert.Equal("on air", target.Text);
            Assert.Null(target.Plain);
            Assert.Equal(9, target.Cloned.Value);
            Assert.NotSame(source.Cloned, target.Cloned);
            Assert.Equal(2, target.Kept);
        }

        [Fact]
        public void SerializationHelper_RoundTripsDataContract()
        {
            var station = new Station { Name = "Radio 1", Frequencies = new List<int> { 1017, 882 } };

            var text = SerializationHelper.SerializeDataContractToString(station);
            var back = (Station)SerializationHelper.DeserializeDataContractFromString(typeof(Station), text);

            Assert.Equal("Radio 1", back.Name);
            Assert.Equal(new[] { 1017, 882 }, back.Frequencies);
        }

        [Fact]
        public void ArraysIndexer_FindsEveryMatch_MinusOneWhenNone_StopsAtBreak()
        {
            var data = new byte[] { 1, 2, 3, 1, 2, 9, 1, 2 };

            Assert.Equal(new[] { 0, 3, 6 }, ArraysIndexer.IndexOf(0, data, new byte[] { 1, 2 }).ToArray());
            Assert.Equal(new[] { -1 }, ArraysIndexer.IndexOf(0, data, new byte[] { 7 }).ToArray());
            Assert.Equal(new[] { 0, 3 }, ArraysIndexer.IndexOf(0, data, new byte[] { 1, 2 }, new byte[] { 9 }).ToArray());
            Assert.Equal(3, data.SearchBytes(new byte[] { 1, 2, 9 }));
            Assert.Equal(-1, data.SearchBytes(new byte[] { 2, 1 }));
        }

        [Fact]
        public void MetadataCache_TakesAttributesFromTheInterfaceProperty()
        {
            var cache = new MetadataCache();
            var property = typeof(Named).GetProperty("Name");

            var attr = cache.GetAttributeIncludeInterfaces<System.ComponentModel.DisplayNameAttribute>(property);

            Assert.Equal("Shown name", attr.DisplayName);
        }
    }
}
