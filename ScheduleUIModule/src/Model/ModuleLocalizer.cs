/*
 * Single shared instance that turns the resource keys declared as constants into localized strings
 * from the module's Resources, caching each string after its first lookup.
 */
using System.Collections.Generic;
using NetHelpers.Localized;
using ScheduleUIModule.Properties;

namespace ScheduleUIModule.Model
{
	class ModuleLocalizer
	{

		private static readonly ModuleLocalizer _instance = new ModuleLocalizer();
		public static ModuleLocalizer Instance { get { return _instance; } }


		public const string Title = "Title";

		#region Columns 

		public const string Artist = "col_Artist";
		public const string Duration = "col_Duration";
		public const string StartTime = "col_StartTime";
		public const string EndTime = "col_EndTime";


		#endregion

		public const string WndColumnsEditorTitle = "WndColumnsEditorTitle";

		public const string Message_ErrorTitle = "Message_ErrorTitle";
		public const string Message_ConnectionError = "Message_ConnectionError";

		private readonly Dictionary<string, string> _dicLocalized = new Dictionary<string, string>();
		private ModuleLocalizer()
		{
		}


		public string TryGetLocalizedValue(string resKey)
		{
			string res;
			if (!_dicLocalized.TryGetValue(resKey, out res))
			{
				// On a miss the string is read through LocalizedDisplayNameAttribute and stored,
				// so later calls for the same key skip the resource lookup.
				res = new LocalizedDisplayNameAttribute(resKey, typeof(Properties.Resources)).DisplayName;
				_dicLocalized[resKey] = res;
			}
			return res;
		}
	}
}
