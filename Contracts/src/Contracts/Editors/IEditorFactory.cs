/*
 * Declares an editor view model factory, plus metadata exposing a Type.
 */
using System;
namespace Contracts.Editors
{
    public interface IEditorFactory
    {
        IEditorTypeViewModel CreateViewModel();
    }

    public interface IEditorFactoryMetadata
    {
        Type Type { get; }
    }
}
