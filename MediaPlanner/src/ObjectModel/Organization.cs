using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Client of a plan; the parameterless constructor leaves the base id at its default.
    /// </summary>
    public class Organization : BusinessEntity
    {
        public Organization() { }
        public Organization(int id) : base(id) { }
        /// <summary>Наименование организации (клиента)</summary>
        public String Name { get; set; }
        /// <summary>Исполнитель, с которым работает наша компания в отношении этого клиента</summary>
        public Covenantee Covenantee { get; set; }
        /// <summary>Дата последней синхронизации логотипа с DDB</summary>
        public DateTime? LastSync { get; set; }
    }
}
