/*
 * Keeps a SaymonObject tree under a root and fills it from JSON arrays addressed by backslash
 * paths. UpdateData looks the source path up in the map configuration and then does one of four
 * things: stores the array at a path, merges its rows into per-value objects, groups rows into
 * per-value item lists, or ignores it. Missing objects are created along the path, with class and
 * send interval taken from per-path configuration. A refresh runs MarkSaymonObjects, then
 * UpdateData per source, then CleanUnMarkedSaymonObjects; Init must come first so a root exists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using StateTree.SaymonSpace.BL.Configs;

namespace StateTree.SaymonSpace.BL.States
{
    public class SaymonObjectStateManager
	{
		private readonly SaymonObjectConfigManager _configManager;
		private string _defaultClassID;

		public SaymonObject RootObject { get; private set; }

		public SaymonObjectStateManager(SaymonObjectConfigManager config_manager)
		{
			_configManager = config_manager;
		}

		public void Init(string root_id, string default_class_id)
		{
			RootObject = new SaymonObject("", null, "root", null, 0, root_id);
			_defaultClassID = default_class_id;
		}

		public void MarkSaymonObjects()
		{
			DeepMarkObjects(RootObject);
		}
		private void DeepMarkObjects(SaymonObject saymon_object)
		{
			saymon_object.Updated = false;
			foreach (SaymonObject child_object in saymon_object.Children.Values)
			{
				DeepMarkObjects(child_object);
			}
		}

		public void CleanUnMarkedSaymonObjects()
		{
			DeepCleanUnpMarkObjects(RootObject);
		}
		private void DeepCleanUnpMarkObjects(SaymonObject saymon_object)
		{
			// Replacing data goes through the Data setter, which sets Updated again and resets the
			// countdown only if the old array was not already empty; objects whose Data was never
			// set stay null.
			if (!saymon_object.Updated && saymon_object.Data != null)
				saymon_object.Data = new JArray();
			foreach (SaymonObject child_object in saymon_object.Children.Values)
			{
				DeepCleanUnpMarkObjects(child_object);
			}
		}

		public void UpdateData(string src_path, JArray data = null)
		{
			if (string.IsNullOrEmpty(src_path))
				return;

			if (data == null)
				data = new JArray();

			// Нет конфигурации в таком случае создаем данные
			if (!_configManager.Config.Maps.ContainsKey(src_path))
			{
				// Without a map entry the source path itself is the destination and the rows stay
				// unsorted.
				UpdateDataNormal(src_path, data);
				return;
			}

			// Конфигурация есть - создаем данные по конфигу
			SaymonObjectMapConfig config = _configManager.Config.Maps[src_path];
			switch (config.Type)
			{
				case SaymonObjectMapType.Normal:
					UpdateDataNormal(config.DstPath,data);
					break;

				case SaymonObjectMapType.MapToProps:
					UpdateDataWithMapToProps(data, config);
					break;

				case SaymonObjectMapType.MapToItems:
					UpdateDataWithMapToItems(data, config);
					break;

				// Skip touches nothing, so an object earlier filled from this path stays unmarked
				// and is emptied by the clean pass.
				case SaymonObjectMapType.Skip:
					break;
			}
		}

		private void UpdateDataNormal(string src_path, JArray array, string sort_prop_name = null, bool desc = false)
		{
			SaymonObject target_saymon_object = GetOrAddSaymonObjectDataByPath(src_path);
			target_saymon_object.Data = SortJArray(array, sort_prop_name, desc);
		}

		private void UpdateDataWithMapToProps(JArray array, SaymonObjectMapConfig config)
		{
			if (string.IsNullOrEmpty(config.PropName))
				return;

			foreach (JObject jobject in array.Children<JObject>())
			{
				// Rows lacking the configured property are skipped; its value names a child of
				// DstPath, e.g. DstPath \Hosts and value web give \Hosts\web.
				JProperty property_name = jobject.Children<JProperty>().FirstOrDefault(x => x.Name == config.PropName);
				if (property_name == null || property_name.Value == null)
					continue;

				string propertyName = $"{config.DstPath}\\{property_name.Value}";
				SaymonObject target_object = GetOrAddSaymonObjectDataByPath(propertyName);

				if (target_object.Data == null)
					target_object.Data = new JArray();

				if (!target_object.Data.OfType<JObject>().Any())
					target_object.Data.Add(new JObject());

				// Merge edits the array in place without the Data setter, so Updated is set by
				// hand to survive the clean pass and the countdown is not reset; rows sharing a
				// value merge into one object, later values replacing earlier ones.
				target_object.Updated = true;

				JObject jobjectMerge = target_object.Data
					.OfType<JObject>()
					.First();

				jobjectMerge.Merge(jobject);
			}
		}

		private void UpdateDataWithMapToItems(JArray array, SaymonObjectMapConfig config)
		{
			if (string.IsNullOrEmpty(config.PropName))
				return;

			SaymonObject root_object = GetOrAddSaymonObjectDataByPath(config.DstPath);
			var buffer = new Dictionary<string, Tuple<SaymonObject, JArray>>();

			var props = array.Children<JObject>();
			foreach (JObject jobject in props)
			{
				JProperty property_name = jobject.Children<JProperty>().FirstOrDefault(x => x.Name == config.PropName);
				if (property_name == null || property_name.Value == null)
					continue;

				string val = property_name.Value.ToString();
				// Rows are grouped by the property's text, e.g. DstPath \Srv, value cpu and
				// ChildClassName items send every cpu row to \Srv\cpu\items.
				string cats_path = $"{config.DstPath}\\{val}\\{config.ChildClassName}";
				var cats_object = GetOrAddSaymonObjectDataByPath(cats_path);

				if (!buffer.ContainsKey(val))
					buffer.Add(val, new Tuple<SaymonObject, JArray>(cats_object, new JArray()));

				var buffer_cats = buffer[val];
				buffer_cats.Item2.Add(jobject);
			}

			foreach (var item in buffer.Values)
			{
				var sorted_array = item.Item2;

				// Попытка отсортировать значения
				SaymonObjectConfig config_item = _configManager.TryGetObjectConfig(item.Item1.Path);
				if (config_item != null && !string.IsNullOrEmpty(config_item.SortPropName))
					sorted_array = SortJArray(sorted_array, config_item.SortPropName, config_item.SortDesc);

				item.Item1.Data = sorted_array;
			}

			// Обнуляем все объекты, которые не были изменены
			foreach (SaymonObject item in root_object.Children
				.Where(x => !buffer.ContainsKey(x.Key))
				.Select(x => x.Value))
			{
				// Groups under DstPath that are absent from this batch keep their entry; only
				// their item child's data is emptied.
				if (item.Children.TryGetValue(config.ChildClassName, out SaymonObject cats_item))
					cats_item.Data = new JArray();
			}
		}

		/// <summary>
		/// Walks the path one segment at a time from the root, creating missing children. The
		/// configuration lookup uses the prefix built so far (\A, then \A\B), but each created
		/// object receives the whole requested path as its Path. Without a configured class id a
		/// child gets the default class and send interval 10.
		/// </summary>
		private SaymonObject GetOrAddSaymonObjectDataByPath(string path)
		{
			string current_path = string.Empty;
			SaymonObject saymon_object = RootObject;

			// Returns null until Init has created the root.
			if (saymon_object == null)
				return null;

			// Распарсить пути и соотвтественно распихать, если не найдены
			string[] split_path = SplitPath(path.TrimStart('\\'));
			for (int i = 0; i < split_path.Length; i++)
			{
				string saymon_object_name = split_path[i];
				current_path += $"\\{saymon_object_name}";
				saymon_object = saymon_object.Children.GetOrAdd(saymon_object_name, s =>
				{
					// Попытка получить конфигурацию объекта
					SaymonObjectConfig saymon_object_config = _configManager.TryGetObjectConfig(current_path);
					
					// Конфигурации нет - обработка по-умолчанию, создание объекта с настройками по умолчанию
					if (saymon_object_config == null || string.IsNullOrEmpty(saymon_object_config.ClassId))
						return new SaymonObject(path, saymon_object, saymon_object_name, _defaultClassID,10);
					
					// Конфигурация есть - создание объекта с прочитанными параметрами
					return new SaymonObject(path, saymon_object, saymon_object_name, saymon_object_config.ClassId, saymon_object_config.SendInterval);
				});
			}

			// Если нашли - проверяем что это не тот же "рутовый" объект
			return saymon_object == RootObject ? null : saymon_object;
		}

		private string[] SplitPath(string path) => path.Split('\\');

		private JArray SortJArray(JArray array, string prop_name, bool desc)
		{
			if (prop_name == null)
				return array;

			// Rows are ordered by the token under prop_name; a null name returns the input array
			// itself rather than a sorted copy.
			return desc 
				? new JArray(array.OrderByDescending(x => x[prop_name])) 
				: new JArray(array.OrderBy(x => x[prop_name]));
		}
	}
}
