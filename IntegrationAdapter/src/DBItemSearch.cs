/*
 * Describes a database item lookup key: an id number with an optional partition, plus fields for a
 * runtime and a schedule item. Instances come from the two factory methods. Two keys are equal
 * when their partitions match and their ids match ignoring case.
 */
using System;

using TORBEVIA.Schedule.Types;

namespace IntegrationAdapter
{
    // Структура для описания данных поиска элемента в базе данных
    internal class DbItemSearch : IEquatable<DbItemSearch>
    {
        public PartitionEnum Part;
        public string IdNumber;
        public TimeSpan Runtime;
        public IScheduleItem SchItem;

        // Конструктор для случая, когда часть канала неизвестна, и ее нужно вычислить
        private DbItemSearch(string id_number)
        {
            // Zero is the value ToString reads as no partition given, and Equals matches it only
            // with other zero-partition keys.
            Part = 0;
            IdNumber = id_number;
        }

        // Конструктор с указанием части
        private DbItemSearch(PartitionEnum part, string id_number)
        {
            Part = part;
            IdNumber = id_number;
        }

        internal static DbItemSearch CreateWithoutPart(string id_number)
        {
            return new DbItemSearch(id_number);
        }
        internal static DbItemSearch CreateWithPart(PartitionEnum part, string id_number)
        {
            return new DbItemSearch(part, id_number);
        }

        public override string ToString()
        {
            // A null or empty id gives an empty string whatever the partition is.
            if (string.IsNullOrEmpty(IdNumber))
            {
                return "";
            }
            if (Part == 0)
            {
                // Если часть не указана, то записываем только Id_Number
                return string.Format("Id Number: {0} ", IdNumber);
            }
            return string.Format("Id Number: {0}, Part: {1} ", IdNumber, Part.ToString());
        }

        public override bool Equals(object other)
        {
            return other is DbItemSearch && Equals((DbItemSearch)other);
        }

        public bool Equals(DbItemSearch other)
        {
            // Runtime and SchItem are not compared, so "ab12" and "AB12" with the same partition
            // are equal.
            return Part == other.Part && string.Compare(IdNumber, other.IdNumber, true) == 0;
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with the case-insensitive id match, but every
            // instance lands in the same hash bucket.
            return 0;
        }
    }
}
