/*
 * Tree node for a variable under a data source, serialized as a data contract together with its
 * previous value. Setting PreviousValue also rewrites the node's displayed value as a one-line
 * summary. SetValue runs the base copy first, then takes the previous value from another variable
 * node through the same property.
 */
using System;
using System.Runtime.Serialization;
using Solrovan;
using D3API.Common;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.Properties;

namespace ValueRemoteSource.Client.ViewModel
{
    /// <summary>
    /// Класс, содержащий параметры свойств объекта Variable
    /// </summary>
    [DataContract(Namespace = "vendor.example/valueremotesource")]
    public class VariablePropertyTreeNode : PropertyTreeNode, IVariablePropertyTreeNode
    {
        
        /// <summary>
        /// Предыдущее значение
        /// </summary>
        [DataMember]
        private string _previousValue;
        
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="parent">родительский объект</param>
        public VariablePropertyTreeNode(DataSourcePropertyTreeNode parent)
            : this("Variable", parent)
        {
        }

        /// <summary>
        /// Passes the name, parent and optional value to the base with the Variable node type and
        /// no option.
        /// </summary>
        public VariablePropertyTreeNode(string name, DataSourcePropertyTreeNode parent, string value = null)
            : base(name, NodeTypeEnum.Variable, option: null, value: value, parent: parent)
        {
        }

        /// <summary>
        /// Предыдущее значение
        /// </summary>
        public string PreviousValue
        {
            get { return _previousValue; }
            set
            {
                // An unchanged value skips the rewrite of _value.
                if (_previousValue != value)
                {
                    _previousValue = value;
                    // Null or empty is checked first, because IndexOf on a null string would
                    // throw.
                    int newLineIndex = string.IsNullOrEmpty(_previousValue) ? -1 : _previousValue.IndexOf(Environment.NewLine);
                    // Null or empty gives an empty value, and text without Environment.NewLine is
                    // shown unchanged. Otherwise only the first line plus " ..." is kept: on
                    // Windows, "abc\r\ndef" becomes "abc ...". A lone "\n" there does not count as
                    // a break.
                    _value = string.IsNullOrEmpty(_previousValue)
                        ? string.Empty
                        : newLineIndex < 0
                            ? _previousValue
                            : string.Format("{0} ...", _previousValue.Substring(0, newLineIndex));
                }
            }
        }

        public override void SetValue(PropertyTreeNode settedObj)
        {
            base.SetValue(settedObj);

            VariablePropertyTreeNode tmp = settedObj as VariablePropertyTreeNode;
            if (tmp != null)
            {
                // Assigns through the property rather than the field, so the summary value is
                // rebuilt from the copied text.
                PreviousValue = tmp.PreviousValue;
            }
        }
    }
}
