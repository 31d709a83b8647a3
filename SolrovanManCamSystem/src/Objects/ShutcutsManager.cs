/*
 * Keeps a list of shortcuts that stays unique by name when filled through Add, and stores it in a
 * value container as a flat tree of keys. Save writes a count under ShutcutsSettings and one
 * ShutcutNode_N node per shortcut with its name, object name and type; Load reads the same layout
 * back. Descriptions are not saved, so loaded shortcuts start with an empty one that a later Add
 * under the same name fills in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrovan.ManCamSystem.Objects
{
    public class ShutcutsManager
    {
        private string rootNodeName = "ShutcutsSettings";
        private string shutcutNodeName = "ShutcutNode";
        private List<MCSShortcut> shortcuts = new List<MCSShortcut>();

        public ShutcutsManager( )
        {
        }

        public List<MCSShortcut> Shortcuts
        {
            get { return shortcuts; }
            set { shortcuts = value; }
        }

        /// <summary>
        /// A shortcut whose name already exists is not added; it only supplies its description when
        /// the stored one is empty, and is otherwise ignored.
        /// </summary>
        public void Add( MCSShortcut shortcut )
        {
            MCSShortcut sc = this.Find( shortcut.ShortCutName );
            if ( sc != null )
            {
                if ( string.IsNullOrEmpty( sc.ShortCutDescription ) )
                {
                    sc.ShortCutDescription = shortcut.ShortCutDescription;
                }
                return;
            }

            shortcuts.Add( shortcut );
        }

        public MCSShortcut Find( string shortcutName )
        {
            return shortcuts.Find( item => shortcutName == item.ShortCutName );
        }

        /// <summary>
        /// Removes every entry with that name, not just the given instance.
        /// </summary>
        public void Remove( MCSShortcut shortcut )
        {
            shortcuts.RemoveAll( item => shortcut.ShortCutName == item.ShortCutName );
        }

        public void Remove( string shortcutName )
        {
            shortcuts.RemoveAll( item => shortcutName == item.ShortCutName );
        }

        /// <summary>
        /// Appends to the current list without clearing it or checking names, so loading twice
        /// duplicates entries. A missing count converts from null to 0 and loads nothing; slots
        /// with an empty name are skipped.
        /// </summary>
        public void Load( IRemoteControl remoteControl, IValueContainer container )
        {
            if ( container == null )
            {
                return;
            }

            int shortcutsCount = Convert.ToInt32( container.GetValue( string.Format( "{0}\\ShortcutsCount", rootNodeName ) ) );
            for ( int i = 0; i < shortcutsCount; ++i )
            {
                string shortCutNodeName = string.Format( "{0}_{1}", shutcutNodeName, i );
                string cutName = Convert.ToString( container.GetValue( string.Format( "{0}\\{1}\\Name", rootNodeName, shortCutNodeName ) ) );
                if ( string.IsNullOrEmpty( cutName ) )
                {
                    continue;
                }

                var objectName = Convert.ToString( container.GetValue( string.Format( "{0}\\{1}\\ObjectName", rootNodeName, shortCutNodeName ) ) );
                // Save stores the type as its integer value, and it is cast back here.
                var shortcutType = ( MCSShortcutType )Convert.ToInt32( container.GetValue( string.Format( "{0}\\{1}\\ShortcutType", rootNodeName, shortCutNodeName ) ) );
                MCSShortcut sc = new MCSShortcut( remoteControl, shortcutType, cutName, "", objectName );
                shortcuts.Add( sc );
            }
        }

        public void Save( IValueContainer container )
        {
            if ( container == null )
            {
                return;
            }

            // 保存Shortcuts
            container.SetValue( string.Format( "{0}\\ShortcutsCount", rootNodeName ), shortcuts.Count );
            
            // Three shortcuts give ShortcutsCount = 3 and nodes ShutcutNode_0 to ShutcutNode_2,
            // each holding Name, ObjectName and ShortcutType, the layout Load expects.
            int index = 0;
            string shortCutNodeName;
            foreach( MCSShortcut shortcut in shortcuts )
            {
                shortCutNodeName = string.Format( "{0}_{1}", shutcutNodeName, index++ );
                container.SetValue( string.Format( "{0}\\{1}\\Name", rootNodeName, shortCutNodeName ), shortcut.ShortCutName );
                container.SetValue( string.Format( "{0}\\{1}\\ObjectName", rootNodeName, shortCutNodeName ), shortcut.ObjectName );
                container.SetValue( string.Format( "{0}\\{1}\\ShortcutType", rootNodeName, shortCutNodeName ), Convert.ToInt32( shortcut.ShortcutType ) );
            }            
        }
    }
}
