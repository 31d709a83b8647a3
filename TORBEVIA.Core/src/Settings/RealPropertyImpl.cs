/*
 * Builds and edits a settings-editor tree of tabs, groups and property edits, and binds each
 * property edit to a property of a live object by reflection. PropertyLayoutImpl is the root:
 * JoinLayouts merges a second layout into it by UID, and SortLayout orders every level by the
 * Order value or by the given comparers. RealPropertyEdit reads its UID, name, editor id and flags
 * from a PropertyItemAttribute when one is present. Writes through RealProperty convert the
 * incoming value to the property's type: strings to TimeSpan, values to enums, and everything else
 * by invariant-culture conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using NetHelpers;

namespace Settings
{
    /// <summary>
    /// Root of the tree, holding the tabs; each tab holds groups and each group holds property
    /// edits.
    /// </summary>
    public class PropertyLayoutImpl : Contracts.Settings.IPropertyLayout
    {
        public System.Collections.Generic.ICollection<Contracts.Settings.IPropertyTab> Tabs { get; protected set; }

        public PropertyLayoutImpl()
        {
        }

        public PropertyLayoutImpl(System.Collections.Generic.ICollection<Contracts.Settings.IPropertyTab> tabs)
        {
            Tabs = tabs;
        }

        /// <summary>
        /// Ключ однозначно определяющий свойство
        /// </summary>
        public string UID { get; private set; }

        public string Name { get; set; }

        public Contracts.Settings.ITreeItem Parent { get; set; }

        /// <summary>
        /// Временное хранилище для любых данных, исопльзуется клиентом
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The `as` cast yields the tabs only when the collection object itself also implements
        /// ICollection&lt;ITreeItem&gt;; otherwise Children is null.
        /// </summary>
        public System.Collections.Generic.ICollection<Contracts.Settings.ITreeItem> Children
        {
            get { return Tabs as ICollection<Contracts.Settings.ITreeItem>; }
        }

        /// <summary>
        /// Ascending order by Order; if either side is null the pair counts as equal, so null items
        /// keep no defined position.
        /// </summary>
        private class OrderedComparer : Comparer<Contracts.Settings.IOrdered>
        {
            public override int Compare(Contracts.Settings.IOrdered x, Contracts.Settings.IOrdered y)
            {
                if (x == null || y == null)
                    return 0;
                return Comparer<int>.Default.Compare(x.Order, y.Order);
            }

            public static readonly IComparer<Contracts.Settings.IOrdered> Instance = new OrderedComparer();
        }

        /// <summary>
        /// Соединяет два layout в один
        /// </summary>
        public static void JoinLayouts(Contracts.Settings.IPropertyLayout layoutTo, Contracts.Settings.IPropertyLayout layoutFrom)
        {
            // Tabs and groups are matched by UID; tab or group objects that are not matched are
            // added by reference, so both layouts then share them.
            foreach (Contracts.Settings.IPropertyTab tabFrom in layoutFrom.Tabs)
            {
                Contracts.Settings.IPropertyTab tabTo = layoutTo.Tabs.FirstOrDefault(c => c.UID == tabFrom.UID);
                if (tabTo != null)
                {
                    foreach (Contracts.Settings.IPropertyGroup grFrom in tabFrom.Groups)
                    {
                        Contracts.Settings.IPropertyGroup gr = tabTo.Groups.FirstOrDefault(c => c.UID == grFrom.UID);
                        if (gr != null)
                        {
                            foreach (Contracts.Settings.IPropertyEdit prop in grFrom.Properties)
                            {
                                // Properties are appended with no UID check, so joining the same
                                // layout twice duplicates its properties inside matched groups.
                                gr.Properties.Add(prop);
                            }
                        }
                        else
                        {
                            tabTo.Groups.Add(grFrom);
                        }
                    }
                }
                else
                {
                    layoutTo.Tabs.Add(tabFrom);
                }
            }
        }

        /// <summary>
        /// Sorts tabs, then groups in each tab, then properties in each group, using
        /// OrderedComparer wherever no comparer is given.
        /// </summary>
        public static void SortLayout(Contracts.Settings.IPropertyLayout layout
            , IComparer<Contracts.Settings.IPropertyTab> compTabs = null
            , IComparer<Contracts.Settings.IPropertyGroup> compGroups = null
            , IComparer<Contracts.Settings.IPropertyEdit> compProps = null
            )
        {
            // OrderedComparer works on IOrdered, so it can stand in for each of these comparers
            // through interface contravariance.
            if (compTabs == null)
                compTabs = OrderedComparer.Instance;
            if (compGroups == null)
                compGroups = OrderedComparer.Instance;
            if (compProps == null)
                compProps = OrderedComparer.Instance;
            // Only List<T> collections are sorted in place; any other collection type is skipped
            // silently, along with everything below it.
            System.Collections.Generic.List<Contracts.Settings.IPropertyTab> l1 = layout.Tabs as List<Contracts.Settings.IPropertyTab>;
            if (l1 != null)
            {
                //Сортируем все вкладки
                l1.Sort(compTabs);
                //Внутри каждой вкладки сортируем группы
                foreach (Contracts.Settings.IPropertyTab t in l1)
                {
                    System.Collections.Generic.List<Contracts.Settings.IPropertyGroup> l2 = t.Groups as List<Contracts.Settings.IPropertyGroup>;
                    if (l2 != null)
                    {
                        l2.Sort(compGroups);
                        //Внутри каждой группы сортируем свойства
                        foreach (Contracts.Settings.IPropertyGroup g in l2)
                        {
                            System.Collections.Generic.List<Contracts.Settings.IPropertyEdit> l3 = g.Properties as List<Contracts.Settings.IPropertyEdit>;
                            if (l3 != null)
                            {
                                l3.Sort(compProps);
                            }
                        }
                    }

                }
            }
        }

    }

    public class PropertyTabImpl : Contracts.Settings.IPropertyTab
    {
        #region Properties

        public string UID { get; set; }
        public ICollection<Contracts.Settings.IPropertyGroup> Groups { get; private set; }
        public string Name { get; set; }
        public int Order { get; set; }

        #endregion

        #region Construction

        public PropertyTabImpl()
        {
        }

        public PropertyTabImpl(string uid, ICollection<Contracts.Settings.IPropertyGroup> groups, string name, int order = 0)
        {
            UID = uid;
            Groups = groups;
            Name = name;
            Order = order;
        }

        #endregion

        #region ITreeItem

        public Contracts.Settings.ITreeItem Parent { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// As with the layout, this is non-null only if the groups collection object also
        /// implements ICollection&lt;ITreeItem&gt;.
        /// </summary>
        public System.Collections.Generic.ICollection<Contracts.Settings.ITreeItem> Children
        {
            get { return Groups as System.Collections.Generic.ICollection<Contracts.Settings.ITreeItem>; }
        }

        #endregion

        #region ITabPanelMenuItem

        /// <summary>
        /// Name как Title
        /// </summary>
        public string Title
        {
            get { return Name; }
        }

        public bool ItemIsViewMode { get { return false; } }

        #endregion
    }

    /// <summary>
    /// Класс достовляющий связь между контрой над свойством и свойствами объекта
    /// </summary>
    public class RealPropertyEdit : Contracts.Settings.IPropertyEdit
    {

        #region public fields
        /// <summary>
        /// Shared by all instances, so attribute lookups made through it are shared across every
        /// property edit.
        /// </summary>
        private static readonly MetadataCache MetaCache = new MetadataCache();

        private object _srcObject;
        public object SrcObject
        {
            get { return _srcObject; }
        }

        #endregion

        public int Order { get; set; }

        public object FactoryParameter { get; private set; }

        private PropertyInfo propInfo;
        protected bool _isReadOnly;
        protected bool _isNullable;

        private List<IValidatableObject> _validationRules = new List<IValidatableObject>();

        public RealPropertyEdit()
        { }

        public RealPropertyEdit(object obj, PropertyInfo pi, string realPath = null)
        {
            Init(obj, pi);
        }

        public RealPropertyEdit(object obj, PropertyInfo pi, int order, object param)
        {
            Order = order;
            FactoryParameter = param;
            Init(obj, pi);
        }

        /// <summary>
        /// UID defaults to the property name and is replaced by the attribute's PropertyUID when a
        /// PropertyItemAttribute is found on the property or on an interface it implements.
        /// </summary>
        private void Init(object obj, PropertyInfo pi)
        {
            _srcObject = obj;
            propInfo = pi;
            //Set default
            UID = pi.Name;
            CommonAttributes.PropertyEditor.PropertyItemAttribute attr = MetaCache.GetAttributeIncludeInterfaces<CommonAttributes.PropertyEditor.PropertyItemAttribute>(pi);
            if (attr != null)
            {
                UID = attr.PropertyUID;
                Name = attr.DisplayName;
                EditorId = attr.EditorId;
                _isReadOnly = attr.IsReadOnly;
                _isNullable = attr.IsNullable;
            }
            //Attributes
            PropertyAttributes = pi.GetCustomAttributes(true).Cast<Attribute>();
            // Every attribute on the property that also implements IValidatableObject becomes a
            // validation rule.
            _validationRules.AddRange(PropertyAttributes.Where(c => c is IValidatableObject).Cast<IValidatableObject>()
                );
        }

        /// <summary>
        /// Builds an edit from a lambda such as x =&gt; x.Title. A value-type property such as x
        /// =&gt; x.Count is wrapped in a Convert node because of boxing to object, so its member is
        /// taken from the operand.
        /// </summary>
        public static RealPropertyEdit Create<T>(T obj, System.Linq.Expressions.Expression<Func<T, object>> outExpr)
        {
            PropertyInfo pi = null;
            if(outExpr.Body is System.Linq.Expressions.MemberExpression)
            {
                System.Linq.Expressions.MemberExpression ME = (System.Linq.Expressions.MemberExpression)outExpr.Body;
                pi = (PropertyInfo)ME.Member;
            }
            else
                if (outExpr.Body is System.Linq.Expressions.UnaryExpression)
                {
                    System.Linq.Expressions.UnaryExpression ue = (System.Linq.Expressions.UnaryExpression)outExpr.Body;
                    System.Linq.Expressions.MemberExpression me = (System.Linq.Expressions.MemberExpression)ue.Operand;
                    pi = (PropertyInfo)me.Member;
                }
            // Init may have taken UID and Name from a PropertyItemAttribute, but they are replaced
            // here by the property name and display name; EditorId and the flags keep their
            // attribute values.
            RealPropertyEdit rp = new RealPropertyEdit(obj, pi, "");
            rp.UID = pi.Name;
            rp.Name = pi.GetPropertyDisplayName();
            if (string.IsNullOrEmpty(rp.Name))
                rp.Name = pi.Name;
            return rp;
        }

        public object RealProperty
        {
            get { return propInfo.GetValue(_srcObject); }
            set { SetRealProperty(value); }
        }

        /// <summary>
        /// The write is skipped with no error when there is no public setter or the edit is
        /// read-only.
        /// </summary>
        protected virtual void SetRealProperty(object val)
        {
            if (propInfo.SetMethod != null && propInfo.SetMethod.IsPublic && !IsReadOnly)
            {

                // For a nullable target the underlying type is used. For example, "5" to int?
                // converts to int 5, which SetValue then stores in the nullable property; null is
                // passed through unconverted.
                Type to_type = Nullable.GetUnderlyingType(propInfo.PropertyType) ?? propInfo.PropertyType;
                var convV = val == null ? null : Converter(val, to_type);
                propInfo.SetValue(_srcObject, convV, null);
            }
        }

        /// <summary>
        /// Accepts [[h:]m:]s[.f], with each of h, m and s having one or two digits, surrounded by
        /// optional whitespace. For example, "5:07" is 5 minutes 7 seconds, and "1:02:03.5" is 1
        /// hour 2 minutes 3.5 seconds.
        /// </summary>
        public static bool TryGetTimeSpanFromStr(string str, ref TimeSpan span)
        {
            var matche = regHMSM.Match(str);
            if (!matche.Success)
                return false;
            var gH = matche.Groups["hours"];
            var gMin = matche.Groups["minutes"];
            var gSec = matche.Groups["seconds"];
            var gMilli = matche.Groups["milli"];
            TimeSpan ts = TimeSpan.Zero;
            if (gH.Success) ts += TimeSpan.FromHours(int.Parse(gH.Value));
            if (gMin.Success) ts += TimeSpan.FromMinutes(int.Parse(gMin.Value));
            if (gSec.Success) ts += TimeSpan.FromSeconds(int.Parse(gSec.Value));
            if (gMilli.Success)
            {
                var len = gMilli.Value.Length;
                // The fraction is scaled to ticks: 7 digits are taken as ticks, so "5" (length 1)
                // gives 5 * pow10Arr[6] = 5,000,000 ticks = 0.5 s, and "25" gives 25 * 100000 =
                // 0.25 s.
                var ms = long.Parse(gMilli.Value) * pow10Arr[pow10Arr.Length - len];
                ts += new TimeSpan(ms);//каждый тикам равен 100 наносекундам
            }
            span = ts;
            return true;
        }
        private static Regex regHMSM = new Regex(@"^\s*(((?<hours>\d{1,2})\:)?((?<minutes>\d{1,2})\:))?(?<seconds>\d{1,2})(\.(?<milli>\d{1,7})?)?\s*$", RegexOptions.Compiled | RegexOptions.Singleline);
        private static int[] pow10Arr = new[] { 1, 10, 100, 1000, 10000, 100000, 1000000 };
        /// <summary>
        /// When a string fails to parse as a TimeSpan, it falls through to Convert.ChangeType
        /// rather than returning.
        /// </summary>
        protected virtual object Converter(object val, Type to_type)
        {
            var val_type = val.GetType();
            if (val_type == typeof(string) && to_type == typeof(TimeSpan))
            {
                TimeSpan span = TimeSpan.Zero;
                if (TryGetTimeSpanFromStr(val.ToString(), ref span))
                    return span;
            }
            else if (to_type.IsEnum)
            {
                // Parses the value's text as the enum name or number; Enum.Parse with this
                // overload is case-sensitive.
                return Enum.Parse(to_type, val.ToString());
            }
            // Uses the invariant culture, so for example "1.5" becomes 1.5 for a double whatever
            // the current locale is.
            return System.Convert.ChangeType(val, to_type, System.Globalization.CultureInfo.InvariantCulture);
        }

        public PropertyInfo PropInfo
        {
            get { return propInfo; }
        }

        public Type PropertyType
        {
            get { return propInfo.PropertyType; }
        }

        public object EditorData { get; private set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string EditorId { get; set; }

        /// <summary>
        /// Setting false clears only the flag; a property with no setter still reports read-only.
        /// </summary>
        public virtual bool IsReadOnly { 
            get { return _isReadOnly || !propInfo.CanWrite; }
            set { _isReadOnly = value; }
        }

        public System.Collections.Generic.ICollection<IValidatableObject> ValidationRules { get { return _validationRules; } }

        public IEnumerable<Attribute> PropertyAttributes { get; private set; }

        public bool IsNullable
        {
            get { return _isNullable; }
        }

        #region ITreeItem

        public string UID { get; set; }

        public Contracts.Settings.ITreeItem Parent { get; set; }
        public object Tag { get; set; }

        #endregion

        public override string ToString()
        {
            // Reads the live property value through reflection on every call.
            return string.Format("[{0}] : [{1}] : [{2}]", UID, Name, RealProperty);
        }

        public Func<object> PropertyFactory
        {
            get { return _PropertyFactory; }
            set { _PropertyFactory = value; }
        }
        private Func<object> _PropertyFactory;

    }
}
