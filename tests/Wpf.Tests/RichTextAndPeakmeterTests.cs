using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using Peakmeter.Converters;
using Peakmeter.ViewModels;
using RichTextModules.Helpers;
using Xunit;

namespace Wpf.Tests
{
    public class RichTextModulesTests
    {
        [Fact]
        public void TextSearchFindsEveryOccurrenceOrWholeWordsOnly()
        {
            var text = "cat cats, a cat.".ToCharArray();

            Assert.Equal(new[] { 0, 4, 12 }, SearchAlgorhytmHelper.AllInputsIndexOf("cat".ToCharArray(), text, false));
            Assert.Equal(new[] { 0, 12 }, SearchAlgorhytmHelper.AllInputsIndexOf("cat".ToCharArray(), text, true));
            // Overlapping hits count.
            Assert.Equal(new[] { 0, 1 }, SearchAlgorhytmHelper.AllInputsIndexOf("aa".ToCharArray(), "aaa".ToCharArray(), false));
        }

        [Fact]
        public void SpellCheckTakesEachWordOnce()
        {
            var words = "Hello, world! Hello again".ParseWords();

            Assert.Equal(new HashSet<string> { "Hello", "world", "again" }, words);
        }
    }

    public class PeakmeterTests
    {
        [Fact]
        public void ALevelIsShownUntilNoNewValueComesInTime()
        {
            var level = new PeakMeterLevel { NotDefinedTimeout = 100 };
            var changed = new List<string>();
            level.PropertyChanged += (s, e) => { lock (changed) changed.Add(e.PropertyName); };

            level.Value = new PeakMeterValue(-12, -6);
            level.Value = new PeakMeterValue(-12, -6);
            Assert.False(level.LevelNotDefined);

            for (int i = 0; i < 50 && !level.LevelNotDefined; i++)
                Thread.Sleep(20);
            Assert.True(level.LevelNotDefined);

            level.Value = new PeakMeterValue(-3, -1);
            Assert.False(level.LevelNotDefined);
            lock (changed)
                Assert.Equal(new[] { "Value", "LevelNotDefined", "LevelNotDefined", "Value" }, changed);
        }

        [Fact]
        public void ScaleLabelsRoundTripAsSettingsText()
        {
            var converter = new DoubleArrayConverter();
            var labels = (double[])converter.ConvertFromString("0, -6, -12.5");

            Assert.Equal(new[] { 0, -6, -12.5 }, labels);
            Assert.Equal("0, -6, -12.5", converter.ConvertToString(labels));
        }
    }
}
