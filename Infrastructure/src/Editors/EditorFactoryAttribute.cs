/*
 * Marks a class as a MEF export of IEditorFactory and carries its Type as export metadata, by
 * which EditorResolver picks the factory for a given data type.
 */
using System;
using System.ComponentModel.Composition;
using Contracts.Editors;

namespace Infrastructure.Editors
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    [MetadataAttribute]
    public class EditorFactoryAttribute : ExportAttribute, IEditorFactoryMetadata
    {
        public EditorFactoryAttribute()
            : base(typeof(IEditorFactory))
        { }

        public Type Type { get; set; }
    }
}
