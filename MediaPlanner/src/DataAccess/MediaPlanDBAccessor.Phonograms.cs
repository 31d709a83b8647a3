/*
 * Loads, saves and deletes the phonograms of a media plan, together with their attribute values.
 * GetPhonograms reads a plan's rows in two queries: one for rows with template_type other than 1,
 * which go to TableToPhonograms, and one for rows with template_type 1, which go to
 * TableToSponsoringSpots. It then merges and sorts the two lists. Sponsoring spots are built as
 * parent rows with child rows attached as InnerPhonograms, and attribute values are added
 * afterwards from one joined query keyed by media plan and plan number. UpdatePhonogram writes
 * changes in a fixed order: removed children, the sponsoring parent, the current children, and
 * then substitution spots with their link rows in the replacement table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;
using System.Data;
using MediaPlanner.ObjectModel;
using Solrovan.Sys;

namespace MediaPlanner.DataAccess
{
	using Converter = System.Convert;

	/// <summary>
	/// Partial class <see cref="MediaPlanDBAccessor"/> for phonograms.
	/// </summary>
	/// <remarks>
	/// Phonogram model
	/// ---------------------
	/// Simple phonogram - plan_number > 0, phonogram doesn't have parent phonogram (phonogram.parent_id == null) 
	/// and NULL entry in substitution phonogram table (mp_replacement).
	/// Sponsoring spot - plan_number == 0, parent_id == null and sponsoring phonogram doesn't exists in substitution phonogram table.
	/// Break Unit - plan_number == 0, parent_id == null and exists subphonogram in substitution phonogram table.
	///	<para/>
	/// Break - plan_number == 0, parent_id = [Break Unit.mediaplan_id], can be:
	///	1) Sponsoring spot with non NULL [Break Unit.mediaplan_id]
	/// 2) Sponsoring spot if spot id located in substitution phonogram table (spot.parent_id = [subphonogram.spot_d])
	/// 3) Simple phonogram with subsitution phonogram table entry
	/// 4) Simple phonogram with non NULL mediaplan_id.
	/// </remarks>
	public partial class MediaPlanDBAccessor : IDisposable
	{
		#region Constants
		#endregion


        /// <summary>
        /// Builds phonograms from rows. A row with plan_number &gt;= 0 and no parent_id becomes a
        /// new Phonogram; any other row is attached as a child to an already built phonogram whose
        /// Id equals its parent_id. Children are looked up only among phonograms built from earlier
        /// rows, so parents must come first in the table, and a child whose parent is missing is
        /// dropped. Afterwards, spots that were downgraded are rewritten in the database,
        /// attributes are loaded using attrPredicate, and the covenantee cache is cleared.
        /// </summary>
        private List<Phonogram> TableToSponsoringSpots(DataTable dt, string attrPredicate, bool isReplacement)
        {
            List<Phonogram> list = new List<Phonogram>();

            // хранит айдишки спонсорких роликов, которым не назначен физ. ролик 
            Set<int> spotsWidoutPH = new Set<int>();

            foreach (DataRow r in dt.Rows)
            {
                int id = (int)r["id"];
                short planNumber = (short)r["plan_number"];
                // A NULL mediaplan_id leaves the phonogram's MediaPlan null, and it is then
                // counted under media plan 0 below.
                int? medpaignId = r.IsNull("mediaplan_id") ? (int?)null : (int?)r["mediaplan_id"];
                int? parentId = r["parent_id"] == DBNull.Value ? (int?)null : (int?)r["parent_id"];

                // During a normal load, parentless rows with plan number 0 are skipped. Their
                // children then find no parent in the list and are dropped as well. Passing
                // isReplacement as true keeps these rows.
                if (!isReplacement && planNumber == 0 && !parentId.HasValue)
                    continue;

                // A parentless row with a negative plan number falls to the else branch, where the
                // null parentId matches nothing, so the row is ignored.
                if (planNumber >= 0 && !parentId.HasValue)
                {
                    Phonogram phonogram = new Phonogram(component);
                    phonogram.Id = id;
                    phonogram.MediaPlan = medpaignId.HasValue ? GetMediaPlan(medpaignId.Value, true) : null;
                    phonogram.PlanNumber = planNumber;

                    if (r["covenantee_id"] != DBNull.Value)
                    {
                        int covenanteeID = (int)r["covenantee_id"];
                        // GetCovenantee is called once per row; the covenantee cache is cleared
                        // once at the end of this method.
                        phonogram.Covenantee = GetCovenantee(covenanteeID);
                        phonogram.CovenanteeID = covenanteeID;
                    }
                    else
                    {
                        phonogram.CovenanteeID = null;
                    }

                    // The stored short type value is widened to int and resolved against the
                    // component's custom show types.
                    phonogram.Type = SpotShowTypeExt.GetCustomSpotShowType(component.SpotShowTypes, Converter.ToInt32((short)r["type"]));
                    // A show-type spot with no physical phonogram is logged as a database error.
                    // Its id is recorded for the bulk update after the loop, and in memory it is
                    // switched to custom show type 1 for the rest of this row.
                    if (phonogram.Type.IsShowSpot() && (r["ph_id"] == DBNull.Value))
                    {
                        component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, string.Format("Ошибка в БД: ролику {0}, имеющему тип 'Прокат ролика', не назначен физический ролик." +
                            "Преобразован в тип 'Спонсорский прокат'", phonogram.Id));
                        spotsWidoutPH.Add(phonogram.Id);
                        phonogram.Type = SpotShowTypeExt.GetCustomSpotShowType(component.SpotShowTypes, 1);
                    }

                    // Text is kept only for spots with the sponsoring template and a non-NULL text
                    // column; in every other case it is an empty string, never null.
                    phonogram.Text = (phonogram.Type.Template == SpotType.SponsoringSpot && !r.IsNull("text")) ? (string)r["text"] : String.Empty;
                    // The arguments are the plan id (0 without a plan), the plan number, and 1
                    // only when the plan's status is Reserved or later. For example, a plan with a
                    // status below Reserved passes 0.
                    phonogram.SpotsCount = GetSpotsCount((phonogram.MediaPlan != null ? phonogram.MediaPlan.Id : 0), phonogram.PlanNumber, 
                        phonogram.MediaPlan != null ? (phonogram.MediaPlan.Status < MediaPlanStatus.Reserved ? 0 : 1) : 0);

                    phonogram.SubstSpots = GetReplacementSpots(phonogram);

                    list.Add(phonogram);
                }
                else
                {
                    // Linear search over the phonograms built so far, so the cost grows with the
                    // number of parent rows.
                    Phonogram existSpot = list.Find(
                            delegate(Phonogram candidate) { return parentId.HasValue && candidate.Id == parentId.Value; }
                            );
                    if (existSpot != null)
                    {
                        ReferenceSet<IPhonogramItem>.ReferenceItem refItem = new ReferenceSet<IPhonogramItem>.ReferenceItem();
                        // The "as" cast gives null for DBNull. A row without ph_id becomes a
                        // TextPhonogram whose text is null when the column is NULL and whose
                        // duration is 0 when that column is NULL.
                        int? phId = r["ph_id"] as int?;
                        if (phId.HasValue)
                        {
                            refItem.Value = GetExternalPhonogram(phId.Value);
                            refItem.PhId = phId.Value;
                        }
                        else
                        {
                            TextPhonogram tph = new TextPhonogram();
                            tph.Text = r["text"] as string;
                            tph.Duration = r.IsNull("duration") ? 0 : (int)r["duration"];
                            refItem.Value = tph;
                        }
                        refItem.Id = (int)r["id"];
                        // plan_number_pos is the child's position under its parent.
                        refItem.Number = (short)r["plan_number_pos"];
                        existSpot.InnerPhonograms.Add(refItem);
                    }
                }
            }

            // All downgraded spots are fixed in one update. For ids 5 and 9 the predicate is "id
            // IN (5, 9)"; type and template_type are set to SponsoringSpot and the text is
            // cleared.
            if (spotsWidoutPH.Count > 0)
            {
                List<string> spotIDs = new List<string>();
                foreach (int id in spotsWidoutPH)
                    spotIDs.Add(id.ToString());

                var propertiesTy = new Dictionary<string, object>();
                propertiesTy["type"] = Converter.ToInt32(SpotType.SponsoringSpot);
                propertiesTy["template_type"] = Converter.ToInt32(SpotType.SponsoringSpot);
                propertiesTy["text"] = "";
                ExecuteUpdateQuery(PhonogramsTable, "id IN (" + String.Join(", ", spotIDs.ToArray()) + ")", propertiesTy);
            }
            // Attributes are applied only after the whole list exists, because they are matched by
            // media plan and plan number across every phonogram in it.
            GetPhonogramsAtrributes(attrPredicate, list);
            ClearCovenanteeCache();
            return list;
        }

		/// <summary>
		/// Returns every phonogram of the plan. The predicate "mediaplan_id = N" also selects the
		/// attribute rows. mediaPlan must not be null, because its Id is read before anything else.
		/// </summary>
		public List<Phonogram> GetPhonograms(MediaPlan mediaPlan)
		{
            var predicate = "mediaplan_id = " + mediaPlan.Id;

			// Спонсорские штуки обрабатываются отдельно по причине наличия отдельных физэлементов
			var query = "SELECT * FROM {0} WHERE mediaplan_id = {1} and template_type <> 1 ORDER BY plan_number, plan_number_pos"
                .Fmt(PhonogramsTable, (mediaPlan == null) ? DBNull.Value : (object)mediaPlan.Id);
            // Rows whose template_type is not 1 are ordered by plan_number and then
            // plan_number_pos before TableToPhonograms builds them with isReplacement false.
            var table = Select(query);

            var phonograms = TableToPhonograms(table, predicate, false);

            // Ordering only by plan_number_pos puts parent rows first: UpdateSponsoring writes a
            // parent with position 0, and parent_id is written only for positions above 0.
            // TableToSponsoringSpots needs each parent before its children.
            query = "SELECT * FROM {0} WHERE mediaplan_id = {1} and template_type = 1 ORDER BY plan_number_pos"
			    .Fmt(PhonogramsTable, (mediaPlan == null) ? DBNull.Value : (object)mediaPlan.Id);
            var sponsorTable = Select(query);

            var sponsoringSpots = TableToSponsoringSpots(sponsorTable, predicate, false);
            phonograms.AddRange(sponsoringSpots);

            // The merged list is reordered by PhonogramItemComparer, so the final order does not
            // depend on which query returned a row.
            phonograms.Sort(new PhonogramItemComparer());

			return phonograms;
		}

		/// <summary>
		/// Loads one spot by id with isReplacement true, limiting attributes to "p.id = N". Returns
		/// null when no phonogram is built from the row.
		/// </summary>
		public Phonogram GetSimpleSpot(int spotId)
		{
			string query = "SELECT * FROM {0} WHERE id = {1} ORDER BY plan_number, plan_number_pos".Fmt(PhonogramsTable, spotId);
			DataTable table = Select(query);
			List<Phonogram> spots = TableToPhonograms(table, "p.id = {0}".Fmt(spotId), true);
            if (spots.Count == 0)
                return null;
            return spots[0];
		}

		/// <summary>
		/// Loads one sponsoring parent by id. isReplacement is true so that a parentless row with
		/// plan number 0 is not skipped. Because the first query returns only the parent row, the
		/// children are read by a second query on parent_id. Returns null when no parent is built.
		/// </summary>
		private Phonogram GetSponsoringSpot(int spotId)
		{
			string query = "SELECT * FROM {0} WHERE id = {1} ORDER BY plan_number_pos".Fmt(PhonogramsTable, spotId);
            DataTable table = Select(query);

            List<Phonogram> spots = TableToSponsoringSpots(table, "p.id = {0}".Fmt(spotId), true);
            if (spots.Count == 0)
                return null;
            var spot = spots[0];

            // The children are ordered by position and built the same way as in
            // TableToSponsoringSpots: a physical phonogram when ph_id is set, otherwise a text
            // item.
            query = "SELECT id, ph_id, text, duration, plan_number_pos  FROM {0} WHERE parent_id = {1} ORDER BY plan_number_pos".Fmt(PhonogramsTable, spot.Id);
            table = Select(query);

            foreach (DataRow r in table.Rows)
            {
                ReferenceSet<IPhonogramItem>.ReferenceItem refItem = new ReferenceSet<IPhonogramItem>.ReferenceItem();
                refItem.Id = (int)r["id"];
                refItem.Number = (short)r["plan_number_pos"];

                int? phId = r["ph_id"] as int?;
                if (phId.HasValue)
                {
                    refItem.Value = GetExternalPhonogram(phId.Value);
                    refItem.PhId = phId.Value;
                }
                else
                {
                    TextPhonogram tph = new TextPhonogram();
                    tph.Text = r["text"] as string;
                    tph.Duration = r.IsNull("duration") ? 0 : (int)r["duration"];
                    refItem.Value = tph;
                }

                spot.InnerPhonograms.Add(refItem);
            }

			return spot;
		}

		/// <summary>
		/// Rebuilds the spot's attributes from its DDB_ID used as ph_id. When DDB_ID is null the
		/// method returns before Attributes is cleared, so the existing attributes stay.
		/// </summary>
		public void UpdatePhonogramAtrributes(Phonogram spot)
		{
            int? phId = spot.DDB_ID;
            if (!phId.HasValue)
                return;

			spot.Attributes.Clear();
			// Within this call, the two dictionaries share one attribute object per attr_id and
			// one value object per attrval_id, so every value of an attribute ends up in the same
			// Values list.
			Dictionary<int, PhonogramAttribute> attribDict = new Dictionary<int, PhonogramAttribute>();
            Dictionary<int, PhonogramAttributeValue> attrValueDict = new Dictionary<int, PhonogramAttributeValue>();

			string query = @" SELECT av.id AS attrval_id, av.name AS attrval_name, av.color AS attrval_color, 
                                                   a.id AS attr_id, a.name AS attr_name
                                            FROM ph_to_attrvals AS pta 
                                            INNER JOIN attrib_vals AS av ON av.id = pta.attrval_id
                                            INNER JOIN attribs AS a ON a.id = av.attr_id WHERE pta.ph_id = {0}".Fmt(spot.DDB_ID.Value);

			DataTable table = Select(query);

            List<PhonogramAttributeValue> spotAttribs = new List<PhonogramAttributeValue>();
            foreach (DataRow r in table.Rows)
            {
                int attrId = (int)r["attr_id"];
                PhonogramAttribute pha;
                if (!attribDict.TryGetValue(attrId, out pha))
                {
                    pha = new PhonogramAttribute(attrId);
                    pha.Name = (string)r["attr_name"];
                    attribDict[attrId] = pha;
                }

                int phaValID = (int)r["attrval_id"];
                PhonogramAttributeValue phav;
                if (!attrValueDict.TryGetValue(phaValID, out phav))
                {
                    phav = new PhonogramAttributeValue(phaValID, pha);
                    phav.Text = (string)r["attrval_name"];
                    phav.Color = (int)r["attrval_color"];
                    attrValueDict[phaValID] = phav;
                }

                pha.Values.Add(phav);

                // spotAttribs gets one entry per joined row, in the order the query returns them.
                spotAttribs.Add(phav);
            }

            spot.SetAttributes(spotAttribs);
		}

        /// <summary>
        /// Loads attribute values for all phonograms matching predicate in one query. The predicate
        /// is applied to mp_phonograms aliased as p, which is why single loads pass "p.id = N".
        /// Values are grouped by (media plan id, plan number) and given to every phonogram with
        /// that pair. Phonograms without matching rows keep their current attributes.
        /// </summary>
        private void GetPhonogramsAtrributes(string predicate, IEnumerable<Phonogram> phonograms)
        {
            Dictionary<Pair<int, short>, PhonogramAttribute> attribDict = new Dictionary<Pair<int, short>, PhonogramAttribute>();
            Dictionary<Pair<int, short>, PhonogramAttributeValue> attrValueDict = new Dictionary<Pair<int, short>, PhonogramAttributeValue>();
            Dictionary<Pair<int?, short>, List<PhonogramAttributeValue>> phAttribDict = new Dictionary<Pair<int?, short>, List<PhonogramAttributeValue>>();


            string query = @"
				SELECT av.id AS attrval_id, av.name AS attrval_name, av.color AS attrval_color, 
					a.id AS attr_id, a.name AS attr_name,
					p.plan_number AS plan_number,
					p.mediaplan_id as mediaplan_id
				FROM mp_phonograms AS p
				INNER JOIN ph_to_attrvals AS pta ON p.ph_id = pta.ph_id
				INNER JOIN attrib_vals AS av ON av.id = pta.attrval_id
				INNER JOIN attribs AS a ON a.id = av.attr_id
				WHERE {0}".Fmt(predicate);

            DataTable table = Select(query);

            foreach (DataRow r in table.Rows)
                {
                    short planNum = (short)r["plan_number"];

                    int? medPlanID = r["mediaplan_id"] == DBNull.Value ? (int?)null : (int?)r["mediaplan_id"];

                    int attrId = (int)r["attr_id"];
                    // Attribute objects are keyed by both attribute id and plan number. The same
                    // attribute used under two plan numbers therefore becomes two separate objects
                    // with separate Values lists.
                    Pair<int, short> attrKey = new Pair<int, short>(attrId, planNum);


                    PhonogramAttribute pha;
                    if (!attribDict.TryGetValue(attrKey, out pha))
                    {
                        pha = new PhonogramAttribute(attrId);
                        pha.Name = (string)r["attr_name"];
                        attribDict[attrKey] = pha;
                    }

                    int phaValID = (int)r["attrval_id"];
                    var attrValKey = new Pair<int, short>(phaValID, planNum);

                    PhonogramAttributeValue phav;
                    if (!attrValueDict.TryGetValue(attrValKey, out phav))
                    {
                        phav = new PhonogramAttributeValue(phaValID, pha);
                        phav.Text = (string)r["attrval_name"];
                        phav.Color = (int)r["attrval_color"];
                        attrValueDict[attrValKey] = phav;
                    }

                    pha.Values.Add(phav);

                    // The nullable plan id lets rows with a NULL mediaplan_id group per plan
                    // number and match phonograms whose MediaPlan is null. For example, plan 7
                    // with plan number 3 and two values gives key (7, 3) with a list of two.
                    var phAttribKey = new Pair<int?, short>(medPlanID, planNum);
                    List<PhonogramAttributeValue> attribs;

                    if (!phAttribDict.TryGetValue(phAttribKey, out attribs))
                    {
                        attribs = new List<PhonogramAttributeValue>();
                        phAttribDict[phAttribKey] = attribs;
                    }

                    attribs.Add(phav);
                }

            foreach (Phonogram ph in phonograms)
            {
                // This key must be built the same way as the grouping key above; if either changes
                // alone, phonograms stop receiving attributes.
                var key = new Pair<int?, short>((ph.MediaPlan == null ? (int?)null : ph.MediaPlan.Id), ph.PlanNumber);
                List<PhonogramAttributeValue> attribs;
                if (phAttribDict.TryGetValue(key, out attribs))
                {
                    ph.SetAttributes(attribs);
                }
            }
        }

		/// <summary>
		/// Deletes the rows of a phonogram. Removed and current child rows with a non-negative id
		/// are deleted, since negative ids mark items that were never inserted. Each substitution
		/// spot loses its link row and is deleted recursively. The phonogram's own row is deleted
		/// only for the sponsoring template.
		/// </summary>
		public void DeletePhonogram(Phonogram phonogram)
		{
            foreach (var item in phonogram.InnerPhonograms.RemovedItems)
            {
                if (item.Id >= 0)
                    ExecuteDeleteQuery(PhonogramsTable, "id = " + item.Id);
            }

            foreach (var item in phonogram.InnerPhonograms)
            {
				if (item.Id >= 0)
					ExecuteDeleteQuery(PhonogramsTable, "id = " + item.Id);
            }

            foreach (ReplacementSpot spot in phonogram.SubstSpots)
            {
                ExecuteDeleteQuery(ReplacementPhTable, "id = " + spot.Id);
                DeletePhonogram(spot.Spot);
            }

            if (phonogram.Type.Template == SpotType.SponsoringSpot)
                ExecuteDeleteQuery(PhonogramsTable, "id = " + phonogram.Id);
		}

		/// <summary>
		/// Writes the parent row of a sponsoring phonogram as a text item at position 0, with
		/// duration 0 and the phonogram's Text. Because the position is 0, GetPhonogramItemParams
		/// adds no parent_id. An Id of 0 or below means the row is new and is inserted; an insert
		/// result of 0 counts as failure and leaves Id unchanged.
		/// </summary>
		private void UpdateSponsoring(Phonogram phonogram)
		{
			var spot = new ReferenceSet<IPhonogramItem>.ReferenceItem();
			spot.Number = 0;
            spot.Value = new TextPhonogram() { Duration = 0, Text = phonogram.Text };
		    
			if (phonogram.Id <= 0)
            {
                var prId = ExecuteInsertQuery(PhonogramsTable, GetPhonogramItemParams(phonogram, spot));
                if (prId == 0)
                    return;
                phonogram.Id = prId;
            }
            else
			    ExecuteUpdateQuery(PhonogramsTable, "id = " + phonogram.Id, GetPhonogramItemParams(phonogram, spot));

            return;
        }

        /// <summary>
        /// Saves every current child: a non-negative Id is updated and a negative one is inserted,
        /// and the new id is stored only when it is not 0. For sponsoring children, parent_id comes
        /// from the phonogram's Id, so the parent must be saved first.
        /// </summary>
        private void UpdateInnerPhonograms(Phonogram phonogram)
        {
            foreach (var item in phonogram.InnerPhonograms)
            {
                if (item.Id >= 0)
                    ExecuteUpdateQuery(PhonogramsTable, "id = " + item.Id, GetPhonogramItemParams(phonogram, item));
                else
                {
                    int prId = ExecuteInsertQuery(PhonogramsTable, GetPhonogramItemParams(phonogram, item));
                    if (prId != 0)
                        item.Id = prId;
                }
            }
        }

		/// <summary>
		/// The order matters. Removed children are deleted first, then the sponsoring parent is
		/// saved so that its Id exists, then the children that use it as parent_id, and last the
		/// substitution spots that link to those children.
		/// </summary>
		public void UpdatePhonogram(Phonogram phonogram)
		{
            foreach (var item in phonogram.InnerPhonograms.RemovedItems)
            {
                if (item.Id >= 0)
                {
                    ExecuteDeleteQuery(PhonogramsTable, "id = " + item.Id);
                    // A substitution is tied to a child through SpotId. Its replacement row and
                    // link row are deleted only when both have positive ids.
                    ReplacementSpot removedSpot = phonogram.SubstSpots.Find(spot => spot.SpotId == item.Id);
                    if (removedSpot != null && removedSpot.Id > 0 && removedSpot.NewSpotId > 0)
                    {
                        ExecuteDeleteQuery(PhonogramsTable, "id = " + removedSpot.NewSpotId);
                        ExecuteDeleteQuery(ReplacementPhTable, "id = " + removedSpot.Id);
                    }
                }
            }

            if (phonogram.Type.Template == SpotType.SponsoringSpot)
                UpdateSponsoring(phonogram);

            UpdateInnerPhonograms(phonogram);

            foreach (ReplacementSpot replSpot in phonogram.SubstSpots)
            {
                if (replSpot.Spot != null)
                {
                    // The replacement spot is written with plan number 0, and the saved number is
                    // restored afterwards. When the link insert below returns 0, the loop
                    // continues before that restore.
                    var savedNum = replSpot.Spot.PlanNumber;
                    replSpot.Spot.PlanNumber = 0;

                    if (replSpot.Spot.Type.Template == SpotType.SponsoringSpot)
                    {
                        UpdateSponsoring(replSpot.Spot);
                        // A link Id of 0 means the link row is new. It is linked to the parent
                        // phonogram's Id and inserted; if the insert returns 0, the replacement's
                        // children are not saved.
                        if (replSpot.Id == 0)
                        {
                            replSpot.SpotId = phonogram.Id;
                            var id = ExecuteInsertQuery(ReplacementPhTable, GetReplacementSpotsParams(replSpot));
                            if (id == 0)
                                continue;
                            replSpot.Id = id;
                        }
                        else
                            ExecuteUpdateQuery(ReplacementPhTable, "id = " + replSpot.Id, GetReplacementSpotsParams(replSpot));

                        UpdateInnerPhonograms(replSpot.Spot);
                    }
                    else
                    {
                        // For a non-sponsoring replacement, what is written depends on the link id
                        // and the item id. The three cases below cover new/new, saved/new and
                        // saved/saved; any other combination writes nothing.
                        foreach (var replItem in replSpot.Spot.InnerPhonograms)
                        {
                            if (replSpot.Id == 0 && replItem.Id < 0)
                            {
                                int prId = ExecuteInsertQuery(PhonogramsTable, GetPhonogramItemParams(replSpot.Spot, replItem));
                                if (prId != 0)
                                {
                                    // The new row is linked to the parent's child at the same
                                    // position. For example, an item with Number 2 links to the
                                    // parent child with Number 2, whose Id becomes SpotId.
                                    var parentRef = phonogram.InnerPhonograms.FindReference((parentRefItem) => parentRefItem.Number == replItem.Number);
                                    if (parentRef != null)
                                    {
                                        replSpot.SpotId = parentRef.Id;
                                        replSpot.Spot.Id = prId;
                                        var id = ExecuteInsertQuery(ReplacementPhTable, GetReplacementSpotsParams(replSpot));
                                        if (id != 0)
                                            replSpot.Id = id;
                                    }
                                }
                            }
                            else if (replSpot.Id > 0 && replItem.Id < 0)
                            {
                                // When a link exists but the item is new, the item takes NewSpotId
                                // as its id and both rows are updated, with no insert. Nothing is
                                // written when NewSpotId is not positive.
                                if (replSpot.NewSpotId > 0)
                                {
                                    replItem.Id = replSpot.NewSpotId;
                                    ExecuteUpdateQuery(ReplacementPhTable, "id = " + replSpot.Id, GetReplacementSpotsParams(replSpot));
                                    ExecuteUpdateQuery(PhonogramsTable, "id = " + replItem.Id, GetPhonogramItemParams(replSpot.Spot, replItem));
                                }
                            }
                            else if (replSpot.Id > 0 && replItem.Id >= 0)
                            {
                                ExecuteUpdateQuery(ReplacementPhTable, "id = " + replSpot.Id, GetReplacementSpotsParams(replSpot));
                                ExecuteUpdateQuery(PhonogramsTable, "id = " + replItem.Id, GetPhonogramItemParams(replSpot.Spot, replItem));
                            }
                        }
                    }

                    replSpot.Spot.PlanNumber = savedNum;
                }
            }
		}

        /// <summary>
        /// Builds the column map for one row. The phonogram supplies the shared columns and the
        /// item supplies the position and its own parameters. Dictionary.Add throws if the item's
        /// parameters repeat a key already added here.
        /// </summary>
        private Dictionary<string, object> GetPhonogramItemParams(Phonogram phonogram, ReferenceSet<IPhonogramItem>.ReferenceItem item)
        {
            var phonParams = new Dictionary<string, object>();

            phonParams.Add("mediaplan_id", phonogram.MediaPlan == null ? DBNull.Value : (object)phonogram.MediaPlan.Id);
            phonParams.Add("covenantee_id", phonogram.CovenanteeID == null ? DBNull.Value : (object)phonogram.CovenanteeID);
            phonParams.Add("type", phonogram.Type.ShowType);
            phonParams.Add("plan_number", phonogram.PlanNumber);
            phonParams.Add("plan_number_pos", item.Number);
            phonParams.Add("placement_method", (int)phonogram.PlacementMethod);
            phonParams.Add("use_planned_duration", phonogram.UsePlannedDuration);
            // parent_id is written only for sponsoring children at positions above 0, and as NULL
            // while the parent has no saved Id.
            if (phonogram.Type.Template == SpotType.SponsoringSpot && item.Number > 0)
                phonParams.Add("parent_id", phonogram.Id <= 0 ? DBNull.Value : (object)phonogram.Id);

            if (item.Value != null)
            {
                foreach (var attr in item.Value.GetParameters())
                    phonParams.Add(attr.Key, attr.Value);
            }

            // When the item's own parameters do not supply ph_id, it is written as NULL.
            if (!phonParams.ContainsKey("ph_id"))
                phonParams.Add("ph_id", DBNull.Value);

            // broadcast_id is written only when a broadcast is set; otherwise the column is left
            // out of the insert or update.
            if (phonogram.Broadcast != null)
                phonParams.Add("broadcast_id", ((D23API.Base.IBaseModel)phonogram.Broadcast).Id);

            phonParams.Add("template_type", (int)phonogram.Type.Template);
            return phonParams;
        }

		/// <summary>
		/// Returns true when at least one mp_positions row has the phonogram's plan id and plan
		/// number, using named parameters. Returns false for a null phonogram or one without a
		/// plan.
		/// </summary>
		public bool CheckPhonogramInUse(Phonogram ph)
		{
			if (ph == null || ph.MediaPlan == null)
				return false;

			string query = @"
				SELECT COUNT(*) 
				FROM mp_positions 
				WHERE mediaplans_id = @mediaplans_id AND plan_number = @plan_number";

			var param = new Dictionary<string, object>();
			param["mediaplans_id"] = ph.MediaPlan.Id;
			param["plan_number"] = ph.PlanNumber;

			return Convert.ToInt32(SelectScalar(query, param)) > 0;
		}

        /// <summary>
        /// Lists the attributes of one media type, commercials by default; the enum is written into
        /// the SQL as its integer value.
        /// </summary>
        public List<PhonogramAttribute> GetAttributes(Solrovan.MediaType attr_type = Solrovan.MediaType.MT_COMMERCIALS)
        {
            var sql = "SELECT id, name, type FROM attribs WHERE type=" + (int)attr_type;
            var dt = Select(sql);
            var list = new List<PhonogramAttribute>();
            foreach (DataRow r in dt.Rows)
            {
                var attr = new PhonogramAttribute((int)r["id"]);
                attr.Name = (string)r["name"];
                attr.AttributeType = (Solrovan.MediaType)r["type"];
                list.Add(attr);
            }
            return list;
        }
        /// <summary>
        /// Groups every attribute by media type. A type with no attributes has no key in the
        /// result.
        /// </summary>
        public Dictionary<Solrovan.MediaType, List<PhonogramAttribute>> GetAllAttributes()
        {
            var sql = "SELECT id, name, type FROM attribs";
            var dt = Select(sql);
            var dict = new Dictionary<Solrovan.MediaType, List<PhonogramAttribute>>();
            foreach (DataRow r in dt.Rows)
            {
                var attr = new PhonogramAttribute((int)r["id"]);
                attr.Name = (string)r["name"];
                attr.AttributeType = (Solrovan.MediaType)r["type"];

                if (!dict.ContainsKey(attr.AttributeType))
                    dict.Add(attr.AttributeType, new List<PhonogramAttribute>());
                dict[attr.AttributeType].Add(attr);
            }
            return dict;
        }
	}
}
