/*
 * Plain holder that pairs a layout title with a page title.
 */
using System;

namespace NjmEditorModule.ImportExport.Logic
{
    public sealed class NotFoundData
    {
        public String LayoutTitle;
        public String PageTitle;
    }
}
