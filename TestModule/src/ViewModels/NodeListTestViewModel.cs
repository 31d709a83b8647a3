/*
 * Connects BuilderDataProvider to a NodeCollectionView. The view uses the provider's columns and
 * an initially empty NodeList, and each Changed event copies the provider's nodes into that list
 * under an update lock.
 */
using System;
using System.Collections.Generic;
using Contracts.Editors;
using Controls.ViewModels;
using TestModule.Model;

namespace TestModule.ViewModels
{
    class NodeListTestViewModel
    {
        #region Properties

        public NodeCollectionView VM { get; protected set; }

        #endregion

        #region Fields
        BuilderDataProvider Data;

        private readonly IEditorResolver EditorResolver;
        #endregion

        #region Constructors

        public NodeListTestViewModel(IEditorResolver editorResolver)
        {
            if (editorResolver == null)
                throw new ArgumentNullException();

            EditorResolver = editorResolver;
            Data = new BuilderDataProvider(editorResolver);

            Data.Changed += this.data_Changed;

            var cols = Data.Columns;


            // Built from the provider's Columns instance, so later edits to those column objects
            // are seen here as well.
            VM = new NodeCollectionView(cols);

            // Присоединяем данные

            VM.SetSource(Source, false);



        }

        #endregion

        #region Methods


        void data_Changed(Controls.ViewModels.INodeCollectionInfo source)
        {
            // Runs on the thread that raises Changed, which here is the provider's timer thread;
            // the items are added inside the LockUpdate scope, which ends when it is disposed.
            using (this.VM.LockUpdate(true))
            {
                Source.Items.AddRange(source.Items);
            }

        }

        #endregion

        #region Fields

        /// <summary>
        /// Field initializers run before the constructor body, so Source already exists when
        /// SetSource receives it.
        /// </summary>
        private NodeList Source = new NodeList();
        #endregion
    }
}
