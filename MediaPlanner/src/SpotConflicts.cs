/*
 * Builds the list of conflicts for one planning-grid block and the phonograms in it. GetConflicts
 * runs each check in a fixed order and joins their results into one list; no state is kept between
 * calls. Block-wide conflicts use fixed negative ids (-2 to -10), while per-spot conflicts use the
 * phonogram's hash code as id, and group members are added through AddToGroup with hash codes.
 * When check_settings is true, several checks first consult their settings switch; when false they
 * report regardless. The broadcast checks always consult their settings.
 */
using D23API.Base;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using storm.controls;
using storm.controls.planningGrid;

namespace MediaPlanner
{
	internal static class SpotConflicts
	{
		/// <summary>
		/// The duration argument is passed on as the free time in milliseconds. Attribute conflicts
		/// are computed twice, once per id collection, so a value whose attribute id is in both
		/// collections yields two conflict blocks.
		/// </summary>
		public static List<ConflictBlock> GetConflicts(GridBlock block, List<Phonogram> phs, MediaPlannerComponentSettings settings,
			int default_frequency, int duration,
			Dictionary<TrailerPlacementMethod, int> groups, List<Phonogram> all_phonograms, bool contains_conflicts,
			bool do_closed_day, ICollection<int> checked_attributes_ids, ICollection<int> checked_disallow_duplicate_attributes_ids,
			List<Phonogram> attribute_conflict_phonograms, bool check_settings)
		{

		    List<ConflictBlock> list = new List<ConflictBlock>();
		    list.AddRange(GetSpotConflicts(block, phs, settings, default_frequency, do_closed_day, check_settings));
			list.AddRange(GetLengthOverflowConflicts(settings, duration, check_settings));
		    list.AddRange(GetSamePlanNumberConflicts(settings, phs, check_settings));
			list.AddRange(GetSpotsWithSamePositionsConflicts(groups));
		    list.AddRange(GetOneClientConflicts(settings, all_phonograms, check_settings));
		    list.AddRange(GetVoiceRepeatConflicts(settings, contains_conflicts, check_settings));
		    list.AddRange(GetBroadcastEqualsConflict(block, settings, all_phonograms));
		    list.AddRange(GetPhWithBroadcastInBlockWithoutBroadcastConflict(block, settings, all_phonograms));
		    list.AddRange(GetPhWithoutBroadcastInBlockWithBroadcastConflict(block, settings, all_phonograms));
			list.AddRange(GetAttributeConflicts(attribute_conflict_phonograms, checked_attributes_ids));
			list.AddRange(GetAttributeConflicts(attribute_conflict_phonograms, checked_disallow_duplicate_attributes_ids));

			return list;
		}

		/// <summary>
		/// Compares every ordered pair of distinct phonograms on each controlled attribute, so the
		/// cost grows with the square of the spot count times the attributes per spot.
		/// </summary>
		public static List<ConflictBlock> GetAttributeConflicts(List<Phonogram> all_phonograms, ICollection<int> checked_attributes_ids, Phonogram new_phonogram = null)
		{
			var list = new List<ConflictBlock>();

			if (new_phonogram != null)
			{
				// Copies the list first so that adding new_phonogram leaves the caller's list
				// unchanged.
				all_phonograms = all_phonograms.Select(x => x).ToList();
				all_phonograms.Add(new_phonogram);
			}

			//фраза / атрибут / значения
			var lists = new Dictionary<int, KeyValuePair<PhonogramAttributeValue, List<Phonogram>>>();

			//по всем роликам
			foreach (var tocompare_ph_item in all_phonograms)
			{
				// Both orders of each pair are visited. For example, if A and B share value 5,
				// then (A,B) adds B and (B,A) adds A, giving the group [B, A].
				foreach (var tested_ph_item in all_phonograms)
				{
					if (!tocompare_ph_item.Equals(tested_ph_item))
					{
						//обходим все его атрибуты
						foreach (var phonogram_attribute in tocompare_ph_item.Attributes.Keys)
						{
							//этот атрибут включен в контроль
							if (checked_attributes_ids.Contains(phonogram_attribute.Id))
							{
								//есть такой же атрибут с теми же значениями у тестового ролика
								if (tested_ph_item.Attributes.ContainsKey(phonogram_attribute))
								{
									// A value counts as shared when both spots hold it for this
									// attribute; keyed by value id so each value gives one
									// conflict.
									var conflict_values = tocompare_ph_item.Attributes.Values.Where(x => x.Attribute.Id == phonogram_attribute.Id && x.Id == tested_ph_item.Attributes[phonogram_attribute].Id);

									foreach (var conflict_value in conflict_values)
									{
										// An entry is created the first time a shared value id is
										// seen.
										if (!lists.ContainsKey(conflict_value.Id))
										{
											lists.Add(conflict_value.Id, new KeyValuePair<PhonogramAttributeValue, List<Phonogram>>(conflict_value, new List<Phonogram>()));
										}

										var value = lists[conflict_value.Id];

											var phonograms = value.Value;

											// Phonograms are deduplicated by hash code, so a spot
											// that shares the value with several others is listed
											// once.
											if (!phonograms.Exists(conflict_ph => conflict_ph.GetHashCode() == tested_ph_item.GetHashCode()))
											{
												lists[conflict_value.Id].Value.Add(tested_ph_item);
											}
									}
								}
							}
						}
					}
				}
			}

			foreach (var phonogram_pair in lists)
			{
				if (phonogram_pair.Value.Value.Any())
				{
					var ph_names = new List<string>();
					// A HashSet keeps each plan/schedule pair once in the message, while ph_names
					// keeps one text per listed phonogram.
					var ph_media_names = new HashSet<string>();

					foreach (var ph in phonogram_pair.Value.Value)
					{
						ph_names.Add(ph.Text);
						ph_media_names.Add(string.Format("'{0}' - '{1}'", ph.MediaPlanName, ph.CurrentSchedule.Name));
					}

					var attribute_value = phonogram_pair.Value.Key;
					// The id is the sum of member hash codes, so it does not depend on list order.
					// For example, hashes 10 and 32 give id 42.
					var block_id = 0;
					foreach (var phonogram in phonogram_pair.Value.Value)
					{
						block_id += phonogram.GetHashCode();
					}
					// Format arguments are, in order, the spot texts, the attribute name, the
					// value text and the plan/schedule list.
					var cb = new ConflictBlock(block_id,
						Conflicts.AttributeConflict,
						string.Format(Resources.Str_AttributeConflict,
							string.Join(", ", ph_names.ToArray()),
							phonogram_pair.Value.Key.Attribute.Name,
							attribute_value.Text,
							string.Join(", ", ph_media_names.ToArray())));

					foreach (var phonogram in phonogram_pair.Value.Value)
					{
						cb.AddToGroup(phonogram.GetHashCode());
					}

					list.Add(cb);
				}
			}

			return list;
		}

		/// <summary>
		/// The repeat itself is detected by the caller; this only turns the flag into the
		/// block-wide conflict -9.
		/// </summary>
		private static List<ConflictBlock> GetVoiceRepeatConflicts(MediaPlannerComponentSettings settings, bool contains_conflicts, bool check_settings)
		{
			List<ConflictBlock> list = new List<ConflictBlock>();

			// With check_settings false, the enabled switch is bypassed.
			if (check_settings && !settings.VoiceRepeatCheck.Enabled)
			{
				return list;
			}

			if (contains_conflicts)
			{
				list.Add(new ConflictBlock(-9, Conflicts.VoiceRepeatingForDay));
			}

			return list;
		}

		/// <summary>
		/// Reports one block-wide conflict (-8) if any two distinct phonograms have equal
		/// Covenantee values.
		/// </summary>
		private static List<ConflictBlock> GetOneClientConflicts(MediaPlannerComponentSettings settings, List<Phonogram> all_phonograms, bool check_settings)
		{
			List<ConflictBlock> list = new List<ConflictBlock>();

			if (check_settings && !settings.OneClientConflictCheck)
			{
				return list;
			}

			List<Phonogram> sameClientSpots = new List<Phonogram>();

			foreach (var phonogram1 in all_phonograms)
			{
				foreach (var phonogram2 in all_phonograms)
				{
					if (!phonogram1.Equals(phonogram2) && phonogram1.Covenantee == phonogram2.Covenantee)
					{
						// A spot is added once for every other spot with the same client. For
						// example, three same-client spots give six entries, each spot twice.
						sameClientSpots.Add(phonogram2);
					}
				}
			}

			if (!sameClientSpots.Any())
				return list;

			ConflictBlock cb = new ConflictBlock(-8, Conflicts.OneClientInBlock);
			foreach (var bph in sameClientSpots)
			{
				cb.AddToGroup(bph.GetHashCode());
			}
			list.Add(cb);

			return list;
		}

		/// <summary>
		/// The dictionary maps a placement to the number of spots requesting it. A missing key or a
		/// count of 1 is not a conflict. A count above 1 for LastInBlock is reported as
		/// SpotsCountCollision with id -6.
		/// </summary>
		public static List<ConflictBlock> GetSpotsWithSamePositionsConflicts(Dictionary<TrailerPlacementMethod, int> position_dict)
		{
			var list = new List<ConflictBlock>();

			if (position_dict.ContainsKey(TrailerPlacementMethod.FirstInBlock) && position_dict[TrailerPlacementMethod.FirstInBlock] > 1)
			{
				list.Add(new ConflictBlock(-3, Conflicts.FirstInBlockCollision));
			}
			if (position_dict.ContainsKey(TrailerPlacementMethod.SecondInBlock) && position_dict[TrailerPlacementMethod.SecondInBlock] > 1)
			{
				list.Add(new ConflictBlock(-4, Conflicts.SecondInBlockCollision));
			}
			if (position_dict.ContainsKey(TrailerPlacementMethod.ThirdInBlock) && position_dict[TrailerPlacementMethod.ThirdInBlock] > 1)
			{
				list.Add(new ConflictBlock(-5, Conflicts.ThirdInBlockCollision));
			}
			if (position_dict.ContainsKey(TrailerPlacementMethod.LastInBlock) && position_dict[TrailerPlacementMethod.LastInBlock] > 1)
			{
				list.Add(new ConflictBlock(-6, Conflicts.SpotsCountCollision));
			}

			return list;
		}

		private static List<ConflictBlock> GetSamePlanNumberConflicts(MediaPlannerComponentSettings settings, List<Phonogram> all_phonograms, bool check_settings)
		{
			List<ConflictBlock> list = new List<ConflictBlock>();

			// When settings are checked, the method returns nothing unless SeveralSpotsInBlock is
			// NoAction or AllowWithConflict.
			if (check_settings && ((settings.SeveralSpotsInBlock != ConflictWorkType.NoAction &&
				(settings.SeveralSpotsInBlock != ConflictWorkType.AllowWithConflict))))
			{
				return list;
			}

			List<Phonogram> samePlanNumberSpots = new List<Phonogram>();

			foreach (var phonogram1 in all_phonograms)
			{
				foreach (var phonogram2 in all_phonograms)
				{
					// A match requires the same PlanNumber and the same MediaPlan. The Contains
					// test keeps each spot once, unlike the one-client check.
					if (!phonogram2.Equals(phonogram1) && phonogram1.PlanNumber == phonogram2.PlanNumber
						&& phonogram1.MediaPlan == phonogram2.MediaPlan
						&& !samePlanNumberSpots.Contains(phonogram1))
					{
						samePlanNumberSpots.Add(phonogram1);
					}
				}
			}

			if (!samePlanNumberSpots.Any())
				return list;

			ConflictBlock cb = new ConflictBlock(-10, Conflicts.SeveralSpotsInTheSameBlockWithSamePlanNumber);

			foreach (var bph in samePlanNumberSpots)
			{
				cb.AddToGroup(bph.GetHashCode());
			}
			list.Add(cb);

			return list;
		}

		/// <summary>
		/// A conflict is reported only when both the spot and the block have a broadcast and the
		/// ids differ. The cases with a missing broadcast are handled by the next two methods.
		/// </summary>
		public static List<ConflictBlock> GetBroadcastEqualsConflict(GridBlock block, MediaPlannerComponentSettings settings, List<Phonogram> all_phonograms)
		{
			var list = new List<ConflictBlock>();

			// There is no check_settings parameter here, so AllowWithoutConflict always suppresses
			// this check.
			if (settings.PhonogramBroadcastNotEqualsToBlockBroadcast == ConflictWorkType.AllowWithoutConflict)
				return list;

			foreach (Phonogram ph in all_phonograms)
			{				
				if (ph.Broadcast != null && block.BroadcastId.HasValue && ph.Broadcast.Id != block.BroadcastId.Value)
				{
					list.Add(new ConflictBlock(ph.GetHashCode(), Conflicts.BroadcastAtPhonogramDiffersFromBroadcastAtBlock));
				}
			}

			return list;
		}

		public static List<ConflictBlock> GetPhWithBroadcastInBlockWithoutBroadcastConflict(GridBlock block, MediaPlannerComponentSettings settings, List<Phonogram> all_phonograms)
		{
			var list = new List<ConflictBlock>();

			if (settings.PhWithBroadcastInBlockWithoutBroadcast == ConflictWorkType.AllowWithoutConflict)
				return list;

			foreach (Phonogram ph in all_phonograms)
			{
				// This covers the case a spot carries a broadcast but the block has none, with one
				// conflict per such spot.
				if (ph.Broadcast != null && block.BroadcastId == null)
				{
					list.Add(new ConflictBlock(ph.GetHashCode(), Conflicts.PhonogramWithBroadcastAddedToBlockWithoutBroadcast));
				}
			}

			return list;
		}

		public static List<ConflictBlock> GetPhWithoutBroadcastInBlockWithBroadcastConflict(GridBlock block, MediaPlannerComponentSettings settings, List<Phonogram> all_phonograms)
		{
			var list = new List<ConflictBlock>();

			if (settings.PhWithoutBroadcastInBlockWithBroadcast == ConflictWorkType.AllowWithoutConflict)
				return list;

			foreach (Phonogram ph in all_phonograms)
			{
				// This is the reverse case: a spot without a broadcast placed in a block that has
				// one.
				if (ph.Broadcast == null && block.BroadcastId != null)
				{
					list.Add(new ConflictBlock(ph.GetHashCode(), Conflicts.PhonogramWithoutBroadcastAddedToBlockWithBroadcast));
				}
			}

			return list;
		}

		/// <summary>
		/// free_duration_ms is the free time left in the block, and a negative value means the
		/// block runs over. LengthOverflowCheck.Value is a tolerance in seconds. For example, -5000
		/// with a tolerance of 3 gives -2000, which is a conflict; with a tolerance of 5 it gives
		/// 0, which is not.
		/// </summary>
		private static List<ConflictBlock> GetLengthOverflowConflicts(MediaPlannerComponentSettings settings, int free_duration_ms, bool check_settings) 
		{
			List<ConflictBlock> list = new List<ConflictBlock>();

			if (free_duration_ms + settings.LengthOverflowCheck.Value * 1000 < 0)
			{
				if (check_settings)
				{
					if (settings.LengthOverflowCheck.Enabled)
					{
						list.Add(new ConflictBlock(-2, Conflicts.LengthOverflow));
					}
				}
				else
				{
					list.Add(new ConflictBlock(-2, Conflicts.LengthOverflow));
				}
			}

			return list;
		}

		// Общая проверка
		private static List<ConflictBlock> GetSpotConflicts(GridBlock block, IEnumerable<Phonogram> all_phonograms, MediaPlannerComponentSettings settings, int default_frequency, bool do_closed_day, bool check_settings)
		{
			// A phonogram can produce several of these per-spot conflicts, all with its hash code
			// as id.
			List<ConflictBlock> list = new List<ConflictBlock>();

			foreach (var phonogram in all_phonograms)
			{
				if (phonogram.RemovedFlag)
				{
					list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.ReleasedPhonogram));
					// A released spot gets no further checks here; the scan goes on with the
					// next spot.
					continue;
				}

				foreach (var item in phonogram.InnerPhonograms.Items)
				{
					// Only external items with empty text that are not TextPhonogram are checked.
					if (item is ExternalPhonogram)
					{
						ExternalPhonogram exph = (ExternalPhonogram)item;

						if (string.IsNullOrEmpty(exph.Text) && !(exph is TextPhonogram))
						{
							// A default_frequency of 0 turns the frequency comparison off.
							if (default_frequency != 0 && default_frequency != exph.Frequency)
							{
								list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.FrequencyInExternalPhonogramDiffersFromDefault));
							}

							// has_ph is true when all four markers are zero, and that case is
							// reported as a phonogram without labels.
							bool has_ph = exph.PhStart == 0 && exph.PhStartThis == 0
								&& exph.PhStartNext == 0 && exph.PhStop == 0;

							var filename = exph.FileName == null ? string.Empty : exph.FileName.Trim();

							// Outside closed-day mode only the file name string is tested. In
							// closed-day mode the file must exist on disk, and the label conflict
							// there ignores check_settings and PhLabelsExists.
							if (!do_closed_day)
							{
								if (!String.IsNullOrEmpty(filename))
								{
									if (has_ph)
									{
										if (check_settings)
										{
											if (settings.PhLabelsExists)
											{
												list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.PhonogramWithoutPhonogramLabel));
											}
										}
										else
										{
											list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.PhonogramWithoutPhonogramLabel));
										}
									}
								}

								if (!String.IsNullOrEmpty(filename) && exph.Duration == 0)
								{
									list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.DurationIsZeroAtPhonogram));
								}

								if (String.IsNullOrEmpty(filename))
								{
									list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.FilenameIsEmptyAtPhonogram));
									// Stops checking the remaining inner items of this phonogram
									// after the first empty name; the outer loop goes on with the
									// next phonogram.
									break;
								}
							}
							else
							{
								// File.Exists returns false for an empty name, so an empty name is
								// also reported as FilenameIsEmptyAtPhonogram.
								bool fe = File.Exists(filename);

								if (fe)
								{
									if (has_ph)
									{
										list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.PhonogramWithoutPhonogramLabel));
									}
								}

								if (fe && exph.Duration == 0)
								{
									list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.DurationIsZeroAtPhonogram));
								}

								if (!fe)
								{
									list.Add(new ConflictBlock(phonogram.GetHashCode(), Conflicts.FilenameIsEmptyAtPhonogram));
									// As above, the first missing file ends the scan of this
									// phonogram's inner items.
									break;
								}
							}
						}
					}
				}
			}

			return list;
		}
	}
}
