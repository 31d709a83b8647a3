/*
 * Works as a facade over three workers, which it builds once from the same IManager: export,
 * import and page copying. Each public method forwards its arguments unchanged to the matching
 * worker. The export worker also receives the image manager from the ImageFactory singleton, and
 * the import worker receives the settings manager and media system. The resolver and context
 * passed to export and import are handed through untouched, so conflict decisions stay with the
 * caller.
 */
using System;
using System.Collections.Generic;
using NJM.Model;
using NjmEditorModule.ImportExport.Logic;
using TORBEVIA.Schedule.Types;
using BriraVik.NewDesign.Utils.ImageUtils;
using TORBEVIA.Media;

namespace NjmEditorModule.ImportExport
{
    public sealed class ExportImportManager
    {
        private readonly ExportManager _exportManager;
        private readonly ImportManager _importManager;
        private readonly CopyPageManager _copyPageManager;

        public ExportImportManager(IManager manager, IDBApi db_api, TORBEVIA.Core.SettingsManager settings_manager, IMediaSystem media_system)
        {
            _exportManager = new ExportManager(manager, db_api, ImageFactory.Instance.ImageManager);

            _importManager = new ImportManager(manager, db_api, settings_manager, media_system);

            _copyPageManager = new CopyPageManager(manager);
        }

        public void ExportLayouts(String file,
                                  IList<String> layouts,
                                  Func<Object, Object, RestoreAction> resolver,
                                  Object context)
        {
            _exportManager.ExportLayouts(file, layouts, resolver, context);
        }

        public IEnumerable<ILayoutInfo> ImportLayouts(String file,
                                                      IList<String> layout_file_names,
                                                      Func<Object, Object, RestoreAction> resolver,
                                                      Object context,
                                                      out String errors)
        {
            // Problems are reported through the errors out string alongside the returned layout
            // infos; exceptions from the worker are not caught here.
            return _importManager.ImportLayouts(file, layout_file_names, resolver, context, out errors);
        }

        public void CopySelectedPages(List<IPage> pages, String id, String current, String postfix, Action<Action> ui_dispatcher_action)
        {
            // The copy worker shows all its message boxes through ui_dispatcher_action, so the
            // caller decides on which thread they appear.
            _copyPageManager.CopySelectedPages(pages, id, current, postfix, ui_dispatcher_action);
        }
    }
}
