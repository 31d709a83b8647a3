/*
 * Imports layouts from a zip archive into the editor database and media storage, returning the
 * layouts it newly created plus a text error log. The archive is extracted to a randomly named
 * folder beside it; for each layout file the matching groups, attributes, attribute values, items
 * and the shared dependency layouts are read. Restoration then runs in a fixed order, because each
 * step's old-id-to-new-id map feeds the next. Each Check method returns an existing id to reuse,
 * -1 to create or -2 to replace, and asks the resolver on a name conflict. The resolver, its
 * context and the error log are set per ImportLayouts call, so the private methods rely on that
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BELTEZO;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.TypesFactory;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.NewDesign.Utils.ImageUtils.Converters;
using BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers;
using NjmEditorModule.ImportExport.Logic.Support;
using BriraVik;
using NJM;
using NJM.Model;
using PlayerContract;

namespace NjmEditorModule.ImportExport.Logic
{
	/// <summary>
	/// Holds per-import state in fields, so one instance should not run two imports at the same
	/// time.
	/// </summary>
	internal class ImportManager : BaseExportImportManager
	{
		/// <summary>
		/// Called with the conflicting imported object and the context, and must answer Keep,
		/// Replace or Rename; any other answer is treated like Rename. It is also called with a
		/// NotFoundData, and that answer is ignored.
		/// </summary>
		private Func<object, object, RestoreAction> _conflictResolver;
		private object _resolverContext;
		private readonly SettingsManager _settingsManager;
		private readonly IMediaSystem _mediaSystem;

		private readonly IImageFileManager _imageFileManager;
		/// <summary>
		/// Replaced at the start of every ImportLayouts call and turned into the returned error
		/// text at its end.
		/// </summary>
		private ErrorLog _errorLog;

		public ImportManager(IManager manager, IDBApi db_api, SettingsManager settings_manager, IMediaSystem media_system)
		{
			NjmManager = manager;
			DBApi = db_api;
			_settingsManager = settings_manager;
			_mediaSystem = media_system;
			_imageFileManager = ImageFactory.Instance.ImageManager;
		}

		/// <summary>
		/// A null name list means every file in the archive that matches LayoutFileMask. Only
		/// layouts that were created anew end up in the result. Replaced layouts are saved but not
		/// returned, and kept or matching ones are skipped. Exceptions propagate after the
		/// temporary folder is removed, and errors is then left unset.
		/// </summary>
		public IEnumerable<ILayoutInfo> ImportLayouts(string file,
			IList<string> layout_file_names,
			Func<object, object, RestoreAction> resolver,
			object context,
			out string errors)
		{
			_errorLog = new ErrorLog();
			var result = new List<ILayoutInfo>();
			_conflictResolver = resolver;
			_resolverContext = context;

			// Extraction runs before the try block, so the cleanup below only runs once the folder
			// exists.
			var directory = UnzipFile(file);
			try
			{
				if (layout_file_names == null)
				{
					layout_file_names = Directory.GetFiles(directory, LayoutFileMask).Select(Path.GetFileName).ToList();
				}
				if (layout_file_names.Any())
				{
					// The database info is read once and used to decide whether items came from
					// this same database.
					var info = ReadSerializedObject<DatabaseInfo>(Path.Combine(directory, DBInfoFile));
					foreach (var layout_file_name in layout_file_names)
					{
						var layout = ReadSerializedObject<CommonJmLayout>(Path.Combine(directory, layout_file_name));
						var dependencies = ReadDependencies(directory).ToList();
						// Companion files are found by swapping the layout prefix in the file
						// name, so "<LayoutFilePrefix>X" pairs with "<GroupsFilePrefix>X" and the
						// other prefixes.
						var groups_file_name = Path.Combine(directory, layout_file_name.Replace(LayoutFilePrefix, GroupsFilePrefix));
						var groups = ReadSerializedObject<List<GroupInfo>>(groups_file_name).ToList();
						var attributes_file_name = Path.Combine(directory, layout_file_name.Replace(LayoutFilePrefix, AttributesFilePrefix));
						var attributes = ReadSerializedObject<List<Attrib>>(attributes_file_name).ToList();
						var attributevalues_file_name = Path.Combine(directory, layout_file_name.Replace(LayoutFilePrefix, AttributevaluesFilePrefix));
						var attributevalues = ReadSerializedObject<List<MediaAttributeValue>>(attributevalues_file_name).ToList();
						var items_file_name = Path.Combine(directory, layout_file_name.Replace(LayoutFilePrefix, ItemsFilePrefix));
						// The concrete DataBaseItem type is passed so that the interface-typed
						// list can be deserialized.
						var items = ReadSerializedObject<List<IDataBaseItem>>(items_file_name, new []{ typeof(DataBaseItem) }).ToList();
						var was_restored = RestoreAll(info, layout, dependencies, groups, attributes, attributevalues, items, directory);
						if (was_restored)
						{
							result.Add(layout);
						}
					}
				}
			}
			finally
			{
				// CreateDirectory returns the existing folder here, so it gives a DirectoryInfo
				// for the extraction folder; files are deleted first, and then the whole tree is
				// deleted.
				var dir = Directory.CreateDirectory(directory);
				foreach (var file_info in dir.GetFiles())
				{
					file_info.Delete();
				}
				dir.Delete(true);
			}
			errors = _errorLog.GetLogAndRelease();
			return result;
		}

		/// <summary>
		/// Extracts into a new random subfolder of the archive's own folder and returns its path. A
		/// path with no parent folder, such as a root, gives null and is rejected.
		/// </summary>
		private string UnzipFile(string file)
		{
			var source_dir = Path.GetDirectoryName(file);
			if (source_dir == null)
			{
				throw new DirectoryNotFoundException();
			}
			var new_dir = Path.Combine(source_dir, Path.GetRandomFileName());
			ZipFile.ExtractToDirectory(file, new_dir);
			return new_dir;
		}

		/// <summary>
		/// Every file that matches DependencyFileMask is read as a layout. They are only used to
		/// turn exported master page ids back into layout and page titles.
		/// </summary>
		private IEnumerable<ILayout> ReadDependencies(string directory)
		{
			return Directory.GetFiles(directory, DependencyFileMask)
				.Select(x => ReadSerializedObject<CommonJmLayout>(x))
				.ToList();
		}

		/// <summary>
		/// Restores one layout and all it refers to, then saves it. Groups come first because
		/// layout group ids are remapped through them. Attributes come before values and items,
		/// because items are rewritten with the new attribute ids and value names. Items come
		/// before pages, because buttons point at item identities.
		/// </summary>
		private bool RestoreAll(DatabaseInfo info,
			ILayout layout,
			IList<ILayout> dependencies,
			IList<GroupInfo> groups,
			IEnumerable<Attrib> attributes,
			IList<MediaAttributeValue> attributevalues,
			IList<IDataBaseItem> items,
			string directory)
		{
			var layout_action = CheckLayout(layout);
			// A non-negative result is the id of an existing layout that matched or was kept.
			// Nothing is imported for it, not even groups.
			if (layout_action >= 0)
			{
				return false;
			}

			var group_map = RestoreGroups(groups);
			_errorLog.CurrentLayoutName = layout.Title;

			switch (layout_action)
			{
				// create
				case -1:
					// Id is left unset, so the manager assigns one on creation; the group ids are
					// translated into this database's ids first.
					var new_layout_info = (((ILayoutInfo)new LayoutInfo()
					{
						LayoutGroups = RemapGroups(layout.LayoutGroups, group_map),
						ReadyForAir = layout.ReadyForAir,
						Title = layout.Title,
						TmStamp = layout.TmStamp,
						Master = layout.Master,
						Type = layout.Type,
					}));
					new_layout_info = CreateLayout(new_layout_info);
					if (new_layout_info == null)
					{
						_errorLog.FailedToLoadLayout();
						return false;
					}
					// The values the manager assigned are copied back, so the later save writes
					// pages and buttons into the record just created.
					layout.Id = new_layout_info.Id;
					layout.LayoutGroups = new_layout_info.LayoutGroups;
					layout.ReadyForAir = new_layout_info.ReadyForAir;
					layout.Title = new_layout_info.Title;
					layout.TmStamp = new_layout_info.TmStamp;
					layout.Master = new_layout_info.Master;
					layout.Type = new_layout_info.Type;
					break;
				// update
				case -2:
					// On replace, CheckLayout has already set layout.Id to the existing layout's
					// id.
					layout.LayoutGroups = RemapGroups(layout.LayoutGroups, group_map);
					break;
			}

			RestoreImages(layout, directory);

			var attribute_map = RestoreAttributes(attributes);
			var value_map = RestoreAttributeValues(attributevalues, attribute_map);
			var phono_map = RestorePhonograms(info, items, attribute_map, value_map, directory);
			RestorePagesAndButtons(layout, dependencies, items, phono_map);
			var res = SaveLayout(layout);
			if (string.IsNullOrEmpty(res))
			{
				throw new Exception("Can not save layout.");
			}
			// True only for a created layout, which is the only case ImportLayouts adds to its
			// result.
			return layout_action == -1;
		}

		/// <summary>
		/// Returns a map from exported group id to the id in this database, both as strings. A
		/// non-numeric exported Id throws FormatException.
		/// </summary>
		private Dictionary<string, string> RestoreGroups(IEnumerable<GroupInfo> groups)
		{
			var result = new Dictionary<string, string>();
			foreach (var group in groups)
			{
				var old_id = int.Parse(group.Id);
				int new_id;
				var check_result = CheckGroupInfo(group);
				if (check_result < 0)
				{
					// Changes go through ChangeGroups with the full current list plus the imported
					// group, so the new id is read back from the saved list by title.
					var group_infos = NjmManager.GetGroups().ToList();
					switch (check_result)
					{
						// renamed
						case -1:
							// This case covers both a title that is absent and a Rename answer;
							// the cleared Id marks the group as a new entry.
							group.Id = "";
							break;
						// replaced
						case -2:
							// For a replace, CheckGroupInfo has already copied the existing id
							// into group.Id, so the old entry with that id is dropped in favour of
							// the imported one.
							group_infos.Remove(group_infos.First(a => a.Id.Equals(group.Id)));
							break;
					}
					group_infos.Add(group);
					var saved = NjmManager.ChangeGroups(group_infos);
					new_id = int.Parse(saved.First(a => a.Title.Equals(group.Title)).Id);
				}
				else
				{
					new_id = check_result;
				}
				var key = old_id.ToString();
				// When an exported id repeats, the first mapping stays.
				if (!result.ContainsKey(key))
				{
					result.Add(key, new_id.ToString());
				}
			}
			return result;
		}

		/// <summary>
		/// Rewrites background and button icon references into image ids in this installation.
		/// Pages with a master are skipped. A failed image is logged, and its reference is set to
		/// null.
		/// </summary>
		private void RestoreImages(ILayout layout, string directory)
		{
			if (layout.Pages == null)
			{
				return;
			}
			foreach (var page in layout.Pages)
			{
				if (page.MasterId.HasValue)
				{
					continue;
				}
				if (page.BackgroundImage != null)
				{
					var page_image = RestoreImage(directory, page.BackgroundImage);
					if (page_image == null)
					{
						_errorLog.FailedToLoadPageImage(page.Title, page.BackgroundImage);
					}
					page.BackgroundImage = page_image;
				}
				if (page.Buttons == null)
				{
					continue;
				}
				var path_filter = page.Buttons.Where(b => b.IconPath != null);
				foreach (var button in path_filter)
				{
					var button_image = RestoreImage(directory, button.IconPath);
					if (button_image == null)
					{
						_errorLog.FailedToLoadButtonImage(page.Title, button.Title, button.IconPath);
					}
					button.IconPath = button_image;
				}
			}
		}

		/// <summary>
		/// Returns an image id usable here, or null when the name is empty, the image is absent
		/// from the archive, or saving fails. Local image ids pass through unchanged.
		/// </summary>
		private string RestoreImage(string directory, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (ImageFactory.Instance.IsLocalImageUid(name))
			{
				return name;
			}
			if (IsFileName(name))
			{
				var theme = _imageFileManager.BackgroundThemeName;
				// A file path is flattened into one image name. For example "C:\img\a.png" becomes
				// "C\img\a.png" and then "C_img_a.png", and "\\srv\s\a.png" becomes
				// "UNC\srv\s\a.png" and then "UNC_srv_s_a.png".
				var image_name = name.Replace(":\\", "\\").Replace("\\\\", "UNC\\").Replace("\\", "_");
				// An image already stored under that name is reused without copying bytes from the
				// archive.
				if (_imageFileManager.IsImageExist(theme, image_name))
				{
					return ImageNameConverter.CreateUid(theme, image_name, ImageNameConverter.IconType.Remote);
				}
				var path = LocalNameFromSourceName(directory, name, false);
				if (!File.Exists(path))
				{
					return null;
				}
				if (_imageFileManager.SaveImage(theme, image_name, File.ReadAllBytes(path), false))
				{
					return ImageNameConverter.CreateUid(theme, image_name, ImageNameConverter.IconType.Remote);
				}
			}
			else
			{
				// Otherwise the name is a remote image id; its theme and image name locate both
				// the stored image and its copy inside the extracted folder, at theme\image.
				var theme = ImageNameConverter.GetThemeFromUid(name, ImageNameConverter.IconType.Remote);
				var image = ImageNameConverter.GetNameFromUid(name, ImageNameConverter.IconType.Remote);
				if (_imageFileManager.IsImageExist(theme, image))
				{
					return name;
				}
				var path = LocalNameFromSourceName(directory, Path.Combine(theme, image), false);
				if (!File.Exists(path))
				{
					return null;
				}
				if (_imageFileManager.SaveImage(theme, image, File.ReadAllBytes(path), false))
				{
					return name;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a map from exported attribute id to the id in this database. Create uses the id
		/// the database returns, replace renames the existing attribute, and a match or Keep uses
		/// the id CheckAttribute returned.
		/// </summary>
		private Dictionary<string, string> RestoreAttributes(IEnumerable<Attrib> attributes)
		{
			var result = new Dictionary<string, string>();
			foreach (var attribute in attributes)
			{
				var old_id = attribute.Id;
				var check_result = CheckAttribute(attribute);
				switch (check_result)
				{
					// create
					case -1:
						check_result = DBApi.CreateAttrib(attribute.Name, attribute.Partition).Id;
						break;
					// update
					case -2:
						if (!DBApi.ChangeAttribName(attribute.Id, attribute.Name))
						{
							throw new Exception("Can not change attribute name.");
						}
						check_result = attribute.Id;
						break;
				}

				var key = old_id.ToString();
				if (!result.ContainsKey(key))
				{
					result.Add(key, check_result.ToString());
				}
			}
			return result;
		}

		/// <summary>
		/// Keyed by attribute value name rather than id. Only a create can map a name to a
		/// different one, namely the name the database returns. AttribId is remapped first, and
		/// this throws KeyNotFoundException if its attribute was not among the exported ones.
		/// </summary>
		private Dictionary<string, string> RestoreAttributeValues(IEnumerable<MediaAttributeValue> attribute_values,
			IReadOnlyDictionary<string, string> map)
		{
			var result = new Dictionary<string, string>();
			foreach (var attribute_value in attribute_values)
			{
				attribute_value.AttribId = int.Parse(map[attribute_value.AttribId.ToString()]);
				var old_key = attribute_value.Name;
				var new_key = attribute_value.Name;
				var check_action = CheckMediaAttributeValue(attribute_value);
				switch (check_action)
				{
					// create
					case -1:
						new_key = DBApi.AddAttribVal(attribute_value.Name, attribute_value.AttribId, attribute_value.Partition).Name;
						break;
					// update
					case -2:
						if (!DBApi.ChangeAttribValName(attribute_value.Id, attribute_value.Name))
						{
							throw new Exception("Can not change attribute value name.");
						}
						new_key = attribute_value.Name;
						break;
				}
				if (!result.ContainsKey(old_key))
				{
					result.Add(old_key, new_key);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a map from exported item identity to the identity here, and writes the new
		/// identity into each item. Media files are copied and attributes remapped only for items
		/// that are created or replaced; matched or kept items just take the existing identity.
		/// </summary>
		private Dictionary<string, string> RestorePhonograms(DatabaseInfo info,
			IEnumerable<IDataBaseItem> items,
			IReadOnlyDictionary<string, string> attribute_map,
			IReadOnlyDictionary<string, string> value_map,
			string directory)
		{
			var result = new Dictionary<string, string>();
			foreach (var data_base_item in items)
			{
				var old_id = data_base_item.Identity;
				var check_result = CheckDataBaseItem(info, data_base_item);
				if (check_result < 0)
				{
					if (data_base_item.MediaItem != null)
					{
						PutMediaItemToStorage(attribute_map, value_map, directory, data_base_item);
					}
					switch (check_result)
					{
						// create
						case -1:
							data_base_item.Identity = check_result = DBApi.CreateItem(data_base_item).Identity;
							break;
						// update
						case -2:
							data_base_item.Identity = check_result = DBApi.UpdateItem(data_base_item).Identity;
							break;
					}
				}
				else
				{
					data_base_item.Identity = check_result;
				}

				var key = old_id.ToString();
				if (!result.ContainsKey(key))
				{
					result.Add(key, check_result.ToString());
				}
			}
			return result;
		}

		/// <summary>
		/// Rewrites the item's attribute ids and value names into this database's terms and copies
		/// its media file from the archive into storage. The casts assume the concrete property and
		/// value types, and the map indexers throw when an id or name is missing.
		/// </summary>
		private void PutMediaItemToStorage(IReadOnlyDictionary<string, string> attribute_map,
			IReadOnlyDictionary<string, string> value_map,
			string directory, IDataBaseItem data_base_item)
		{
			var attributevalue_ids = new List<int>();
			var has_properties = data_base_item.MediaItem.PropertyStorage != null
				&& data_base_item.MediaItem.PropertyStorage.PropertyValues != null;
			if (has_properties)
			{
				foreach (var property_value in data_base_item.MediaItem.PropertyStorage.PropertyValues)
				{
					int id;
					if (!int.TryParse(property_value.Property.Id, out id))
					{
						// Properties whose id is not numeric are left as exported.
						continue;
					}

					var property = (MdbAttributePropertyImpl)property_value.Property;
					property.Id = attribute_map[property.Id];
					var value = (MdbAttributeImpl)property_value.Value;
					value.DbId = uint.Parse(attribute_map[value.DbId.ToString()]);
					if (value.Values == null)
					{
						continue;
					}

					foreach (var attribute_value in value.Values)
					{
						if (!string.IsNullOrEmpty(value.AttributeName) && value.AttributeName.Equals(CategoriesAttribute))
						{
							// The category lookup uses the value name before value_map rewrites it
							// on the line below. Its id picks the storage subfolder.
							var id_attribute_value = DBApi.GetAttributeValues((int)value.DbId,
								data_base_item.Partition, data_base_item.Archive).FirstOrDefault(a =>
								a.Name.Equals(attribute_value.AttributeValue));
							if (id_attribute_value != null)
							{
								attributevalue_ids.Add(id_attribute_value.Id);
							}
						}
						attribute_value.AttributeValue = value_map[attribute_value.AttributeValue];
					}
				}
			}

			// An item without a file still keeps the attribute remapping done above.
			if (data_base_item.MediaItem.File == null || string.IsNullOrEmpty(data_base_item.MediaItem.File.File))
			{
				return;
			}

			// Only the first category found selects the storage location; with no category, null
			// is passed.
			var id_attrib_val = !attributevalue_ids.Any() ? (int?)null : attributevalue_ids.First();
			var storage_path = _settingsManager.D2SettingsInstance.GetStorage(data_base_item.Archive,
				(int)data_base_item.Partition, id_attrib_val);
			if (!Directory.Exists(storage_path))
			{
				try
				{
					Directory.CreateDirectory(storage_path);
				}
				catch (Exception)
				{
					// Any failure to create the storage folder is reported as this single
					// exception type.
					throw new DirectoryNotFoundException("Jingle root directory is unreachable");
				}
			}
			var file_path = LocalNameFromSourceName(directory, data_base_item.MediaItem.File.File, true);
			// If the archive lacks the file, the item keeps its exported file path.
			if (File.Exists(file_path))
			{
				data_base_item.MediaItem.File.File = _mediaSystem.PutSrcToStorage(Path.GetFileName(data_base_item.MediaItem.File.File),
					storage_path, file_path);
			}
		}

		/// <summary>
		/// Prepares pages and buttons for saving as new records in this database. Page ids are
		/// cleared. Master-bound pages are relinked by title, or dropped when the master is not
		/// found. Button ids are regenerated, and button links and item references are rewritten.
		/// </summary>
		private void RestorePagesAndButtons(ILayout layout, IList<ILayout> dependencies,
			IList<IDataBaseItem> items, IReadOnlyDictionary<string, string> map)
		{
			if (layout.Pages == null)
			{
				return;
			}
			var delete_list = new List<IPage>();
			foreach (var page in layout.Pages)
			{
				page.Id = string.Empty;
				if (page.MasterId.HasValue)
				{
					string layout_title;
					string page_title;
					GetLayoutAndPageTitle(page.MasterId.Value, dependencies, out layout_title, out page_title);
					page.MasterId = FindPageId(layout_title, page_title);
					if (!page.MasterId.HasValue)
					{
						var data = new NotFoundData()
						{
							LayoutTitle = layout_title, PageTitle = page_title
						};
						// The resolver only receives a notice here; the page is removed whatever
						// it answers.
						_conflictResolver.Invoke(data, _resolverContext);
						
						// Removal is deferred until after the loop, because removing from
						// layout.Pages while enumerating it would throw.
						delete_list.Add(page);
					}
					continue;
				}
				if (page.Buttons == null)
				{
					continue;
				}
				foreach (var button in page.Buttons)
				{
					string new_button_id = BaseButtonViewModel.NewButtonID;
					string old_id = button.Id;
					button.Id = new_button_id;
					foreach (var playing_item in button.PlayingItems)
					{
						if (playing_item.Id == null)
						{
							continue;
						}
						// The phono map must contain every referenced item id, or the indexer
						// throws.
						playing_item.Id = map[playing_item.Id];
						var check_id = int.Parse(playing_item.Id);
						// Items already carry their new identities from RestorePhonograms, so the
						// lookup uses the remapped id.
						var data_base_item = items.FirstOrDefault(a => a.Identity == check_id);
						if (data_base_item == null)
						{
							_errorLog.FailedToLoadMediaItem(page.Title, button.Title, check_id.ToString());
							continue;
						}
						playing_item.Title = data_base_item.MediaItem.Description.Title;
						AdustLabelsInfo(playing_item, data_base_item.MediaItem.File != null ? data_base_item.MediaItem.File.File : null);
					}
					// Every NextButtons link across all pages that pointed at the old id now
					// points at the new id. For example, with old id "5" and a new id N, each link
					// whose BtnId is "5" gets N.
					var button_filter = layout.Pages.Where(p => p.Buttons != null).SelectMany(p => p.Buttons).
						Where(b => b.NextButtons != null);
					foreach (var btn in button_filter)
					{
						var next_list = btn.NextButtons.Where(x => x.BtnId.Equals(old_id)).ToList();
						foreach (var next_button in next_list)
						{
							next_button.BtnId = new_button_id;
						}
					}
				}
			}
			foreach (var page in delete_list)
			{
				layout.Pages.Remove(page);
			}
		}

		/// <summary>
		/// Finds the first dependency page whose id equals the exported master id and returns its
		/// layout and page titles. Both stay null when no page matches.
		/// </summary>
		private void GetLayoutAndPageTitle(int id, IEnumerable<ILayout> dependencies, out string layout_title,
			out string page_title)
		{
			layout_title = null;
			page_title = null;
			var id_word = id.ToString();
			foreach (var dependency in dependencies.Where(l => l.Pages != null))
			{
				foreach (var page in dependency.Pages)
				{
					if (!page.Id.Equals(id_word))
					{
						continue;
					}
					layout_title = dependency.Title;
					page_title = page.Title;
					return;
				}
			}
		}

		/// <summary>
		/// Refreshes the item id, file path and title stored in the label XML, so labels agree with
		/// the restored item. Missing containers or values are skipped.
		/// </summary>
		private void AdustLabelsInfo(PlayingItem pi, string file)
		{
			var container = ChunkStorage.ConvertXmlToValueContainer(pi.LabelsInfo);
			if (container != null)
			{
				var phono_info_container = container.GetContainer(PhonoInfo);
				if (phono_info_container != null)
				{
					var value = phono_info_container.FindValue(DbId);
					if (value != null)
					{
						value.Value = uint.Parse(pi.Id);
					}

					value = phono_info_container.FindValue(FileName);
					if (value != null)
					{
						value.Value = file;
					}

					var phono_string_container = phono_info_container.GetContainer(PhonoStringInfo);
					if (phono_string_container != null)
					{
						value = phono_string_container.FindValue(Name);
						if (value != null)
						{
							value.Value = pi.Title;
						}
					}
				}
			}
			pi.LabelsInfo = ChunkStorage.ConvertValueContainerToXml(container, false);
		}

		/// <summary>
		/// Looks for the page only in a master layout with this exact title. If several pages share
		/// the title, the last one wins, because the loop does not stop at the first match.
		/// </summary>
		private int? FindPageId(string layout_title, string page_title)
		{
			int? result = null;
			var layout_infos = NjmManager.GetLayouts(null).Where(a => a.Title.Equals(layout_title)).ToList();
			if (layout_infos.Count > 1)
			{
				throw new Exception("Duplicated ILayout title found.");
			}
			var layout_info = layout_infos.FirstOrDefault();
			if (layout_info == null || !layout_info.Master)
			{
				return null;
			}
			var layout = LoadLayout(layout_info.Id);
			if (layout.Pages == null)
			{
				return null;
			}
			foreach (var page in layout.Pages)
			{
				if (page.Title.Equals(page_title))
				{
					result = int.Parse(page.Id);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns an existing layout id to skip the import, -1 to create, or -2 to replace. On
		/// replace, layout.Id is set to the existing id.
		/// </summary>
		private int CheckLayout(ILayout layout)
		{
			var layout_infos = NjmManager.GetLayouts(null).Where(a => a.Title.Equals(layout.Title)).ToList();
			foreach (var layout_info in layout_infos)
			{
				var loaded_layout = LoadLayout(layout_info.Id);
				// CompareLayouts compares by reference, so only the same object instance counts as
				// a match.
				if (CompareLayouts(loaded_layout, layout))
				{
					return int.Parse(loaded_layout.Id);
				}
			}
			if (!layout_infos.Any())
			{
				return -1;
			}
			// The duplicate check runs only after no candidate matched.
			if (layout_infos.Count > 1)
			{
				throw new Exception("Duplicated ILayout title found.");
			}
			switch (_conflictResolver.Invoke(layout, _resolverContext))
			{
				case RestoreAction.Keep:
					return int.Parse(layout_infos.First().Id);
				case RestoreAction.Replace:
					layout.Id = layout_infos.First().Id;
					return -2;
				case RestoreAction.Rename:
					return -1;
			}
			return -1;
		}

		private int CheckGroupInfo(GroupInfo group_info)
		{
			// Candidates are already filtered by equal title, and CompareGroups accepts equal
			// titles, so any existing group with the imported title yields that group's id.
			var group_infos = NjmManager.GetGroups().Where(a => a.Title.Equals(group_info.Title)).ToList();
			foreach (var existing_group in group_infos)
			{
				if (CompareGroups(existing_group, group_info))
				{
					return int.Parse(existing_group.Id);
				}
			}
			if (!group_infos.Any())
			{
				return -1;
			}
			if (group_infos.Count > 1)
			{
				throw new Exception("Duplicated GroupInfo title found.");
			}
			switch (_conflictResolver.Invoke(group_info, _resolverContext))
			{
				case RestoreAction.Keep:
					return int.Parse(group_infos.First().Id);
				case RestoreAction.Replace:
					group_info.Id = group_infos.First().Id;
					return -2;
				case RestoreAction.Rename:
					return -1;
			}
			return -1;
		}

		private int CheckAttribute(Attrib attribute)
		{
			// Candidates come from the attributes of the imported attribute's partition with the
			// same name; the resolver is asked only when exactly one exists that fails the
			// comparison.
			var attributes = DBApi.GetAttribses(attribute.Partition, true).Where(a => a.Name.Equals(attribute.Name)).ToList();
			foreach (var existing_attrib in attributes)
			{
				if (CompareAttributes(existing_attrib, attribute))
				{
					return existing_attrib.Id;
				}
			}
			if (!attributes.Any())
			{
				return -1;
			}
			if (attributes.Count > 1)
			{
				throw new Exception("Duplicated Attrib name found.");
			}
			switch (_conflictResolver.Invoke(attribute, _resolverContext))
			{
				case RestoreAction.Keep:
					return attributes.First().Id;
				case RestoreAction.Replace:
					attribute.Id = attributes.First().Id;
					return -2;
				case RestoreAction.Rename:
					return -1;
			}
			return -1;
		}

		private int CheckMediaAttributeValue(MediaAttributeValue attributevalue)
		{
			// A missing result or one with id 0 counts as absent and leads to a create.
			var true_value = DBApi.FindByName(attributevalue.Name, attributevalue.AttribId);
			if (true_value == null || true_value.Id == 0)
			{
				return -1;
			}
			if (CompareAttributeValues(true_value, attributevalue))
			{
				return true_value.Id;
			}
			switch (_conflictResolver.Invoke(attributevalue, _resolverContext))
			{
				case RestoreAction.Keep:
					return true_value.Id;
				case RestoreAction.Replace:
					attributevalue.Id = true_value.Id;
					return -2;
				case RestoreAction.Rename:
					return -1;
			}
			return -1;
		}

		private int CheckDataBaseItem(DatabaseInfo info, IDataBaseItem item)
		{
			// Candidates share the partition, archive and title of the imported item.
			var identities = DBApi.LoadDataBaseItemIds(item.Partition, item.Archive, item.MediaItem.Description.Title).ToList();
			foreach (var identity in identities)
			{
				var data_item = LoadDataBaseItem(identity.ToString());
				if (CompareItems(info, data_item, item))
				{
					return data_item.Identity;
				}
			}
			if (!identities.Any())
			{
				return -1;
			}
			if (identities.Count > 1)
			{
				throw new Exception("Duplicated IDataBaseItem title found.");
			}
			switch (_conflictResolver.Invoke(item, _resolverContext))
			{
				case RestoreAction.Keep:
					return identities.First();
				case RestoreAction.Replace:
					item.Identity = identities.First();
					return -2;
				case RestoreAction.Rename:
					return -1;
			}
			return -1;
		}

		private bool CompareLayouts(ILayout layout1, ILayout layout2)
		{
			return layout1 == layout2;
		}

		private bool CompareGroups(GroupInfo group1, GroupInfo group2)
		{
			if (group1 == group2)
			{
				return true;
			}
			return group1 != null && group2 != null && group1.Title.Equals(group2.Title);
		}

		private bool CompareAttributes(Attrib attribute1, Attrib attribute2)
		{
			if (ReferenceEquals(attribute1, attribute2))
			{
				return true;
			}
			return attribute1 != null && attribute2 != null && attribute1.Name.Equals(attribute2.Name)
				&& attribute1.Partition == attribute2.Partition;
		}

		private bool CompareAttributeValues(MediaAttributeValue attributevalue1, MediaAttributeValue attributevalue2)
		{
			if (ReferenceEquals(attributevalue1, attributevalue2))
			{
				return true;
			}
			return attributevalue1 != null && attributevalue2 != null && attributevalue1.IsCategory == attributevalue2.IsCategory
				&& attributevalue1.Name.Equals(attributevalue2.Name) && attributevalue1.Partition == attributevalue2.Partition;
		}

		/// <summary>
		/// Items match only when this database's uid parameter equals the exported database uid and
		/// both the identity and the timestamp sequence are equal. Items exported from another
		/// database therefore always fall back to create or to the resolver.
		/// </summary>
		private bool CompareItems(DatabaseInfo info, IDataBaseItem item1, IDataBaseItem item2)
		{
			if (item1 == item2)
			{
				return true;
			}
			if (item1 == null || item2 == null)
			{
				return false;
			}
			return DBApi.GetParameter(DBUidName).Equals(info.Uid)
				&& item1.Identity == item2.Identity && item1.TmStamp.SequenceEqual(item2.TmStamp);
		}

		private IEnumerable<string> RemapGroups(IEnumerable<string> groups,
			Dictionary<string, string> map)
		{
			// Every group id must be in the map, or the indexer throws KeyNotFoundException.
			return groups.Select(s => map[s]).ToList();
		}

		private ILayoutInfo CreateLayout(ILayoutInfo layout_info)
		{
			// Returns null when the manager gives back no layout, which RestoreAll logs as a
			// failed load.
			var result = NjmManager.ChangeLayouts(new[] { layout_info }).FirstOrDefault();
			return result;
		}

		private string SaveLayout(ILayout layout)
		{
			// RestoreAll treats a null or empty result as a failed save and throws.
			return NjmManager.SaveLayout(layout);
		}
	}
}
