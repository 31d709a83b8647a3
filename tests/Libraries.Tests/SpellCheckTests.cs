using System;
using System.IO;
using TractSpellChecker.SpellEngine;
using Xunit;

namespace Libraries.Tests
{
    public class SpellCheckTests : IDisposable
    {
        // The engine scans the folder .\SpellCheckerComponents of the working directory.
        private readonly string _folder = Path.Combine(Environment.CurrentDirectory, "SpellCheckerComponents");

        public SpellCheckTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "news.aff"), "SET UTF-8\n");
            File.WriteAllText(Path.Combine(_folder, "news.dic"), "3\nradio\nstation\nэфир\n");
            // A .dic without its .aff is not a dictionary.
            File.WriteAllText(Path.Combine(_folder, "lonely.dic"), "1\nlonely\n");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void FindsTheMisspelledWord()
        {
            var engine = new SpellCheckEngine();

            Assert.Single(engine.DicSpellers);
            Assert.False(engine.HasError("station"));
            Assert.False(engine.HasError("эфир"));
            Assert.True(engine.HasError("staiton"));
        }

        [Fact]
        public void SwitchedOffEngineOrDictionary_ChangesWhatCountsAsAnError()
        {
            var engine = new SpellCheckEngine();
            int changes = 0;
            engine.DictionariesChangedEvent += (s, e) => changes++;
            var dictionary = engine.DicSpellers[0];

            dictionary.IsEnable = false;
            Assert.True(engine.HasError("radio"));

            engine.IsEnabled = false;
            Assert.False(engine.HasError("staiton"));
            Assert.Equal(2, changes);

            engine.AddDictionaryItem(new SpellCheckItem(Path.Combine(_folder, "news.dic"), Path.Combine(_folder, "news.aff"), engine));
            Assert.Single(engine.DicSpellers);
        }
    }
}
