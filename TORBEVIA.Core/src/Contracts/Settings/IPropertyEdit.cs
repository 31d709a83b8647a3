using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using TORBEVIA.Core;

namespace Contracts.Settings
{
	/// <summary>
	/// Определяет интерфейс, представляющий собой создаваемый пользователем элемент которого
	/// вы можете связать с Property объектом
	/// </summary>
	public interface IPropertyEdit : IUnique, ITreeItem, IOrdered
    {
		/// <summary>
		/// Свойство, которое хранит ссылку на <see cref="System.Reflection.PropertyInfo"/> и его значение
		/// </summary>
		object RealProperty
		{
			// Holds both the reflected property and its value, so implementations decide how the
			// two are paired.
			get;
			set;
		}

		/// <summary>
		/// Свойство, которое хранит тип <see cref="System.Reflection.PropertyInfo"/>
		/// </summary>
		Type PropertyType
		{
			get;
		}

		/// <summary>
		/// Свойство, которое позволяет передать алгоритму, отвечающему за отображение Property данные для выбора,
		/// например, в случае необходимости отображения выпадающего списка.
		/// </summary>
		object EditorData
		{
			// Extra data for the editor, for example the choices of a drop-down list; may be
			// unused by simple editors.
			get;
		}

		/// <summary>
		/// Свойство, которое хранит имя, которое будет отображаться пользователю
		/// </summary>
		string Name
		{
			// Hides ITreeItem.Name; both are read-only, so implementations usually return the same
			// text.
			get;
		}

		/// <summary>
		/// Свойство, которое хранит описание резервируемого ресурса
		/// </summary>
		string Description
		{
			get;
		}

        /// <summary>
        /// Карта типа редактирования с идентификатором
        /// </summary>
		string EditorId
		{
			// Chooses which editor displays this property.
			get;
			set;
		}

		/// <summary>
		/// Свойство, которое позволяет задать Property как поле для чтения
		/// </summary>
		/// <see cref="IPropertyEdit.IsReadOnly"/>
        bool IsReadOnly
		{
			get;
			set;
		}

        /// <summary>
        /// Позволяет установить, нужно ли оставлять свойство равнмы null
        /// </summary>
        /// <remarks><example>Внутренние обработчики могут при необходимости проставлять свойство в null.
        /// 						 Данная опция отменяет это</example></remarks>
        bool IsNullable { get; }

        /// <summary>
        ///Объекты правил, по которым пользовательское Property будет проверяться перед заданием
        /// </summary>
        ICollection<IValidatableObject> ValidationRules
        {
            // Checked before a new value is assigned.
            get;
        }

        /// <summary>
        /// Свойство, которое хранит атрибуты, которыми обладает Property
        /// </summary>
        IEnumerable<Attribute> PropertyAttributes
        {
            get;
        }

        /// <summary>
        /// Метод-фабрика для создания значения свойства. Доступен другим методам и компонентам
        /// </summary>
        Func<object> PropertyFactory
        {
            // Creates a new value for the property when one is needed, for instance instead of
            // null.
            get;
        }
	}
}
