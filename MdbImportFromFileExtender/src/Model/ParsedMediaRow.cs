/*
 * Holds one parsed file row as strings and applies it to a media item. GetMediaElem finds the
 * target item, first by database id and otherwise by catalogue number with an optional version and
 * type. If no item is found it can create a new one. SetValuesFrom then copies the mapped cells
 * into the item's properties and user attributes. Both methods read the same map from property or
 * attribute name to column index.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Controls;
using Solrovan;
using Solrovan.Sys;
using MdbImportFromFileExtender.ViewModels;

namespace MdbImportFromFileExtender.Model
{
	public class ParsedMediaRow
	{
		public string[] ValuesOfRow { get; private set; }

		public ParsedMediaRow(string[] values)
		{
			ValuesOfRow = values;
		}

		public IMediaElem GetMediaElem(Dictionary<string, int> attrMap, bool createNewIfNeed, MediaType _defaultMediaType, AttribDb attribDb, ref bool IsNewElement, ref StringBuilder sbReport)
		{
			IMediaElem elemToReturn = null;
		    

			int dbIdColumnIndex = -1;
			int idNumberColumnIndex = -1;
			int versionColumnIndex = -1;
			int typeColumnIndex = -1;

			if (!attrMap.TryGetValue("DbId", out dbIdColumnIndex))
				dbIdColumnIndex = -1;

			if (!attrMap.TryGetValue("IdNumber", out idNumberColumnIndex))
				idNumberColumnIndex = -1;

			if (!attrMap.TryGetValue("Version", out versionColumnIndex))
				versionColumnIndex = -1;

			if (!attrMap.TryGetValue("Type", out typeColumnIndex))
				typeColumnIndex = -1;

			uint nElemId = 0;

			// A DbId cell that is empty or not an unsigned number falls back to the
			// catalogue-number lookup. For example, DbId '' with IdNumber 'A12' searches by 'A12'.
			if (dbIdColumnIndex != -1 && uint.TryParse(ValuesOfRow[dbIdColumnIndex], out nElemId))
			{
				elemToReturn = MdbEngine.MdbGetById(nElemId);
			}
			else
			{
				var idNumberVal = idNumberColumnIndex != -1 ? ValuesOfRow[idNumberColumnIndex] : null;
				uint? idVersion = null;
				uint nIdVersion = 0;
				if (versionColumnIndex != -1 && uint.TryParse(ValuesOfRow[versionColumnIndex], out nIdVersion))
					idVersion = nIdVersion;

				var type = _defaultMediaType;

				if (typeColumnIndex != -1)
				{
					// Enum.Parse throws on text that is neither a MediaType member name nor a
					// number, and since nothing here catches it, the exception reaches the caller.
					var mType = Enum.Parse(typeof(MediaType), ValuesOfRow[typeColumnIndex]);
					if (mType != null)
					{
						type = (MediaType) mType;
					}
				}

				// With no catalogue number the element stays null, and only the create branch
				// below can supply one.
				if (!String.IsNullOrEmpty(idNumberVal))
				{
					var elemId = attribDb.FindElementByIdNumber(idNumberVal, idVersion, type);
					elemToReturn = MdbEngine.MdbGetById(elemId);
				}
			}

			if (elemToReturn == null)
			{
				// A created element gets the default type, not the type read from the row.
				// IsNewElement is never set to false here, so when an existing item is found it
				// keeps whatever value the caller passed.
				if (createNewIfNeed)
				{
					elemToReturn = MdbEngine.CreateNewMediaElem();
					elemToReturn.Type = _defaultMediaType;
					IsNewElement = true;
				}
			}

			return elemToReturn;
		}

		public void SetValuesFrom(IMediaElem elem, Dictionary<string, int> attrMap, MediaType defaultMediaType, AttribDb attribDb)
		{
			if (elem != null)
			{
				// Only properties of IMediaElem whose names are keys in the map are written.
				var elemProps = typeof(IMediaElem).GetProperties(BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.Instance);
				var searchedElemProben = elemProps.Where(c => attrMap.Any(map => map.Key == c.Name)).ToArray();
				try
				{
					foreach (var prop in searchedElemProben)
					{
						int nIndex = -1;
						if (attrMap.TryGetValue(prop.Name, out nIndex) && nIndex != -1)
						{
							// An index beyond this row's values throws here and is caught below,
							// where it is traced and passed on to the caller.
							var value = ValuesOfRow[nIndex];
							// Attribute-list properties receive a one-item list holding the cell
							// text. Every other property gets the text converted by
							// Convert.ChangeType: for example, '120' in an int property gives 120,
							// while 'abc' throws FormatException, which is traced and rethrown
							// below.
							if (typeof(List<AttributeValue>).IsAssignableFrom(prop.PropertyType))
							{
								var list = new List<AttributeValue>();
								list.Add(new AttributeValue() {Name = value});
								prop.SetValue(elem, Convert.ChangeType(list, prop.PropertyType), null);
							}
							else
							{
								prop.SetValue(elem, Convert.ChangeType(value, prop.PropertyType), null);
							}
						}
					}

					if (attribDb != null)
					{
						var allUserAttrs = attribDb.GetUserAttributes();
						// A user attribute applies when its name is mapped and its media type is
						// either the default type or MID_MEDIATYPE_ANY. Its values are merged
						// through SetValueIfNeed rather than replaced.
						var elemAttrs = allUserAttrs.Where(c => attrMap.Any(map => map.Key == c.Name && (defaultMediaType == c.MType || c.MType == MediaType.MID_MEDIATYPE_ANY))).ToList();

						foreach (var att in elemAttrs)
						{
							int nIndex = -1;
							if (attrMap.TryGetValue(att.Name, out nIndex) && nIndex != -1)
							{
								var value = ValuesOfRow[nIndex];
								attribDb.SetValueIfNeed(elem, att, value);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
					throw;
				}
			}
			else
			{
				throw new NullReferenceException("Failed to retrieve or generate IMediaElem");
			}
		}
	}
}
