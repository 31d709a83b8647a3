using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace MdbHistoryBrowser.ViewModels.Filters
{
    /// <summary>
    /// Базоый абстрактный класс фильтра (детализации) 
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru", Name = "FilterBaseOf{0}")]
    public abstract class FilterBase<T> : Solrovan.Practices.Prism.Extender.ObservableObject
    {
        #region Fields

        /// <summary>
        /// Changes to Not are reported under this name, so the shown condition text refreshes when
        /// negation flips.
        /// </summary>
        protected const string _viewConditionProperty = "ViewCondition";

        //Имя свойства, по которому будет проводиться фильтрация
        [DataMember]
        public readonly string PropertyName;

        /// <summary>
        /// Выделенный элемент в соответствии свойства PropertyName,
        /// если PropertyName это HostName и User_Name, то это будет правильный
        /// FilteredProperties, если PropertyName это атрибут или свойство OP_Code,
        /// то это будет FilteredAttributes
        /// </summary>
        [DataMember]
        public readonly Enum Mark;

        //Отрицание (anti condition)
        private bool _not;

        //параметр "о" (выражение: (o => o.property == val)
        private ParameterExpression _parameterExp;

        //Выражение по типу -  o.TitleName
        private MemberExpression _memberExp;

        #endregion

        #region Constructors

        /// <summary>
        /// The property name must be a public property of T, since the member expression is built
        /// from it by name.
        /// </summary>
        protected FilterBase(string propName, bool canDelete, Enum mark = null)
        {
            PropertyName = propName;
            CanDelete = canDelete;
            Mark = mark;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Признак, что данный фильтр можно удалить
        /// </summary>
        [DataMember]
        public bool CanDelete { get; private set; }

        /// <summary>
        /// Отрицание (anti condition)
        /// </summary>
        [DataMember]
        public bool Not
        {
            get { return _not; }
            set { SetProperty(ref _not, value, _viewConditionProperty); }
        }

        //Свойство "о" (выражение: (o => o.property == val)
        protected ParameterExpression ParameterExp
        {
            get
            {
                // One parameter is created and reused, so every part of a filter's expression
                // refers to the same "o".
                if (_parameterExp == null)
                    _parameterExp = Expression.Parameter(typeof(T), "o");
                return _parameterExp;
            }
        }

        //Выражение по типу -  o.TitleName
        protected MemberExpression MemberExp 
        {
            get
            {
                // Built on first use; an unknown property name throws here, not in the
                // constructor.
                if (_memberExp == null)
                    _memberExp = Expression.Property(ParameterExp, PropertyName);
                return _memberExp;
            }
        }

        #endregion

        #region Public interfaces
        /// <summary>
        /// Свойство выражения
        /// </summary>
        public abstract Expression<Func<T, bool>> QueryExpression { get; }

        /// <summary>
        /// Выражение фильтра (scan condition)
        /// </summary>
        public abstract string ViewCondition { get; }
        #endregion
    }
}
