using Solrovan;
using Solrovan.Events;
using Solrovan.Helpers;
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using ValueRemoteSource.Client.Model;


namespace ValueRemoteSource.Client.ViewModel
{
    /// <summary>
    /// Источники данных - файлы либо интернет запросы в XML формате.  
    /// </summary>
    [DataContract(Namespace = "vendor.example/valueremotesource")]
    public class DataSourcePropertyTreeNode : PropertyTreeNode, IDataSourcePropertyTreeNode
    {
        #region ctor
        /// <summary>
        /// Defaults to an unnamed XML source.
        /// </summary>
        public DataSourcePropertyTreeNode(RootTreeNode parent)
            : this(String.Empty, DocumentTypeEnum.XML, parent)
        {
        }

        /// <summary>
        /// Polling defaults to 30 when nothing is set.
        /// </summary>
        [DataMember]
        private int _frequencyRequest = 30;
        public DataSourcePropertyTreeNode(string name, DocumentTypeEnum docType, RootTreeNode parent, string path = null)
            : base(name, NodeTypeEnum.DataSource, docType.GetDescription(), path, parent)
        {
            // Option holds the type description and is updated together with the document type.
            _selectedDocumentType = docType;

            // Сразу назначаем событие, без процедуры инициализации - данные адреса могут изменяться.
            EventAddress = new EvtAddress(null, null);
        }
        #endregion

        #region Public properties                
        [DataMember]
        private DocumentTypeEnum _selectedDocumentType;
        public DocumentTypeEnum SelectedDocumentType
        {
            get
            {
                return _selectedDocumentType;
            }
            set
            {
                // Set and update base option
                if (_selectedDocumentType != value)
                {
                    // Option tracks the document type description, so the Value column follows any
                    // type change.
                    Option = (_selectedDocumentType = value).GetDescription();
                }
            }
        }

        [DataMember]
        public DocumentSourceEnum SelectedDocumentSource
        {
            get;
            set;
        }

        [DataMember]
        private EncodingEnum _selectedEncoding;
        /// <summary>
        /// Выбранная кодировка.
        /// </summary>
        public EncodingEnum SelectedEncoding
        {
            get
            {
                return _selectedEncoding;
            }
            set
            {
                SetProperty(ref _selectedEncoding, value, () => SelectedEncoding);
            }
        }

        private EvtAddress _eventAddress;
        /// <summary>
        /// Адрес события.
        /// </summary>
        [DataMember]
        public EvtAddress EventAddress
        {
            get
            {
                return _eventAddress;
            }
            set
            {
                // Replacing the address resyncs Host and Module without notification. The fields
                // are set directly, so the tree is not marked as changed.
                if (!ReferenceEquals(_eventAddress, value))
                {
                    _eventAddress = value;
                    if (_eventAddress != null)
                    {
                        // Init address public properties holders for notification before setted address
                        _host = _eventAddress.Host;
                        _module = _eventAddress.Module;
                    }
                }
            }
        }

        private string _module;
        /// <summary>
        /// Модуль, сделавший запрос, должен составить в конфиге path к режиму.
        /// </summary>
        public string Module
        {
            get
            {
                return _module;
            }
            set
            {
                // Kept in sync with EventAddress. When EventAddress has been set to null, changing
                // Module throws.
                if (SetProperty(ref _module, value, () => Module))
                {
                    EventAddress.Module = _module;
                }
            }
        }

        private string _host;
        /// <summary>
        /// Источник данных, куда производится сдвиг = удаленная машина.
        /// </summary>
        public string Host
        {
            get
            {
                return _host;
            }
            set
            {
                if (SetProperty(ref _host, value, () => Host))
                {
                    EventAddress.Host = _host;
                }
            }
        }

        /// <summary>
        /// Частота проверки расчета актуального значения. Считается в Ms.
        /// </summary>
        public int FrequencyRequest
        {
            get
            {
                return _frequencyRequest;
            }
            set
            {
                SetProperty(ref _frequencyRequest, value, () => FrequencyRequest);
            }
        }
        #endregion

        /// <summary>
        /// Extends the base copy with the data source fields when the source node is of the same
        /// type. Each assignment goes through its setter so that bindings and change state react.
        /// </summary>
        public override void SetValue(PropertyTreeNode settedObj)
        {
            // Check self-setting
            if (Object.ReferenceEquals(this, settedObj))
            {
                return;
            }

            // Set base properties
            base.SetValue(settedObj);

            // Cast to typed obj
            var typedSetttedObj = settedObj as DataSourcePropertyTreeNode;
            if (typedSetttedObj != null)
            {
                // Просто переназначаем свойства - для работы механизма фильтрации (уведомление о проперти). 
                // Напрямую назначать ссылку нельзя, так как нужна реакция UI.
                
                // Set typed properties
                SelectedDocumentType = typedSetttedObj.SelectedDocumentType;

                // Set typed options properties
                SelectedDocumentSource = typedSetttedObj.SelectedDocumentSource;
                SelectedEncoding = typedSetttedObj.SelectedEncoding;
                FrequencyRequest = typedSetttedObj.FrequencyRequest;
                Host = typedSetttedObj.Host;
                Module = typedSetttedObj.Module;
            }
        }
    }
}
