/*
 * Holds an incoming covenantee with its responsible manager id and legal persons, each with a name
 * and last sync time.
 */
using System;
using System.Collections.Generic;

namespace BPMIntegrationPlugin.Models
{
    class ImportCovenantee
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int ResponsibleManagerId { get; set; }

        public List<LegalPerson> LegalPersons { get; set; }
    }

    class LegalPerson
    {
        public string Name { get; set; }

        public DateTime LastSync { get; set; }
    }
}
