using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Solrovan;
using D3API.Common;
using Solrovan.Practices.Prism.Extender.View;
using NetHelpers.Localized;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.View;
using ValueRemoteSource.Client.Properties;

namespace ValueRemoteSource.Client.ViewModel
{
    /// <summary>
    /// Класс, необходимый для обработки событий диалогового окна для создания или 
    /// редактирования свойств объекта 
    /// </summary>
    public class VariablePropertyDialog : DialogPropertyTreeNode<VariablePropertyTreeNode>,
        IVariablePropertyTreeNode
    {
        /// <summary>
        /// Список имен
        /// </summary>
        private string[] _registeredName;
        
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="view">окно диалога</param>
        /// <param name="treeNode">объект, данные которого необходимо сохранить в диалоге</param>
        /// <param name="registeredName">список уже зарегистрированных имен</param>
        /// <param name="rootConfigurationNode">узел верхнего уровня</param>
        public VariablePropertyDialog(IDialogWindow view, VariablePropertyTreeNode treeNode,
            string[] registeredName, IValueContainer rootConfigurationNode)
            : base(view, treeNode, rootConfigurationNode)
        {
            // CheckNameByUnique calls Any on this array, so a null list makes validation of Name
            // throw.
            _registeredName = registeredName;
            if (registeredName == null)
            {
                FentetorException.AssertAndLog("List of registered name can not be a null");
            }
        }

        /// <summary>
        /// This override only attaches the uniqueness check to Name; reads and writes go straight
        /// to the base.
        /// </summary>
        [CustomValidation(typeof (VariablePropertyDialog), "CheckNameByUnique")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Reads and writes the wrapped node directly, so edits reach it before the dialog is
        /// confirmed.
        /// </summary>
        public string PreviousValue
        {
            get { return TypedTreeNode.PreviousValue; }
            set { TypedTreeNode.PreviousValue = value; }
        }

        
        /// <summary>
        /// Функция проверки поля Name по свойству Unique.
        /// </summary>
        /// <param name="value">Новое значение проверяемого поля.</param>
        /// <param name="context">Контекст сервиса проверки. </param>
        /// <returns>Результат проверки.</returns>
        public static ValidationResult CheckNameByUnique(string value, ValidationContext context)
        {
            var buf = (VariablePropertyDialog)context.ObjectInstance;

            // Names match ignoring case in the current culture, so "Temp" clashes with "temp". An
            // empty list accepts any name, and every entry must be non-null.
            if (buf._registeredName.Any(o => o.Equals(value,StringComparison.CurrentCultureIgnoreCase)))
            {
                return new ValidationResult("Variable with current name is allready register");
            }

            return ValidationResult.Success;
        }
    }
}
