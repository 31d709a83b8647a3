/*
 * A property-page plugin window that loads an object into controls, validates it, and writes the
 * controls back.
 */
using System;

namespace Solrovan.Plugins
{
    public interface IPropertyWnd : IWindow, IBasePlugin
    {
        String PageId { get; }
        String PageName { get; }

        bool GuiToObject(Object object_to_edit);
        void ObjectToGui(Object object_to_edit);
        bool ValidateObject(Object object_to_edit);
    }
}
