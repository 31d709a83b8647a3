/*
 * Dialog view model for a data source node, covering the source kind, document type, encoding,
 * module, host and request frequency. Module, FrequencyRequest and the selected source are copied
 * from the node at construction and written back through their setters. Document type, encoding
 * and host read and write the node directly. Value is required and checked by CheckPath against
 * the selected source, so changing the source revalidates Value and refreshes both commands. The
 * file command opens a WinForms file picker owned by the WPF dialog window and is enabled only for
 * the file system source.
 */
using Solrovan;
using Solrovan.Events;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Helpers;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.Properties;
using ValueRemoteSource.Client.Helpers;

namespace ValueRemoteSource.Client.ViewModel
{
    /// <summary>
    /// Настройки источника данных. Типы: XML, TXT, Сервера ValueRemoteSource.
    /// </summary>
    public class DataSourcePropertyDialog : DialogPropertyTreeNode<DataSourcePropertyTreeNode>, IDataSourcePropertyTreeNode
    {
        #region Constants
        /// <summary>
        /// Resource key of the shared required-field message used by the Required attributes below.
        /// </summary>
        private const string _requiredField = "RequiredField";
        #endregion

        #region Fields
        /// <summary>
        /// The option lists are static and built lazily on first access, so all dialog instances
        /// share one copy built from the enum values.
        /// </summary>
        private static Dictionary<DocumentSourceEnum, string> _documentSources;
        private DocumentSourceEnum _selectedDocumentSource;
        private static Dictionary<DocumentTypeEnum, string> _documentTypes;
        /// <summary>
        /// Kept as a deferred Cast over the enum values, so each enumeration casts the values
        /// again.
        /// </summary>
        private static IEnumerable<EncodingEnum> _encodingSources;
        private string _module;
        #endregion

        #region ctor
        /// <summary>
        /// Copies the node's module, frequency and source into local fields that back validated
        /// properties; the base constructor copies name and value the same way.
        /// </summary>
        public DataSourcePropertyDialog(IDialogWindow view, DataSourcePropertyTreeNode treeNode, IValueContainer rootConfigurationNode)
            : base(view, treeNode, rootConfigurationNode)
        {
            _module = treeNode.Module;
            _frequencyRequest = treeNode.FrequencyRequest;
            _selectedDocumentSource = treeNode.SelectedDocumentSource;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Путь к файлу или сетевая config'а источника данных.
        /// </summary>
        [CustomValidation(typeof(DataSourcePropertyDialog), "CheckPath")]
        [Required(
            ErrorMessageResourceType = typeof(Resources),
            ErrorMessageResourceName = _requiredField)]
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        /// <summary>
        /// Доступные источники данных.
        /// </summary>
        public Dictionary<DocumentSourceEnum, string> DocumentSources
        {
            get
            {
                if (_documentSources == null)
                {
                    // Each enum value maps to its GetDescription text, which is shown as the
                    // display label.
                    _documentSources = Enum.GetValues(typeof(DocumentSourceEnum)).Cast<DocumentSourceEnum>().ToDictionary(o => o, o => o.GetDescription());
                }

                return _documentSources;
            }
        }
        /// <summary>
        /// Выбранный источник.
        /// </summary>
        public DocumentSourceEnum SelectedDocumentSource
        {
            get
            {
                return _selectedDocumentSource;
            }
            set
            {
                // Order matters: the node takes the new source first, then the file command is
                // re-queried. Value is revalidated because CheckPath depends on the source; for
                // example, switching to Web makes an existing file path such as C:\data.xml
                // invalid.
                if (SetProperty(ref _selectedDocumentSource, value, () => SelectedDocumentSource))
                {
                    TypedTreeNode.SelectedDocumentSource = _selectedDocumentSource;
                    OpenDialogCommand.RaiseCanExecuteChanged();
                    ValidateProperty(Value, () => Value);
                    RaisePropertyChanged(() => Value);
                    // Refreshed last, so the OK state sees the validation errors just produced.
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Доступные типы документов.
        /// </summary>
        public Dictionary<DocumentTypeEnum, string> DocumentTypes
        {
            get
            {
                if (_documentTypes == null)
                {
                    _documentTypes = Enum.GetValues(typeof(DocumentTypeEnum)).Cast<DocumentTypeEnum>().ToDictionary(o => o, o => o.GetDescription());
                }
                return _documentTypes;
            }
        }

        /// <summary>
        /// Выбранный тип документа.
        /// </summary>
        public DocumentTypeEnum SelectedDocumentType
        {
            get
            {
                return TypedTreeNode.SelectedDocumentType;
            }
            set
            {
                // Only a real change reaches the node, and then the encoding's enabled state is
                // re-announced, since it depends on the type.
                if (TypedTreeNode.SelectedDocumentType != value)
                {
                    TypedTreeNode.SelectedDocumentType = value;
                    RaisePropertyChanged(() => SelectedEncodingIsEnabled);
                }
            }
        }

        /// <summary>
        /// Доступные кодировки документов.
        /// </summary>
        public IEnumerable<EncodingEnum> EncodingSources
        {
            get
            {
                if (_encodingSources == null)
                {
                    _encodingSources = Enum.GetValues(typeof(EncodingEnum)).Cast<EncodingEnum>();
                }

                return _encodingSources;
            }
        }

        /// <summary>
        /// Выбранная кодировка.
        /// </summary>
        public EncodingEnum SelectedEncoding
        {
            get
            {
                return TypedTreeNode.SelectedEncoding;
            }
            // Stored on the node only; this dialog raises no notification of its own.
            set
            {
                TypedTreeNode.SelectedEncoding = value;
            }
        }

        /// <summary>
        /// Выбранная кодировка доступна для редакитрования?
        /// </summary>
        public bool SelectedEncodingIsEnabled
        {
            get
            {
                // Encoding is editable only for plain text documents; XML leaves it disabled.
                return TypedTreeNode.SelectedDocumentType == DocumentTypeEnum.PlainText;
            }
        }

        /// <summary>
        /// Модуль, сделавший запрос, должен составить в конфиге path к режиму. и к режиму - localhost.
        /// </summary>
        [Required(
            ErrorMessageResourceType = typeof(Resources),
            ErrorMessageResourceName = _requiredField)]
        public string Module
        {
            get
            {
                return _module;
            }
            set
            {
                // The node is updated only when the setter reports a change. OK is re-queried
                // either way, so an unchanged edit still refreshes the button state.
                if (SetPropertyAndValidate(ref _module, value, () => Module))
                {                    
                    TypedTreeNode.Module = _module;
                }

                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Источник данных, куда производится сдвиг = удаленная машина.
        /// </summary>
        public string Host
        {
            get
            {
                return TypedTreeNode.Host;
            }
            set
            {
                // Host is written straight to the node, without validation.
                TypedTreeNode.Host = value;
            }
        }

        private int _frequencyRequest;
        /// <summary>
        /// Частота проверки расчета актуального значения. Считается в Ms.
        /// </summary>
        [Required(
            ErrorMessageResourceType = typeof(Resources),
            ErrorMessageResourceName = _requiredField)]        
        public int FrequencyRequest
        {
            get
            {
                return _frequencyRequest;
            }
            set
            {
                // Same pattern as Module: the node gets the value only on a reported change, and
                // OK is re-queried afterwards.
                if (SetPropertyAndValidate(ref _frequencyRequest, value, () => FrequencyRequest))
                {                    
                    TypedTreeNode.FrequencyRequest = _frequencyRequest;
                }

                OkCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Commands
        private DelegateCommand _openDialogCommand;

        /// <summary>
        /// Команда для выбора источника данных из файловой системы.
        /// </summary>
        public DelegateCommand OpenDialogCommand
        {
            get
            {
                if (_openDialogCommand == null)
                {
                    _openDialogCommand = new DelegateCommand(
                        () =>
                        {
                            // The picker is disposed after each use.
                            using (var openFileDialog = new OpenFileDialog())
                            {
                                // Other document types get no filter, so the picker shows all
                                // files.
                                switch(SelectedDocumentType)
                                {
                                    // Выбираем файловый тип
                                    case DocumentTypeEnum.XML:
                                        openFileDialog.Filter = "XML файл (*.xml)|*.xml";
                                        break;
                                    case DocumentTypeEnum.PlainText:
                                        openFileDialog.Filter = "Текстовый файл (*.txt)|*.txt";
                                        break;
                                }

                                // The cast requires View to be a WPF Window; its handle makes the
                                // picker modal to that window.
                                IWin32Window parentWindow = new Wpf32Window((System.Windows.Window)View);
                                if (openFileDialog.ShowDialog(parentWindow) == DialogResult.OK)
                                {
                                    Value = openFileDialog.FileName;
                                    // Raised again after the assignment; the picked path has
                                    // already gone through Value's validation in the setter.
                                    RaisePropertyChanged(() => Value);
                                }
                            }
                        },
                        () =>
                        {
                            // Можно открыть диалог
                            return SelectedDocumentSource == DocumentSourceEnum.FileSystem;
                        });
                }
                return _openDialogCommand;
            }
        }
        #endregion

        #region Validate

        /// <summary>
        /// Только для выбранного источника 
        /// </summary>
        public static ValidationResult CheckPath(string value, ValidationContext context)
        {
            // Assumes the validated object is this dialog; the cast throws for any other type.
            var validateModel = (DataSourcePropertyDialog)context.ObjectInstance;
            if((validateModel.SelectedDocumentSource == DocumentSourceEnum.Web) && !value.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
            {
                return new ValidationResult("Path must be containt protocol: http", new[] { context.MemberName });
            }

            return ValidationResult.Success;
        }
        #endregion
    }
}
