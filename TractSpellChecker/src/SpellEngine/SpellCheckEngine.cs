/*
 * Holds the loaded dictionaries and decides whether a word is misspelled. On construction it scans
 * a relative folder for .dic files that have a matching .aff and adds each pair, skipping any
 * whose extension-less path is already present. A word counts as correct if at least one enabled
 * dictionary accepts it. Changing IsEnabled or an item's IsEnable raises DictionariesChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NHunspell;

namespace TractSpellChecker.SpellEngine
{
    public class SpellCheckEngine
    {
        /// <summary>
        /// A relative path, resolved against the process's current directory.
        /// </summary>
        private static string _pathForDictionaries = @".\SpellCheckerComponents";

        /// <summary>
        /// Exposed directly through DicSpellers, so items added there bypass the path check in
        /// AddDictionaryItem.
        /// </summary>
        private readonly ObservableCollection<SpellCheckItem> _dicSpellers = new ObservableCollection<SpellCheckItem>();

        public event EventHandler DictionariesChangedEvent;

        public ObservableCollection<SpellCheckItem> DicSpellers
        {
            get { return _dicSpellers; }
        }

        private bool _isEnabled = true;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Setting the same value returns early, so no event is raised.
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                RaiseDictionariesChangedEvent();
            }
        }

        public SpellCheckEngine()
        {
            ScanDictionaries();
        }

        /// <summary>
        /// Сканирует папку для добалвения словарей
        /// </summary>
        public void ScanDictionaries()
        {
            if (Directory.Exists(_pathForDictionaries))
            {
                var di = new DirectoryInfo(_pathForDictionaries);

                foreach (var f in di.EnumerateFiles("*.dic"))
                {
                    // Strips the last ".dic", e.g. en_US.dic gives en_US, and then looks for
                    // en_US.aff in the same folder.
                    var indFirst = f.Name.LastIndexOf(".dic", StringComparison.Ordinal);
                    var nameFile = f.Name.Substring(0, indFirst);
                    var affFile = di.EnumerateFiles(String.Format("{0}.aff", nameFile)).FirstOrDefault();

                    // A .dic without its .aff is left unused.
                    if (affFile != null)
                    {
                        AddDictionaryItem(new SpellCheckItem(f.FullName, affFile.FullName, this));
                    }
                }
            }
        }

        public void RaiseDictionariesChangedEvent()
        {
            // The delegate is copied first so that a handler removed after the null check cannot
            // leave it null at the call.
            var ev = DictionariesChangedEvent;
            if (ev != null)
            {
                ev(this, new EventArgs());
            }
        }

        /// <summary>
        /// Добавляет запись к существующей коллекции словарей
        /// </summary>
        /// <param name="itemDict"></param>
        public void AddDictionaryItem(SpellCheckItem itemDict)
        {
            // Items match by extension-less path, so adding a second item for the same .dic does
            // nothing.
            var chItem = _dicSpellers.FirstOrDefault(c => c.DictionaryPath == itemDict.DictionaryPath);
            if (chItem == null)
            {
                _dicSpellers.Add(itemDict);
            }
        }

        public void RemoveDictionaryItem(SpellCheckItem itemDict)
        {
            // Nothing happens if no listed item has this path.
            var chItem = _dicSpellers.FirstOrDefault(c => c.DictionaryPath == itemDict.DictionaryPath);
            if (chItem != null)
            {
                _dicSpellers.Remove(itemDict);
            }
        }

        /// <summary>
        /// Проверка того, что есть error
        /// </summary>
        /// <param name="text"></param>
        public bool HasError(string text)
        {
            // A disabled engine reports every word as correct.
            if (!IsEnabled)
            {
                return false;
            }

            var hasNotError = false;
            if (_dicSpellers.Count > 0)
            {
                // Passes if any enabled dictionary accepts the word, e.g. with en and ru both
                // enabled, a Russian word passes through ru even though en rejects it.
                hasNotError = _dicSpellers.Any(c => c.IsEnable && !c.HasError(text));
            }

            if (hasNotError)
            {
                return false;
            }

            // With no dictionaries, or none enabled, every word is reported as an error.
            return true;
        }
    }
}
