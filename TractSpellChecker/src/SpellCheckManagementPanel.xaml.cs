/*
 * Code-behind for a panel that adds dictionary pairs to a SpellCheckEngine taken from its
 * DataContext. When the data context changes, the engine is read again and an error box is shown
 * if the context is not an engine; loading repeats that check. The add handler opens a
 * multi-select file dialog and groups the chosen files by path without extension. Only groups
 * holding exactly one .dic and one .aff become SpellCheckItem entries.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TractSpellChecker.SpellEngine;

namespace TractSpellChecker
{
    /// <summary>
    /// Interaction logic for SpellCheckManagementPanel.xaml
    /// </summary>
    public partial class SpellCheckManagementPanel : UserControl
    {
        public SpellCheckManagementPanel()
        {
            InitializeComponent();
        }

        private void AddDictionariesClick(object sender, RoutedEventArgs e)
        {
            // Without an engine there is nothing to add to, so the dialog is not opened.
            if (!CheckEngine())
            {
                return;
            }

            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "Dictionary Files (*.dic, *.aff) | *.dic; *.aff;",
                Multiselect = true
            };

            if (dialog.ShowDialog() == true)
            {
                // Grouping by full path minus extension pairs x.dic with x.aff from the same
                // folder, while a lone .dic or an .aff from another folder ends up in a group of
                // one and is skipped.
                var groupsFiles = dialog.FileNames.GroupBy(c => Path.ChangeExtension(c, null));
                foreach (var g in groupsFiles)
                {
                    var grForFile = g.ToArray();
                    if (grForFile.Length == 2)
                    {
                        var pathDic = grForFile.FirstOrDefault(c => c.EndsWith(".dic"));
                        var pathAff = grForFile.FirstOrDefault(c => c.EndsWith(".aff"));

                        // EndsWith is case-sensitive, so a pair with upper-case extensions is
                        // dropped here.
                        if (!String.IsNullOrEmpty(pathDic) && !String.IsNullOrEmpty(pathAff))
                        {
                            // The engine ignores an item whose extension-less path is already
                            // listed, but the SpellCheckItem and its Hunspell instance are built
                            // before that check.
                            SpellEngine.AddDictionaryItem(new SpellCheckItem(pathDic, pathAff, SpellEngine));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Команда добавления словаря
        /// </summary>
        public ICommand AddDictionaryCommand { get; private set; }

        /// <summary>
        /// Команда удаления словаря
        /// </summary>
        public ICommand RemoveDictionaryCommand { get; private set; }

        private SpellCheckEngine _spellEngine;

        /// <summary>
        /// Движок проверки орфографии, задаётся через DataContext
        /// </summary>
        public SpellCheckEngine SpellEngine
        {
            get { return _spellEngine; }
            // Assigns without any check; the data context handler overwrites this with null when
            // the context is not a SpellCheckEngine.
            set { _spellEngine = value; }
        }

        /// <summary>
        /// Проверка того, что в загруженном контексте заргузился правильный объект
        /// </summary>
        private bool CheckEngine()
        {
            if (_spellEngine == null)
            {
                MessageBox.Show("Не задан SpellCheckEngine (DataContext)! Работа со словарями невозможна.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        private void SpellCheckManagementPanel_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The "as" cast gives null for any other context type, which CheckEngine then reports.
            _spellEngine = DataContext as SpellCheckEngine;
            CheckEngine();
        }

        private void SpellCheckManagementPanel_OnLoaded(object sender, RoutedEventArgs e)
        {
            CheckEngine();
        }
    }
}
