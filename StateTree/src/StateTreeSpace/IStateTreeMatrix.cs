using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// A table node. Rows are addressed by string keys, columns by name with a fixed value type.
    /// </summary>
    public interface IStateTreeMatrix : IStateTreeNode, IStateTreeChange, IStateTreeParent, IStateTreeFinder
    {
        /// <summary>
        /// Columns of matrix
        /// </summary>
        IEnumerable Columns { get; }

        /// <summary>
        /// Row keys of matrix
        /// </summary>
        IEnumerable Keys { get; }

        /// <summary>
        /// When a change event is raised, this holds the key of the affected row as a string. The
        /// store mirror reads it for insert and update.
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// Inner collection of matrix values
        /// </summary>
        Dictionary<string, List<IStateTreeValue>> MatrixValues { get; }

        /// <summary>
        /// Add column in matrix. All methods raise OnChange event.
        /// </summary>
        /// <param name="name">Column name</param>
        void AddColumn(string name, StateTreeVariableType columnType);

        /// <summary>
        /// Set value in specifed column and row.
        /// </summary>
        /// <param name="column">Column name</param>
        /// <param name="row">Row name</param>
        /// <param name="value">Value</param>
        /// <returns>True if success else False</returns>
        bool SetValue(string column, string row, object value);

        /// <summary>
        /// Set values in specifed row.
        /// </summary>
        /// <param name="row">Row name</param>
        /// <param name="values">Values Dictionary</param>
        /// <returns>True if success else False</returns>
        bool SetValue(string row, Dictionary<string, object> values);

        /// <summary>
        /// Get value from specifed specifed column and row 
        /// </summary>
        /// <param name="column">Column name</param>
        /// <param name="row">Row name</param>
        /// <returns>Value</returns>
        object GetValue(string column, string row);

        /// <summary>
        /// Get type of column
        /// </summary>
        /// <param name="column">Column name</param>
        /// <returns>type</returns>
        StateTreeVariableType GetColumnType(string column);

        /// <summary>
        /// If row exists in matrix return true, else false.
        /// </summary>
        /// <param name="key">Row key</param>
        /// <returns></returns>
        bool KeyExists(string key);

        /// <summary>
        /// Delete row.
        /// </summary>
        /// <param name="key">Row name</param>
        void DeleteRow(string key);

        /// <summary>
        /// Delete all rows
        /// </summary>
        void ClearRows();

        /// <summary>
        /// Delete all values
        /// </summary>
        void ClearAll();

    }
}
