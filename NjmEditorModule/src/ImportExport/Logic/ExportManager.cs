/*
 * Packs one or more layouts into a single zip archive. Each layout's data, the layouts its master
 * pages come from, images, groups, playing items, attributes and attribute values are written into
 * a temporary folder next to the target file. ExportLayouts drives the Export* steps in a fixed
 * order for each layout and gathers the source files that could not be found. When files are
 * missing, the stored resolver decides whether the archive is still written. ZipDirectory then
 * replaces the target file, and the temporary folder is always deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.TypesFactory;
using NJM.Model;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.NewDesign.Utils.ImageUtils.Converters;
using BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers;
using PlayerContract;
using ImageFormat = BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers.ImageFormat;

namespace NjmEditorModule.ImportExport.Logic
{
    internal class ExportManager : BaseExportImportManager
    {
        /// <summary>
        /// Set on each ExportLayouts call. It receives the set of missing file paths and the
        /// context, and the archive is written only if it returns RestoreAction.Keep.
        /// </summary>
        private Func<object, object, RestoreAction> _conflictResolver;
        private object _resolverContext;

        private readonly IImageFileManager _imageFileManager;

        public ExportManager(IManager manager, IDBApi db_api, IImageFileManager image_file_manager)
        {
            NjmManager = manager;
            DBApi = db_api;
            _imageFileManager = image_file_manager;
        }

        public void ExportLayouts(string file, IList<string> layouts, Func<object, object, RestoreAction> resolver, 
            object context)
        {
            _conflictResolver = resolver;
            _resolverContext = context;

            // A null list means every layout the manager returns. An empty list returns before any
            // temporary folder is created.
            if (layouts == null)
            {
                layouts = NjmManager.GetLayouts((string[])null).Select(li => li.Id).ToList();
            }

            if (!layouts.Any())
            {
                return;
            }

            var folder = Path.GetDirectoryName(file);
            // The random name places the staging folder on the same drive as the target.
            // Everything written into it becomes the archive's content.
            var tempfolder = Path.Combine(folder, Path.GetRandomFileName());
            var directory = Directory.CreateDirectory(tempfolder);
            try
            {
                // Missing paths from images and phonograms are merged across all layouts. Because
                // it is a set, a file missing from several layouts is reported once.
                HashSet<string> missingFiles = new HashSet<string>();
                ExportDatabaseInfo(tempfolder);
                foreach (var id in layouts)
                {
                    var layout = LoadLayout(id);
                    missingFiles.UnionWith(ExportDependencies(tempfolder, layout));
                    ExportLayoutInfo(tempfolder, layout, false);
                    missingFiles.UnionWith(ExportImages(tempfolder, layout));
                    // Every step here passes dependency false, so these files use the plain
                    // templates. Only ExportDependencies writes prefixed dependency files.
                    ExportGroupInfo(tempfolder, layout, false);
                    ExportPhonogramInfo(tempfolder, layout, false);
                    missingFiles.UnionWith(ExportPhonograms(tempfolder, layout));
                    ExportAttributes(tempfolder, layout, false);
                    ExportAttributeValues(tempfolder, layout, false);
                }

                // The resolver runs only when something is missing. Any answer other than Keep
                // skips the zip, and the staging folder is still deleted in the finally block.
                if (missingFiles.Count == 0 || 
                    _conflictResolver(missingFiles, _resolverContext) == RestoreAction.Keep)
                {
                    ZipDirectory(directory.FullName, file);
                }
            }

            finally
            {
                // Top-level files are deleted one by one before the recursive delete, which also
                // removes the image and phonogram subfolders.
                foreach (var f in directory.GetFiles())
                {
                    f.Delete();
                }
                directory.Delete(true);
            }
        }

        private void ExportDatabaseInfo(string directory)
        {
            var path = Path.Combine(directory, DBInfoFile);
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var info = LoadDatabaseInfo();
                var serializer = new DataContractSerializer(info.GetType());
                serializer.WriteObject(stream, info);
            }
        }
        /// <summary>
        /// Each page with a MasterId is mapped to the layout that contains that master. Only that
        /// layout's definition is written, under the dependency prefix, without its images, items
        /// or attributes. The returned set is always empty. Example: pages with MasterId 7 and 9
        /// that both resolve to layout 3 add "3" twice. The second pass finds the file already
        /// written and skips it.
        /// </summary>
        private HashSet<string> ExportDependencies(string directory, ILayout layout)
        {
            var missingFiles = new HashSet<string>();
            var dependencies = new List<string>();
            if (layout.Pages != null)
            {
                foreach (var page in layout.Pages)
                {
                    if (page.MasterId != null)
                        dependencies.Add(DBApi.GetContainingLayout(page.MasterId.Value).ToString());
                }
            }

            foreach (var id in dependencies)
            {
                // The check works on the staging folder itself, so a dependency shared by several
                // exported layouts is written only once per export.
                if (!IsAlreadyExported(directory, id))
                {
                    var dependencyLayout = LoadLayout(id);
                    ExportLayoutInfo(directory, dependencyLayout, true);
                }
            }

            return missingFiles;
        }
        private bool IsAlreadyExported(string directory, string id)
        {
            // The prefix and template are joined first and the id is formatted into the result.
            // ExportLayoutInfo builds the same name with dependency true, so the two must stay in
            // step.
            var fileName = String.Format(DependencyFilePrefix + LayoutFileTemplate, id);
            var path = Path.Combine(directory, fileName);
            return File.Exists(path);
        }
        private void ExportLayoutInfo(string directory, ILayout layout, bool dependency)
        {
            var fileName = String.Format(dependency ? 
                DependencyFilePrefix + LayoutFileTemplate : LayoutFileTemplate, layout.Id);
            var path = Path.Combine(directory, fileName);
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var serializer = new DataContractSerializer(layout.GetType());
                serializer.WriteObject(stream, layout);
            }
        }
        /// <summary>
        /// Pages that use a master are skipped, because their visuals come from the master layout.
        /// Every background or icon that ExportImage cannot export is added to the returned set.
        /// Empty names are included, since ExportImage returns false for them.
        /// </summary>
        private HashSet<string> ExportImages(string directory, ILayout layout)
        {
            HashSet<string> missingFiles = new HashSet<string>();
            if (layout.Pages == null)
            {
                return missingFiles;
            }
            foreach (var page in layout.Pages)
            {
                if (page.MasterId != null)
                {
                    continue;
                }
                if (page.BackgroundImage != null && !ExportImage(directory, page.BackgroundImage))
                {
                    missingFiles.Add(page.BackgroundImage);
                }
                if (page.Buttons != null)
                {
                    foreach (var button in page.Buttons)
                    {
                        if (button.IconPath != null && !ExportImage(directory, button.IconPath))
                        {
                            missingFiles.Add(button.IconPath);
                        }
                    }
                }
            }
            return missingFiles;
        }
        /// <summary>
        /// Returns whether the image can be found in the archive or is resolvable without it.
        /// </summary>
        private bool ExportImage(string directory, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }
            // Local image uids are counted as present without copying anything.
            if (ImageFactory.Instance.IsLocalImageUid(name))
            {
                return true;
            }
            if (ImageFactory.Instance.IsRemoteImageUid(name))
            {
                var theme = ImageNameConverter.GetThemeFromUid(name, ImageNameConverter.IconType.Remote);
                var imgName = ImageNameConverter.GetNameFromUid(name, ImageNameConverter.IconType.Remote);

                byte[] content = null;
                ImageFormat format = ImageFormat.Png;

                // A remote image comes from the image file manager by theme and name. If the
                // manager cannot supply it, the image is reported as missing.
                if (!_imageFileManager.GetImage(theme, imgName, out content, out format))
                {
                    return false;
                }

                // The destination path is theme\name below the staging folder. If it already
                // exists from an earlier button or layout, the bytes fetched above are discarded.
                var destName = LocalNameFromSourceName(directory, Path.Combine(theme, imgName), false);
                Directory.CreateDirectory(Path.GetDirectoryName(destName));
                if (File.Exists(destName))
                {
                    return true;
                }

                using (var destStream = File.Create(destName))
                {
                    destStream.Write(content, 0, content.Length);
                }

                return true;
            }
            else
            {
                // Any other name is treated as a file path and must exist on disk. The copy is
                // skipped when an earlier reference already placed it.
                if (!IsFileName(name) || !File.Exists(name))
                {
                    return false;
                }

                var destination = LocalNameFromSourceName(directory, name, false);

                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                if (!File.Exists(destination))
                {
                    File.Copy(name, destination);
                }
                return true;
            }
        }
        private void ExportGroupInfo(string directory, ILayout layout, bool dependency)
        {
            var fileName = String.Format(dependency ? 
                DependencyFilePrefix + GroupsFileTemplate : GroupsFileTemplate, layout.Id);
            var path = Path.Combine(directory, fileName);
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var groups = new List<GroupInfo>();
                if (layout.LayoutGroups != null)
                {
                    foreach (var id in layout.LayoutGroups)
                    {
                        groups.Add(LoadGroupInfo(id));
                    }
                }
                var serializer = new DataContractSerializer(groups.GetType());
                serializer.WriteObject(stream, groups);
            }
        }
        /// <summary>
        /// Writes the playing items referenced by buttons on non-master pages. If Pages is null,
        /// the early return happens inside the using block, so the items file is left at zero
        /// length rather than holding an empty list.
        /// </summary>
        private void ExportPhonogramInfo(string directory, ILayout layout, bool dependency)
        {
            var fileName = String.Format(dependency ? 
                DependencyFilePrefix + ItemsFileTemplate : ItemsFileTemplate, layout.Id);
            var path = Path.Combine(directory, fileName);
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var items = new List<IDataBaseItem>();
                if (layout.Pages == null)
                {
                    return;
                }

                var buttons = layout.Pages
                    .Where(p => p.MasterId == null && p.Buttons != null)
                    .SelectMany(p => p.Buttons)
                    .SelectMany(x => x.PlayingItems);

                foreach (var button in buttons)
                {
                    // Int32.Parse throws on a non-numeric id, which aborts the whole export.
                    // Duplicates are found by comparing against each loaded item's Identity.
                    // Example: buttons playing "5", "5" and "8" load item 5 once and item 8 once.
                    var id = Int32.Parse(button.Id);
                    if (items.All(x => x.Identity != id))
                    {
                        items.Add(LoadDataBaseItem(button.Id));

                    }
                }
                // DataBaseItem is passed as a known type because the list is declared with the
                // interface type IDataBaseItem.
                var serializer = new DataContractSerializer(items.GetType(), new[] {typeof(DataBaseItem)});
                serializer.WriteObject(stream, items);
            }
        }
        /// <summary>
        /// Copies the media file of every playing item on non-master pages into the staging folder.
        /// Source paths that do not exist are returned as missing. Items are loaded again for each
        /// occurrence, without deduplication.
        /// </summary>
        private HashSet<string> ExportPhonograms(string directory, ILayout layout)
        {
            var missingFiles = new HashSet<string>();
            if (layout.Pages == null)
            {
                return missingFiles;
            }
            var buttons = layout.Pages
                .Where(p => p.MasterId == null && p.Buttons != null)
                .SelectMany(p => p.Buttons)
                .SelectMany(x => x.PlayingItems);


            foreach (var button in buttons)
            {
                var phonogram = LoadDataBaseItem(button.Id);
                if (phonogram.MediaItem != null 
                    && phonogram.MediaItem.File != null
                    && !String.IsNullOrEmpty(phonogram.MediaItem.File.File))
                {
                    var localFile = LocalNameFromSourceName(directory, phonogram.MediaItem.File.File, true);
                    Directory.CreateDirectory(Path.GetDirectoryName(localFile));
                    if (File.Exists(phonogram.MediaItem.File.File))
                    {
                        if (!File.Exists(localFile))
                        {
                            File.Copy(phonogram.MediaItem.File.File, localFile);
                            // The copy keeps the source's attributes and its UTC creation, access
                            // and write times.
                            File.SetAttributes(localFile, File.GetAttributes(phonogram.MediaItem.File.File));
                            File.SetCreationTimeUtc(localFile, File.GetCreationTimeUtc(phonogram.MediaItem.File.File));
                            File.SetLastAccessTimeUtc(localFile, File.GetLastAccessTimeUtc(phonogram.MediaItem.File.File));
                            File.SetLastWriteTimeUtc(localFile, File.GetLastWriteTimeUtc(phonogram.MediaItem.File.File));
                        }
                    }
                    else
                    {
                        missingFiles.Add(phonogram.MediaItem.File.File);
                    }  
                }
            }

            return missingFiles;
        }
        /// <summary>
        /// Collects every attribute used by the items' property values. Properties whose id is not
        /// an integer are ignored. As in ExportPhonogramInfo, a null Pages leaves an empty file.
        /// </summary>
        private void ExportAttributes(string directory, ILayout layout, bool dependency)
        {
            var fileName = String.Format(dependency ? 
                DependencyFilePrefix + AttributesFileTemplate : AttributesFileTemplate, layout.Id);
            var path = Path.Combine(directory, fileName);
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var atts = new List<Attrib>();

                if (layout.Pages == null)
                {
                    return;
                }

                var buttons = layout.Pages
                    .Where(p => p.MasterId == null && p.Buttons != null)
                    .SelectMany(p => p.Buttons)
                    .SelectMany(x => x.PlayingItems);


                foreach (var button in buttons)
                {
                    var phonogram = LoadDataBaseItem(button.Id);
                    if (phonogram.MediaItem != null 
                        && phonogram.MediaItem.PropertyStorage != null
                        && phonogram.MediaItem.PropertyStorage.PropertyValues != null)
                    {
                        foreach (var pv in phonogram.MediaItem.PropertyStorage.PropertyValues)
                        {
                            int nativeid;
                            if (Int32.TryParse(pv.Property.Id, out nativeid))
                            {
                                var attribute = LoadAttribute(pv.Property.Id);
                                // Deduplication is by attribute Id, so each attribute appears once
                                // even when many items share it.
                                if (!atts.Any(a => a.Id.Equals(attribute.Id)))
                                {
                                    atts.Add(attribute);
                                }
                            }
                        }
                    }
                }
                var serializer = new DataContractSerializer(atts.GetType());
                serializer.WriteObject(stream, atts);
            }
        }
        /// <summary>
        /// Collects the attribute values held in the items' numeric-id properties, each looked up
        /// by value name within its attribute. Values are deduplicated by Id.
        /// </summary>
        private void ExportAttributeValues(string directory, ILayout layout, bool dependency)
        {
            var fileName = String.Format(dependency
                    ? DependencyFilePrefix + AttributevaluesFileTemplate
                    : AttributevaluesFileTemplate,
                layout.Id);
            var path = Path.Combine(directory, fileName);
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var attvs = new List<MediaAttributeValue>();

                if (layout.Pages == null)
                {
                    return;
                }

                var buttons = layout.Pages
                    .Where(p => p.MasterId == null && p.Buttons != null)
                    .SelectMany(p => p.Buttons)
                    .SelectMany(x => x.PlayingItems);


                foreach (var button in buttons)
                {
                    var phonogram = LoadDataBaseItem(button.Id);

                    if (phonogram.MediaItem != null
                        && phonogram.MediaItem.PropertyStorage != null
                        && phonogram.MediaItem.PropertyStorage.PropertyValues != null)
                    {
                        foreach (var pv in phonogram.MediaItem.PropertyStorage.PropertyValues)
                        {
                            int nativeid;
                            if (Int32.TryParse(pv.Property.Id, out nativeid))
                            {
                                // A numeric property id is assumed to carry an MdbAttributeImpl
                                // value. Any other value type makes the cast throw.
                                var propattv = (MdbAttributeImpl) pv.Value;
                                if (propattv.Values != null)
                                {
                                    foreach (var propav in propattv.Values)
                                    {
                                        var attv = LoadAttributeValue(pv.Property.Id, propav.AttributeValue);
                                        if (!attvs.Any(a => a.Id.Equals(attv.Id)))
                                        {
                                            attvs.Add(attv);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                var serializer = new DataContractSerializer(attvs.GetType());
                serializer.WriteObject(stream, attvs);
            }
        }
        private DatabaseInfo LoadDatabaseInfo()
        {
            return new DatabaseInfo
            {
                Uid = DBApi.GetParameter(DBUidName)
            };
        }
        private GroupInfo LoadGroupInfo(string id)
        {
            // First throws if the manager has no group with this id, which ends the export.
            return NjmManager.GetGroups().First(a => a.Id.Equals(id));
        }
        private Attrib LoadAttribute(string id)
        {
            Attrib result = DBApi.GetAttribute(Int32.Parse(id));
            // A null result and a result with Id 0 are both treated as not found. Either throws
            // and stops the export before anything is zipped.
            if (result == null)
            {
                throw new Exception("Can not find Attrib.");
            }
            if (result.Id == 0)
            {
                throw new Exception("Can not find Attrib.");
            }
            return result;
        }
        private MediaAttributeValue LoadAttributeValue(string id, string name)
        {
            // The value is looked up by its name within the attribute whose numeric id is given. A
            // null or zero-Id result is rejected the same way as in LoadAttribute.
            MediaAttributeValue result = DBApi.FindByName(name, Int32.Parse(id));
            if (result == null)
            {
                throw new Exception("Can not find MediaAttributeValue.");
            }
            if (result.Id == 0)
            {
                throw new Exception("Can not find MediaAttributeValue.");
            }
            return result;
        }

        /// <summary>
        /// ZipFile.CreateFromDirectory fails if the target exists, so an existing file is first
        /// moved aside under a random name. It is deleted once the new archive is written. On any
        /// failure the old file is moved back and the exception is rethrown.
        /// </summary>
        private void ZipDirectory(string directory, string file)
        {
            string initialName = null;
            if (File.Exists(file))
            {
                initialName = Path.Combine(Path.GetDirectoryName(file), Path.GetRandomFileName());
                File.Move(file, initialName);
            }
            try
            {
                ZipFile.CreateFromDirectory(directory, file);
                if (initialName != null)
                {
                    File.Delete(initialName);
                }
            }
            catch (Exception)
            {
                if (initialName != null)
                {
                    File.Move(initialName, file);
                }
                throw;
            }
        }
    }
}
