/*
 * Describes a kind of spot placement: codes 0, 1 and 2 map to the fixed show, sponsoring and
 * direct-inclusion kinds, and any other code is a custom kind whose behaviour comes from a chosen
 * template. Instances compare and equal each other by Id alone.
 */
using System.ComponentModel;

namespace MediaPlanner.ObjectModel
{
    public class SpotShowType : BusinessEntity,System.IComparable<SpotShowType>,System.IComparable,System.ICloneable
    {
        public SpotShowType(int id, int type, string name, bool system = true, SpotType template = SpotType.ShowSpot)
        {
            Id = id;
            ShowType = type;
            Name = name;
            SystemType = system;
            ChangeTemplate(template);
        }

        public void ChangeTemplate(SpotType spot_type)
        {
            // A template is only honoured for custom codes; for codes 0 to 2 it is ignored and
            // Template follows the code, e.g. code 1 with template ShowSpot still gives
            // SponsoringSpot.
            this.Template = SpotType == SpotType.CustomSpot ? spot_type : SpotType;
        }

        #region Properties

        public string Name { get; set; }
        [Browsable(false)]
        public SpotType Template { get; private set; }
        [Browsable(false)]
        public int ShowType { get; private set; }
        [Browsable(false)]
        public bool SystemType { get; private set; }

        #endregion
        public bool IsShowSpot() 
        {
            // True for code 0, or a custom code above 2 whose template is ShowSpot; a negative
            // code maps to CustomSpot but still returns false here.
            if (ShowType == 0)
                return true;
            else
                if (ShowType > 2 && Template == SpotType.ShowSpot)
                    return true;
            return false;
        }
        public string TemplateName
        {
            get
            {
                switch (Template)
                {
                    case SpotType.ShowSpot:
                        return Properties.Resources.Str_PhonogramType_BlockShow;
                    case SpotType.SponsoringSpot:
                        return Properties.Resources.Str_PhonogramType_Sponsoring;
                    case SpotType.DirectInclusionSpot:
                        return Properties.Resources.Str_PhonogramType_DirectInclusion;
                }
                // Reached when Template is CustomSpot or any other kind not listed above.
                return System.String.Empty;
            }
        }

        [Browsable(false)]
        public SpotType SpotType
        {
            get
            {
                switch (ShowType)
                {
                    case 0:
                        {
                            return SpotType.ShowSpot;
                        }
                    case 1:
                        {
                            return SpotType.SponsoringSpot;
                        }
                    case 2:
                        {
                            return SpotType.DirectInclusionSpot;
                        }
                }
                // Every code outside 0 to 2, negative ones included, is a custom kind.
                return SpotType.CustomSpot;
            }
        }

        public override string ToString()
        {
            return Name;

        }

        public object Clone()
        {
            // Passing Template back through the constructor keeps a custom type's template; for
            // built-in codes it is recomputed to the same value.
            return new SpotShowType(Id, ShowType, Name, SystemType, Template);
        }

        public static bool operator == (SpotShowType type1, SpotShowType type2)
        {
            if (ReferenceEquals(type1, type2))
                return true;
            // Two nulls were caught above, so one null side gives false; static object.Equals does
            // its own reference null check and does not call this operator.
            if (Equals(type1, null) || Equals(type2, null))
                return false;

            return type1.Id == type2.Id;
        }

        public static bool operator != (SpotShowType type1, SpotShowType type2)
        {
            return !(type1 == type2);
        }

        public override bool Equals(object obj)
        {
            return (obj is SpotShowType) && this == (SpotShowType)obj;
        }

        public override int GetHashCode()
        {
            // A constant hash always agrees with Id-based equality, whatever the Id.
            return 0;
        }

        #region Implementation of IComparable<in SpotShowType>

        int System.IComparable<SpotShowType>.CompareTo(SpotShowType other)
        {
            return this.Id.CompareTo(other.Id);
        }

        int System.IComparable.CompareTo(object obj)
        {
            // Casts without a check, so an object of another type throws InvalidCastException.
            return this.Id.CompareTo(((SpotShowType)obj).Id);
        }

        #endregion
    }
}
