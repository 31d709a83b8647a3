using System;
using System.Text;
using ScriptEngineCore;
using Xunit;

namespace Libraries.Tests
{
    public class ScriptEngineTests
    {
        private static ScriptEngine NewEngine(StringBuilder output)
        {
            var engine = new ScriptEngine();
            engine.AssemblyNames.Add("System.dll");
            engine.GlobalObjects.Add(typeof(StringBuilder), "output", output);
            return engine;
        }

        [Fact]
        public void CompilesAndRunsAnExpressionOnTheHostObjects()
        {
            var output = new StringBuilder();
            var engine = NewEngine(output);

            engine.Compile("output.Append(6 * 7);");
            engine.Run();

            Assert.True(engine.IsCompiled);
            Assert.Equal("42", output.ToString());
        }

        [Fact]
        public void CompileErrors_CountLinesFromTheExpression()
        {
            var engine = NewEngine(new StringBuilder());

            var ex = Assert.Throws<Exception>(() => engine.Compile("output.Append(1);\nint x = ;"));

            Assert.StartsWith("Error (2,", ex.Message);
            Assert.False(engine.IsCompiled);
        }

        [Fact]
        public void RunObject_ExistsOnlyAfterCompileAndTakesItsOwnArguments()
        {
            var engine = NewEngine(new StringBuilder());
            engine.Expression = "output.Append(\"run\");";
            Assert.Null(engine.GetRunObject());

            engine.Compile();
            var other = new StringBuilder();
            engine.GetRunObject().Run(other);
            Assert.Equal("run", other.ToString());

            engine.Expression = "output.Append(\"changed\");";
            Assert.False(engine.IsCompiled);
        }

        [Fact]
        public void HostObjectNames_MustBeOneIdentifier()
        {
            var engine = new ScriptEngine();

            Assert.Throws<ArgumentException>(() => engine.GlobalObjects.Add(typeof(int), "two words"));
            Assert.Throws<ArgumentException>(() => engine.GlobalObjects.Add(typeof(int), "1x"));
            engine.GlobalObjects.Add(typeof(int), "счетчик_1");
            Assert.NotNull(engine.GlobalObjects["счетчик_1"]);
        }
    }
}
