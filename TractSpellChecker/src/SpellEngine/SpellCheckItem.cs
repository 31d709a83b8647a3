/*
 * Wraps one Hunspell dictionary loaded from a .aff/.dic pair, together with a display name and an
 * enable flag. Toggling the flag notifies the owning engine, and a disabled item reports no
 * errors.
 */
using System;
using System.IO;
using NHunspell;

namespace TractSpellChecker.SpellEngine
{
    /// <summary>
    /// Представление модели словаря
    /// </summary>
    public class SpellCheckItem
    {
        private bool _isEnabled = true;

        /// <summary>
        /// Путь до словаря
        /// </summary>
        public string DictionaryPath { get; private set; }

        public string DictionaryName { get; set; }

        public bool IsEnable
        {
            get { return _isEnabled; }
            set 
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                // With no engine attached, a toggle only changes the flag.
                if (Engine != null)
                {
                    Engine.RaiseDictionariesChangedEvent();
                }
            }
        }

        public SpellCheckEngine Engine { get; private set; }

        private readonly Hunspell _hunspell;

        /// <summary>
        /// Инициализирует экземпляр SpellCheckItem
        /// </summary>
        /// <param name="pathDic"></param>
        public SpellCheckItem(string pathDic, string pathAff, SpellCheckEngine engine)
        {
            // Hunspell takes the affix file first, then the dictionary.
            _hunspell = new Hunspell(pathAff, pathDic);
            // The extension is dropped so the path can serve as the engine's duplicate key, e.g.
            // C:\dict\en_US.dic becomes C:\dict\en_US.
            DictionaryPath = Path.ChangeExtension(pathDic, null);

            // The name is the text after the last backslash, e.g. en_US; with no backslash,
            // LastIndexOf gives -1 and the whole path is used.
            var indFirst = DictionaryPath.LastIndexOf(@"\", StringComparison.Ordinal);
            DictionaryName = DictionaryPath.Substring(indFirst + 1, DictionaryPath.Length - indFirst - 1);

            Engine = engine;
        }
        
        public bool HasError(string str)
        {
            if (!_isEnabled)
            {
                return false;
            }

            var hasError = !_hunspell.Spell(str);
            return hasError;
        }
    }
}
