/*
 * Declares a resolver that returns an editor view model for a type.
 */
using System;

namespace Contracts.Editors
{
    public interface IEditorResolver
    {
        IEditorTypeViewModel GetViewModel(Type type);
    }
}
