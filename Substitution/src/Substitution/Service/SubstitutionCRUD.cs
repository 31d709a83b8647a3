/*
 * Session-scoped WCF service that reads and edits substitution types and their links to schedules
 * in the database. It also returns the current item states held by the shared service logic. Reads
 * open a context, materialize results with ToList or a loop, and let the using block dispose the
 * context. Writes pass a lambda to base helpers that take a database context. Create and Edit both
 * call SetSchedules, which reconciles the relation rows with a list of schedule names.
 */
namespace Substitution.Service
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.ServiceModel;
    using TORBEVIA.Schedule.Types;
    using TORBEVIA.Substitution.Base;
    using D3ServiceBase;
    using DBApi;

    /// <summary>
    /// One instance serves a client session. Instances are built by the custom instance provider,
    /// so each one shares the service logic.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    class SubstitutionCRUD : D3ServiceDbBase, ISubstitutionCRUD, IDisposable
    {
        private const string NOT_FOUND_MSG = "SUBSTITUTION_TYPES with id = {0} was not found!";

        #region Data Members
        private SubstitutionServiceLogic _serviceLogic;
        private bool _isDisposed;
        #endregion Data Members

        #region Constructors
        public SubstitutionCRUD(SubstitutionServiceLogic serviceLogic) : base("SubstitutionService")
        {
            _serviceLogic = serviceLogic;
        } //SubstitutionCRUD

        protected override void CreateUserSeparateStream() { }
        #endregion  Constructors

        #region Methods
        public bool CheckComponent(int version)
        {
            // Checks the given version under the fixed component name.
            return base.CheckComponent("SiSComponent", version);
        } //CheckComponent

        public List<SUBSTITUTION_TYPES> GetItems()
        {
            ThrowIfConnectionIsNotSet();
            // Results are materialized before the using block disposes the context; a deferred
            // query would fail after disposal.
            using(var dbContext = GetDbContext(true))
                return dbContext.SUBSTITUTION_TYPES.ToList();
        } //GetItems

        public Dictionary<int, SubstitutionStateContainer> GetItemsState()
        {
            // Returns a copy, so callers cannot add or remove entries in the logic's own
            // dictionary. The values are still the same objects.
            return new Dictionary<int, SubstitutionStateContainer>(_serviceLogic.States);
        } //GetItemsState


        public SUBSTITUTION_TYPES GetItem(int typeId)
        {
            ThrowIfConnectionIsNotSet();
            using(var dbContext = GetDbContext(true))
                return dbContext.SUBSTITUTION_TYPES.FirstOrDefault(o => o.id == typeId);
        } //GetItem

        public List<SUBSTITUTION_TO_SCHEDULES> GetItemsToSchedule(List<int> typeIds)
        {
            ThrowIfConnectionIsNotSet();
            using (var dbContext = GetDbContext(true))
            {
                // Contains is translated into an SQL IN over the given ids.
                return dbContext.SUBSTITUTION_TO_SCHEDULES.Where(o => typeIds.Contains(o.SubstTypeId)).ToList();
            }
        } //GetItemsToSchedule

        public Dictionary<int, string> GetSchedules(List<int> scheduleIds)
        {
            ThrowIfConnectionIsNotSet();
            // An empty id list returns at once and skips the database call.
            if (scheduleIds.Count == 0)
                return new Dictionary<int, string>(0);

            var result = new Dictionary<int, string>(scheduleIds.Count);
            using(var dbContext = GetDbContext(true))
            {
                var query = dbContext.SCHEDULES.Where(o => scheduleIds.Contains(o.id)).Select(o => new { id = o.id, name = o.name });
                foreach (var item in query)
                    result[item.id] = item.name;
            }
            return result;
        } //GetSchedules

        public Dictionary<int, string> GetCategories(List<int> categoriesId)
        {
            ThrowIfConnectionIsNotSet();
            if (categoriesId.Count == 0)
                return new Dictionary<int, string>(0);

            var result = new Dictionary<int, string>(categoriesId.Count);
            using (var dbContext = GetDbContext(true))
            {
                var query = dbContext.ATTRIB_VALS.Where(o => categoriesId.Contains(o.id)).Select(o => new { id = o.id, Name = o.Name });
                // Same pattern as GetSchedules, but it reads names from ATTRIB_VALS.
                foreach (var item in query)
                    result[item.id] = item.Name;
            }
            return result;
        } //GetCategories

        public bool Create(SUBSTITUTION_TYPES subType, List<string> scheduleNames)
        {
            var result = CreateItem(dbContext =>
            {
                // This throws inside the helper's lambda, so the helper decides how the failure
                // reaches the caller.
                if (scheduleNames.Count == 0)
                    throw new ArgumentException("Schedules must be specified");

                dbContext.SUBSTITUTION_TYPES.Add(subType);
                SetSchedules(scheduleNames, dbContext, subType);
            });

            return result;
        } //Create

        /// <summary>
        /// Makes the type's relation rows match the named schedules. Blank names are skipped, names
        /// are trimmed and deduplicated, and names with no schedule are ignored. Example: the type
        /// is linked to schedules 1 and 2, and the names resolve to 2 and 3. The link to 2 is kept,
        /// the link to 1 is removed, and a link to 3 is added.
        /// </summary>
        private void SetSchedules(List<string> scheduleNames, DBEntities dbContext, SUBSTITUTION_TYPES subType)
        {
            HashSet<string> uniqueSchedules = new HashSet<string>();
            foreach (var item in scheduleNames)
            {
                if (string.IsNullOrEmpty(item))
                    continue;

                var name = item.Trim();
                if (string.IsNullOrEmpty(name))
                    continue;

                uniqueSchedules.Add(name);
            }

            List<int> scheduleIds = dbContext.SCHEDULES.Where(o => uniqueSchedules.Contains(o.name)).Select(o => o.id).ToList();
            List<SUBSTITUTION_TO_SCHEDULES> relations = dbContext.SUBSTITUTION_TO_SCHEDULES.Where(o => o.SubstTypeId == subType.id).ToList();
            // Walking backwards lets RemoveAt run without shifting the entries that are still to
            // be visited.
            for(int i = relations.Count - 1; i >= 0; i--)
            {
                SUBSTITUTION_TO_SCHEDULES relation = relations[i];
                if (scheduleIds.Contains(relation.ScheduleId))
                {
                    relations.RemoveAt(i);
                    // A kept schedule leaves the to-add list, so no duplicate link is created.
                    scheduleIds.Remove(relation.ScheduleId);
                }
            }

            foreach (SUBSTITUTION_TO_SCHEDULES relation in relations)
                dbContext.SUBSTITUTION_TO_SCHEDULES.Remove(relation);

            foreach(int scheduleId in scheduleIds)
            {
                SUBSTITUTION_TO_SCHEDULES o = dbContext.SUBSTITUTION_TO_SCHEDULES.Create();
                o.ScheduleId = scheduleId;
                o.SubstTypeId = subType.id;
                dbContext.SUBSTITUTION_TO_SCHEDULES.Add(o);
            }
        }

        public bool Edit(SUBSTITUTION_TYPES subType, List<string> scheduleNames)
        {
            var result = EditItem(dbContext =>
            {
                // Find looks up by primary key. A missing row throws KeyNotFoundException inside
                // the helper.
                var currentValue = dbContext.SUBSTITUTION_TYPES.Find(subType.id);
                if (currentValue == null)
                    throw new KeyNotFoundException(string.Format(NOT_FOUND_MSG, subType.id));

                // Enable is saved and restored around CopyFrom, so an edit never changes the
                // enabled state. Only SwitchState changes it.
                int enable = currentValue.Enable;
                currentValue.CopyFrom(subType);
                currentValue.Enable = enable;

                // The tracked entity is passed in, so relation changes use the stored id.
                SetSchedules(scheduleNames, dbContext, currentValue);
            }, true);

            return result;
        } //Edit

        public bool Delete(int id)
        {
            var result = DeleteItem(dbContext =>
            {
                var value = dbContext.SUBSTITUTION_TYPES.Find(id);
                if (value == null)
                    throw new KeyNotFoundException(string.Format(NOT_FOUND_MSG, id));

                dbContext.SUBSTITUTION_TYPES.Remove(value);

                // Relation rows for the type are removed in the same context, so no link to the
                // deleted type is left.
                var relations = dbContext.SUBSTITUTION_TO_SCHEDULES.Where(o => o.SubstTypeId == id);
                dbContext.SUBSTITUTION_TO_SCHEDULES.RemoveRange(relations);
            }, true);

            return result;
        } //Delete

        public bool SwitchState(int typeId, bool enable)
        {
            var result = SafeCallEF(dbContext =>
            {
                var value = dbContext.SUBSTITUTION_TYPES.Find(typeId);
                if (value == null)
                    throw new KeyNotFoundException(string.Format(NOT_FOUND_MSG, typeId));

                // The flag is stored as the integer 1 or 0.
                value.Enable = enable ? 1 : 0;
            }, 1, System.Linq.Expressions.ExpressionType.Equal, true, "SwitchState");

            return result;
        } //SwitchState

        /// <summary>
        /// Only sets a flag; the class holds no resource of its own to release.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
        } //Dispose
        #endregion Methods
    } //SubstitutionCRUD
} //namespace Substitution.Service
