/*
 * Extension methods on IDBApi read and write schedule groups and layouts through the context from
 * api.Context, which each public method casts to DBEntities and disposes before it returns. Group
 * and layout writes follow one path: a private IsChanged compares the incoming info with the
 * stored row, a conversion builds the entity, and a private SaveToDb adds it when its id is absent
 * and then saves. Layout writes then call UpdateTmStamp on the layout row, and
 * GetLastModificationTime and GetLayoutsChangeStamp read TmStamp values back as 64-bit numbers.
 * Phonogram refresh picks one phonogram per button, and it bumps the stamp of each layout whose
 * buttons changed.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using D23API;
using D23API.Fields;
using DBApi;
using NJM.Model;
using TORBEVIA.Core;

namespace TORBEVIA.Schedule.Types
{
	public static class DbApiExtensions
	{
		/// <summary>
		/// Field name the Equals filter in LoadDataBaseItemIds matches the given name against.
		/// </summary>
		private static readonly string _phonogramNameField = "Name";

		/// <summary>
		/// Archive -1 runs the query for archive 0 and for archive 1 and concatenates the two id
		/// sequences. Archive 0 or 1 runs one query. Any other value returns null, not an empty
		/// sequence.
		/// </summary>
		public static IEnumerable<int> LoadDataBaseItemIds(this IDBApi api, PartitionEnum partition,
			int archive,
			string name)
		{
			IEnumerable<int> res = null;

			var opers = new List<FieldOperation> {
				new FieldOperation()
				{
					Argument = name,
					FieldName = _phonogramNameField,
					Operation = "Equals"
				}
			};

			if (archive == -1)
			{
				res = api.GetItemsId(partition, -1, 0, opers).Concat(api.GetItemsId(partition, -1, 1, opers));
			}
			else
				if ((archive == 0) || (archive == 1))
			{
				res = api.GetItemsId(partition, -1, archive, opers);
			}

			return res;
		}

		#region Groups API

		/// <summary>
		/// ToList pulls every group row before ToGroupInfo runs in memory. ToArray runs inside the
		/// using, so sorting and conversion finish before ctx is disposed.
		/// </summary>
		public static IEnumerable<GroupInfo> GetGroups(this IDBApi api)
		{
			using (var ctx = (DBEntities) api.Context)
			{
				return ctx.SJM_GROUPS
					.ToList()
					.Select(a => a.ToGroupInfo())
					.OrderBy(a => a.Title).ToArray();
			}
		}

		/// <summary>
		/// Only groups that IsChanged reports are saved, each with its own SaveChanges. The
		/// returned info is rebuilt from the saved entity, so a new group comes back with the
		/// entity's id.
		/// </summary>
		public static IEnumerable<GroupInfo> ChangeGroups(this IDBApi api, IEnumerable<GroupInfo> groups)
		{
			using (var ctx = (DBEntities) api.Context)
			{
				var changedGroups = new List<GroupInfo>();
				foreach (var group in groups)
				{
					if (IsChanged(group,ctx))
					{
						var groupEntity = group.ToSjmGroups(ctx);
						SaveToDb(groupEntity, ctx);
						changedGroups.Add(groupEntity.ToGroupInfo());
					}
				}

				return changedGroups.ToArray();
			}
		}

		/// <summary>
		/// A non-numeric id makes int.Parse throw. Link rows go before group rows, and both
		/// removals are committed by one SaveChanges.
		/// </summary>
		public static void DeleteGroups(this IDBApi api, IEnumerable<string> groups)
		{
			using (var ctx = (DBEntities) api.Context)
			{
				var ids = groups.Select(int.Parse);
				ctx.SJM_GROUP_TO_LAYOUT.RemoveRange(ctx.SJM_GROUP_TO_LAYOUT.Where(a => ids.Contains((int) a.group_id)));
				ctx.SJM_GROUPS.RemoveRange(ctx.SJM_GROUPS.Where(a => ids.Contains((int) a.id)));
				ctx.SaveChanges();
			}
		}

		/// <summary>
		/// An empty Id marks a new group. Single throws when no stored group has the parsed id, and
		/// a null Title throws on Equals.
		/// </summary>
		private static bool IsChanged(GroupInfo group, DBEntities ctx)
		{
			if (string.IsNullOrEmpty(group.Id))
			{
				return true;
			}

			var groupId = int.Parse(group.Id);
			var grp = ctx.SJM_GROUPS.Single(a => a.id == groupId);
			if (!group.Title.Equals(grp.Name))
				return true;

			return false;
		}

		/// <summary>
		/// An existing id is not added again; SaveChanges then writes whatever changes ctx is
		/// tracking on that entity.
		/// </summary>
		private static void SaveToDb(SJM_GROUPS group, DBEntities ctx)
		{
			if (!ctx.SJM_GROUPS.Any(a => a.id == group.id))
			{
				ctx.SJM_GROUPS.Add(group);
			}
			ctx.SaveChanges();
		}

		#endregion

		#region Layouts API

		/// <summary>
		/// Same as LoadLayoutWithLog with no log, so failures only show up as a null result.
		/// </summary>
		[Obsolete]
		public static ILayout LoadLayout(this IDBApi api, string id)
		{
			return LoadLayoutWithLog(api, null, id);
		}

		/// <summary>
		/// Two stages each return null on any exception, after logging when log_stream is given.
		/// The first stage is parsing the id, finding the row (Single throws on no match) and
		/// removing duplicate phonogram links, which may save. The second stage is converting the
		/// row to ILayout.
		/// </summary>
		public static ILayout LoadLayoutWithLog(this IDBApi api, IDebugLogStream log_stream, string id)
		{
			using (DBEntities ctx = (DBEntities) api.Context)
			{
				int idlayout;
				SJM_LAYOUTS inlayout;
				try
				{
					idlayout = int.Parse(id);
					inlayout = ctx.SJM_LAYOUTS.Single(a => a.id == idlayout);
					// Runs before ToLayout, so the converted layout never sees a button linked
					// twice to one phonogram.
					DeleteBtnToPhDuplicates( inlayout, ctx );
				}
				catch (Exception ex)
				{
					if (log_stream != null)
					{
						log_stream.WriteException(ex,
							string.Format("Failed to load layout with id={0}", id),
							"LoadLayoutWithLog");
					}

					return null;
				}

				ILayout layout;
				try
				{
					layout = inlayout.ToLayout(api);
				}
				catch (Exception ex)
				{
					if (log_stream != null)
					{
						log_stream.WriteException(ex,
							string.Format("Failed to parse layout with id={0} to ILayout", id),
							"LoadLayoutWithLog");
					}

					return null;
				}

				return layout;
			}
		}

		// api which saves layout and returns updated layout id
		public static string SaveLayout(this IDBApi api, ILayout layout)
		{
			// Saving twice is needed. The first save gives new pages their ids. MapPageOrder
			// copies those ids into the layout's pages so that ToNcRoot can include them. The
			// second save stores that NcRoot.
			using (DBEntities ctx = (DBEntities) api.Context)
			{
				var inlayouts = layout.ToSjmLayouts(ctx);

				SaveToDb(inlayouts, ctx);

				inlayouts.NcRoot = MapPageOrder(layout, inlayouts);

				SaveToDb(inlayouts, ctx);

				UpdateTmStamp(inlayouts.id, ctx);

				return inlayouts.ToLayoutId();
			}
		}

		/// <summary>
		/// Same as GetLayoutsWithLog with no log and no way to see which rows failed.
		/// </summary>
		[Obsolete]
		public static IEnumerable<ILayoutInfo> GetLayouts(this IDBApi api, string[] uids = null)
		{
			List<SJM_LAYOUTS> failed_to_load;
			return GetLayoutsWithLog(api, null, uids, out failed_to_load);
		}

		/// <summary>
		/// Only rows with Type 0 are read; uids are matched against ids as strings. If the read
		/// throws, the method returns null and failed_to_load stays null. Otherwise failed_to_load
		/// lists each row whose conversion threw or returned null, and the result is sorted by
		/// Title.
		/// </summary>
		public static IEnumerable<ILayoutInfo> GetLayoutsWithLog(this IDBApi api,
			IDebugLogStream log_stream,
			string[] uids,
			out List<SJM_LAYOUTS> failed_to_load)
		{
			var ctx = (DBEntities) api.Context;
			try
			{
				failed_to_load = null;

				List<SJM_LAYOUTS> layouts;
				try
				{
					if ((uids == null) || (uids.Length == 0))
					{
						layouts = ctx.SJM_LAYOUTS.Where(a => a.Type == 0).ToList();
					}
					else
					{
						layouts = ctx.SJM_LAYOUTS.Where(a => (a.Type == 0) &&
							uids.Contains(a.id.ToString())).ToList();
					}
				}
				catch (Exception ex)
				{
					if (log_stream != null)
					{
						log_stream.WriteException(ex,
							"Failed to read SJM_LAYOUTS from DB",
							"GetLayoutsWithLog");
					}

					return null;
				}

				failed_to_load = new List<SJM_LAYOUTS>();
				var res = new List<ILayoutInfo>();

				foreach (var layout in layouts)
				{
					ILayoutInfo info;
					try
					{
						info = layout.ToLayoutInfo();
					}
					catch (Exception ex)
					{
						failed_to_load.Add(layout);

						if (log_stream != null)
						{
							log_stream.WriteException(ex,
								string.Format("Failed to parse SJM_LAYOUTS \"{0}\" with id={1} to ILayoutInfo", layout.Name ?? "?", layout.id),
								"GetLayoutsWithLog");
						}

						continue;
					}

					// A null conversion result is logged at Error level and treated like a thrown
					// conversion.
					if (info == null)
					{
						failed_to_load.Add(layout);

						if (log_stream != null)
						{
							log_stream.Write(LogLevelEnum.Error, "Failed to parse layout \"{0}\" with id={1}", null, layout.Name ?? "?", layout.id);
						}
					}
					else
					{
						res.Add(info);
					}
				}

				return res.OrderBy(a => a.Title).ToList();
			}
			finally
			{
				if (ctx != null)
					ctx.Dispose();
			}
		}

		/// <summary>
		/// Rows with any Type other than 0 are returned unsorted, and a conversion exception
		/// propagates to the caller.
		/// </summary>
		public static IEnumerable<ILayoutInfo> GetUserButtonLayouts(this IDBApi api)
		{
			using (var ctx = (DBEntities) api.Context)
			{
				return ctx.SJM_LAYOUTS
					.Where(l => l.Type != 0)
					.ToList()
					.Select(a => a.ToLayoutInfo())
					.ToArray();
			}
		}

		/// <summary>
		/// Changed layouts are saved one at a time; the stamps are bumped only after every save,
		/// using the ids read back from the saved entities.
		/// </summary>
		public static IEnumerable<ILayoutInfo> CreateOrUpdateLayouts(this IDBApi api, IEnumerable<ILayoutInfo> layout_infos)
		{
			using (var ctx = (DBEntities) api.Context)
			{
				var changedLayouts = new List<ILayoutInfo>();
				foreach (var layout in layout_infos)
				{
					if (IsChanged(layout, ctx))
					{
						var layoutEntity = layout.ToSjmLayouts(ctx);
						SaveToDb(layoutEntity, ctx);
						changedLayouts.Add(layoutEntity.ToLayoutInfo());
					}
				}

				changedLayouts.ForEach(a => UpdateTmStamp(int.Parse(a.Id), ctx));

				return changedLayouts;
			}
		}

		/// <summary>
		/// Button links with either button on a page of a deleted layout are removed before the
		/// layout rows, in the same SaveChanges.
		/// </summary>
		public static void DeleteLayouts(this IDBApi api, IEnumerable<string> layouts)
		{
			using (var ctx = (DBEntities) api.Context)
			{
				var ids = layouts.Select(int.Parse).ToList();
				ctx.SJM_BTN_TO_BTN.RemoveRange(
					ctx.SJM_BTN_TO_BTN.Where(
						a => ids.Contains(a.SJM_BUTTONS.SJM_PAGES.SJM_LAYOUTS.id)
						     || ids.Contains(a.SJM_BUTTONS1.SJM_PAGES.SJM_LAYOUTS.id)));
				ctx.SJM_LAYOUTS.RemoveRange(ctx.SJM_LAYOUTS.Where(a => ids.Contains(a.id)));
				ctx.SaveChanges();
			}
		}

		/// <summary>
		/// The id is a page id; Single throws when no page has it.
		/// </summary>
		public static int GetContainingLayout(this IDBApi api, int id)
		{
			DBEntities ctx = (DBEntities) api.Context;
			try
			{
				return ctx.SJM_PAGES.Single(a => a.id == id).layout_id;
			}
			finally
			{
				if (ctx!=null)
				ctx.Dispose();
			}
		}

		/// <summary>
		/// Pages without an Id are matched to the saved pages, by MasterId when set and otherwise
		/// by Title against Name. Single throws on zero or several matches. The found id is written
		/// back into the caller's page objects.
		/// </summary>
		private static string MapPageOrder(ILayout layout, SJM_LAYOUTS sjm_layout)
		{
			if (layout.Pages == null)
			{
				return layout.ToNcRoot();
			}

			foreach (var page in layout.Pages)
			{
				if (string.IsNullOrEmpty(page.Id))
				{
					SJM_PAGES pageEntity;
					if (page.MasterId != null)
					{
						pageEntity = sjm_layout.SJM_PAGES.Single(a => a.master_id == page.MasterId);
					}
					else
					{
						pageEntity = sjm_layout.SJM_PAGES.Single(a => string.Equals(a.Name, page.Title));
					}
					page.Id = pageEntity.id.ToString();
				}
			}

			return layout.ToNcRoot();
		}

		/// <summary>
		/// A null or zero Ready counts as not ready for air. Groups differ when the counts differ
		/// or an incoming id has no stored link. For example, incoming "3","5" against stored 3,5
		/// gives false, and against stored 3,7 gives true.
		/// </summary>
		private static bool IsChanged(ILayoutInfo layout, DBEntities ctx)
		{
			if (string.IsNullOrEmpty(layout.Id))
			{
				return true;
			}
			var layoutId = int.Parse(layout.Id);
			var lt = ctx.SJM_LAYOUTS.Single(a => a.id == layoutId);
			if (layout.Master != lt.Master)
				return true;
			var readyForAir = lt.Ready.HasValue && (lt.Ready.Value != 0);
			if (layout.ReadyForAir != readyForAir)
				return true;
			if (!layout.Title.Equals(lt.Name))
				return true;
			if (layout.LayoutGroups.Count() != lt.SJM_GROUP_TO_LAYOUT.Count)
				return true;
			if (layout.LayoutGroups.Any(group => lt.SJM_GROUP_TO_LAYOUT.All(a => a.group_id != int.Parse(group))))
				return true;
			return false;
		}

		/// <summary>
		/// Duplicate removal may itself call SaveChanges before the add-or-save below.
		/// </summary>
		private static void SaveToDb(SJM_LAYOUTS layout, DBEntities ctx)
		{
			DeleteBtnToPhDuplicates(layout, ctx);

			if (ctx.SJM_LAYOUTS.All(a => a.id != layout.id))
			{
				ctx.SJM_LAYOUTS.Add(layout);
			}
			ctx.SaveChanges();
		}

		/// <summary>
		/// Returns the largest of three stamps: the layout row's, the newest of its pages, and the
		/// newest of the master pages those pages reference. Each missing value counts as 0 through
		/// ToLong. For example, layout 100, pages 250 and masters 180 give 250.
		/// </summary>
		public static Int64 GetLastModificationTime(this IDBApi api, string layout_id)
		{
			Int64
				time_layout,
				time_pages,
				time_master_pages;

			string query_text;

			using (DBEntities ctx = (DBEntities) api.Context)
			{

				query_text =
					@"select
	                CAST( SJM_LAYOUTS.TmStamp as BIGINT ) as LAYOUTS_TmStamp
	                from SJM_LAYOUTS
	                where SJM_LAYOUTS.id = @layoutId";
				// SingleOrDefault yields null when no layout has the id, which ToLong turns into
				// 0.
				time_layout = ctx.Database.SqlQuery<Int64?>(query_text, new SqlParameter("layoutId", layout_id)).SingleOrDefault().ToLong();


				query_text =
					@"select
	                MAX( CAST( SJM_PAGES.TmStamp as BIGINT )) as PAGES_TmStamp
	                from SJM_PAGES
	                where SJM_PAGES.layout_id = @layoutId";

				time_pages = ctx.Database.SqlQuery<Int64?>(query_text, new SqlParameter("layoutId", layout_id)).SingleOrDefault().ToLong();


				query_text =
					@"select
	                MAX( CAST( SJM_PAGES.TmStamp as BIGINT )) as MASTERPAGES_TmStamp
	                from SJM_PAGES
	                where SJM_PAGES.id
                    in
                    (select SJM_PAGES.master_id
                    from SJM_PAGES
                    where (SJM_PAGES.layout_id = @layoutId) and (SJM_PAGES.master_id is not NULL))";

				time_master_pages = ctx.Database.SqlQuery<Int64?>(query_text, new SqlParameter("layoutId", layout_id)).SingleOrDefault().ToLong();
			}

			// A master stamp must be strictly greater to win. On a tie the value returned is the
			// same anyway.
			if (time_master_pages > Math.Max(time_layout, time_pages))
			{
				return time_master_pages;
			}
			if (time_pages > time_layout)
			{
				return time_pages;
			}
			return time_layout;
		}

		/// <summary>
		/// A stamp of the whole set of layouts: their count and the highest row version among the layouts and pages,
		/// so that it changes when a layout is added, deleted or edited.
		/// </summary>
		public static string GetLayoutsChangeStamp(this IDBApi api)
		{
			// Returns "count:stamp". For example, 12 layouts with a highest stamp of 9031 give
			// "12:9031". Empty tables make MAX null, so the stamp part is 0.
			using (DBEntities ctx = (DBEntities) api.Context)
			{
				var stamp = ctx.Database.SqlQuery<Int64?>(
					@"select MAX(stamp) from (
					select CAST( SJM_LAYOUTS.TmStamp as BIGINT ) as stamp from SJM_LAYOUTS
					union all
					select CAST( SJM_PAGES.TmStamp as BIGINT ) from SJM_PAGES) as stamps").SingleOrDefault().ToLong();
				return ctx.SJM_LAYOUTS.Count() + ":" + stamp;
			}
		}

		/// <summary>
		/// A null list means every button that has a phonogram link. Layout ids are gathered
		/// without repeats, and they are stamped only after the one SaveChanges.
		/// </summary>
		public static void UpdateButtonPhonograms(this IDBApi api, List<int> buttons)
		{
			using (DBEntities ctx = (DBEntities) api.Context)
			{
				if (buttons == null)
				{
					buttons = ctx.SJM_BTN_TO_PH.Select(a => a.btn_id).Distinct().ToList();
				}

				var layouts = new List<int>();

				buttons.ForEach(a => UpdateButtonPhonogram(a, layouts, ctx));

				ctx.SaveChanges();

				layouts.ForEach(a => UpdateTmStamp(a, ctx));
			}
		}

		/// <summary>
		/// A null list refreshes every linked button. An empty list yields an empty button list, so
		/// nothing is refreshed.
		/// </summary>
		public static void UpdatePagePhonograms(this IDBApi api, List<int> pages)
		{
			using (DBEntities ctx = (DBEntities) api.Context)
			{
				var buttons = pages == null ? null : ctx.SJM_BTN_TO_PH.Where(a => pages.Contains(a.SJM_BUTTONS.SJM_PAGES.id)).Select(a => a.btn_id).Distinct().ToList();
				
				UpdateButtonPhonograms(api, buttons);
			}
		}

		/// <summary>
		/// Same rules as UpdatePagePhonograms, but selecting buttons by their layout.
		/// </summary>
		public static void UpdatLayoutPhonograms(this IDBApi api, List<int> layouts)
		{
			using (DBEntities ctx = (DBEntities) api.Context)
			{
				var buttons = layouts == null ? null : ctx.SJM_BTN_TO_PH.Where(a => layouts.Contains(a.SJM_BUTTONS.SJM_PAGES.SJM_LAYOUTS.id)).Select(a => a.btn_id).Distinct().ToList();
				
				UpdateButtonPhonograms(api, buttons);
			}
		}

		/// <summary>
		/// Returns true only when the button exists, has a phonogram and ResetPhonoInfo reports a
		/// change. Only then is its layout id recorded for stamping.
		/// </summary>
		private static bool UpdateButtonPhonogram(int idButton, List<int> layouts, DBEntities ctx)
		{
			var button = ctx.SJM_BUTTONS.FirstOrDefault(a => a.id == idButton);

			if (button != null)
			{
				var phonogram = GetMainPhonogram(button);

				if (phonogram != null)
				{
					var updated = UpdateButtonValues(button, phonogram);

					if (updated)
					{
						var layIdx = button.SJM_PAGES.SJM_LAYOUTS.id;
						if (!layouts.Contains(layIdx))
						{
							layouts.Add(layIdx);
						}

						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Prefers the link whose Mode is a main phonogram, then the first link, and returns null
		/// for a button with no links.
		/// </summary>
		private static PH GetMainPhonogram(SJM_BUTTONS button)
		{
			var phonogram = button.SJM_BTN_TO_PH.FirstOrDefault(a => a.Mode.IsMainPhonogram());

			if (phonogram == null)
			{
				phonogram = button.SJM_BTN_TO_PH.FirstOrDefault();
			}

			if (phonogram != null)
			{
				return phonogram.PH;
			}

			return null;
		}

		private static bool UpdateButtonValues(SJM_BUTTONS button, PH phonogram)
		{
			return phonogram.ResetPhonoInfo(button);
		}

		/// <summary>
		/// Turns a null query result into 0, so missing rows compare as the oldest stamp.
		/// </summary>
		private static Int64 ToLong(this Int64? value)
		{
			if (value == null)
			{
				return 0;
			}
			return (Int64) value;
		}

		/// <summary>
		/// Assigning Ready to itself issues an UPDATE on the row without changing its data. Callers
		/// run it after layout writes so the layout's TmStamp reflects the change.
		/// </summary>
		private static void UpdateTmStamp(int id, DBEntities ctx)
		{
			ctx.Database.ExecuteSqlCommand("update [dbo].[SJM_LAYOUTS] set Ready = Ready where id = @Id",
				new SqlParameter("@Id", id));
		}

		// Удаляем дубликаты BtnToPh.
		private static void DeleteBtnToPhDuplicates( SJM_LAYOUTS layout, DBEntities ctx )
		{
			var save = false;
			foreach (var btn in layout.SJM_PAGES.SelectMany(x => x.SJM_BUTTONS))
			{
				// Links are grouped by phonogram id and all but the first of each group are
				// duplicates. For example, links to phonograms 4, 4, 9, 4 leave the first 4 and
				// the 9.
				var duplicates = btn.SJM_BTN_TO_PH
					.GroupBy(x => x.ph_id)
					.Select(x => x.Skip(1).ToList())
					.Where(x => x.Any())
					.SelectMany(x => x);
				foreach (var m in duplicates)
				{
					// Only links with a positive id are removed from ctx.SJM_BTN_TO_PH and mark a
					// save, but every duplicate is dropped from the button's collection.
					if (m.id > 0)
					{
						ctx.SJM_BTN_TO_PH.Remove(m);
						save = true;
					}
					btn.SJM_BTN_TO_PH.Remove(m);
				}
			}
			// SaveChanges runs only when something was removed from the set.
			if (save)
				ctx.SaveChanges();

		}

		#endregion
	}
}
