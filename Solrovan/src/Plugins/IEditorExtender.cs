/*
 * Extenders open editor sessions that add property pages, and each session closes with an OK
 * result.
 */
using System.Collections.Generic;

namespace Solrovan.Plugins
{
    public interface IEditorExtender
    {
        IEditorSession ExtendEditor(object object_to_edit, object editor);
    }

    public interface IEditorSession
    {
        List<IPropertyWnd> Extend();
        void Close(bool ok);
    }
}
