using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;

namespace MediaPlanner.Collections {
    /// <summary>
    /// Таблица, к которой можно обращаться по строке/столбцу.
    /// </summary>
    /// <typeparam name="R">Тип строки.</typeparam>
    /// <typeparam name="C">Тип столбца.</typeparam>
    /// <typeparam name="V">Тип значения (ячейки).</typeparam>
    public class Table<R, C, V> {
        /// <summary>
        /// Every row and column pair always has a cell in values; adding a row or column fills the
        /// missing cells with default(V).
        /// </summary>
        private readonly HashSet<R> rows = new HashSet<R>();
        private readonly HashSet<C> columns = new HashSet<C>();
        private readonly Dictionary<Pair<R, C>, V> values = new Dictionary<Pair<R, C>, V>();

        /// <summary>
        /// Событие, которое возникает при добавлении столбца.
        /// </summary>
        public event ItemEventHandler<C> ColumnAdded;
        /// <summary>
        /// Событие, которое возникает при удалении столбца.
        /// </summary>
        public event ItemEventHandler<C> ColumnRemoved;
        /// <summary>
        /// Событие, которое возникает при удалении значения из ячейки.
        /// </summary>
        public event ItemEventHandler<V> ValueRemoved;        

        /// <summary>
        /// Количество строк.
        /// </summary>
        public int RowCount {
            get { return rows.Count; }
        }

        /// <summary>
        /// Набор названий всех строк.
        /// </summary>
        public IEnumerable<R> Rows {
            get { return rows; }
        }

        /// <summary>
        /// Количество столбцов.
        /// </summary>
        public int ColumnCount {
            get { return columns.Count; }
        }

        /// <summary>
        /// Набор названий всех столбцоы.
        /// </summary>
        public IEnumerable<C> Columns {
            get { return columns; }
        }

        /// <summary>
        /// Добавление одной строки.
        /// </summary>
        /// <param name="row">Добавляемая строка.</param>
        public void AddRow(R row) {
            if (rows.Add(row)) { // Если строка новая.
                // Очищаем все ячейки в этой строке.
                foreach (C column in columns)
                    values.Add(new Pair<R, C>(row, column), default(V));
            }
        }

        /// <summary>
        /// Добавление столбца.
        /// </summary>
        /// <param name="column">Добавляемый столбец.</param>
        public void AddColumn(C column) {
            if (columns.Add(column)) { // Если столбец новый.
                // Очищаем все ячейки в этом столбце.
                foreach (R row in rows)
                    values.Add(new Pair<R, C>(row, column), default(V));

                // Raised only after the cells exist, so handlers can read the new column at once.
                RaiseColumnAddedEvent(new ItemEventArgs<C>(column));
            }
        }

        /// <summary>
        /// Проверка на наличие заданного столбца.
        /// </summary>
        /// <param name="column">Проверяемый столбец.</param>
        /// <returns>
        /// true, если столбец присутствует, false — в противном случае.
        /// </returns>
        public bool ContainsColumn(C column) {
            return columns.Contains(column);
        }

        /// <summary>
        /// Удаление столбца.
        /// </summary>
        /// <param name="column">Удаляемый столбец.</param>
        /// <returns>
        /// true, если столбец был удален, false — в противном случае.
        /// </returns>
        public bool RemoveColumn(C column) {
            if (columns.Remove(column)) {
                // Удаление всех ячеек в столбце.
                IEnumerable<Pair<R, C>> indices = ListUtils.Filter(new List<Pair<R, C>>(values.Keys),
                                                                   index => index.Second.Equals(column));

                foreach (Pair<R, C> index in indices) {
                    V item = values[index];
                    values.Remove(index);
                    // Raised once per removed cell, before ColumnRemoved is raised.
                    RaiseValueRemovedEvent(new ItemEventArgs<V>(item));
                }

                RaiseColumnRemovedEvent(new ItemEventArgs<C>(column));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Удаление строки.
        /// </summary>
        /// <param name="row">Удаляемая строка.</param>
        /// <returns>
        /// true, если строка была удалена, false — в противном случае.
        /// </returns>
        public bool RemoveRow(R row) {
            if (rows.Remove(row)) {
                // Удаление всех ячеек в строке.
                IEnumerable<Pair<R, C>> indices = ListUtils.Filter(new List<Pair<R, C>>(values.Keys), 
                                                                   index => index.First.Equals(row));

                foreach (Pair<R, C> index in indices) {
                    V item = values[index];
                    values.Remove(index);
                    RaiseValueRemovedEvent(new ItemEventArgs<V>(item));
                }

                // Unlike RemoveColumn, no row-removed event is raised here, only ValueRemoved per
                // cell.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Обращение к ячейке.
        /// </summary>
        /// <param name="row">Строка ячейки.</param>
        /// <param name="column">Столбец ячейки.</param>
        /// <returns>
        /// Значение ячейки.
        /// </returns>
        public V this[R row, C column] {
            get {
                if (rows.Contains(row) && columns.Contains(column))
                    return values[Index(row, column)];
                // The getter throws for an unknown row or column, while the setter below silently
                // ignores it.
                throw new ArgumentException("There is no such column or row in the table");
            }

            set {
                if (rows.Contains(row) && columns.Contains(column))
                    values[Index(row, column)] = value;
            }
        }

        #region Вспомогательные методы.
        private Pair<R, C> Index(R row, C column) {
            // Linear scan over all cells; returns a stored key equal to the requested pair.
            foreach (Pair<R, C> index in values.Keys)
                if (index.First.Equals(row) && index.Second.Equals(column))
                    return index;

            return new Pair<R, C>(default(R), default(C));
        }        
        #endregion

        #region Delegates
        private void RaiseColumnAddedEvent(ItemEventArgs<C> args) {
            if (ColumnAdded != null) ColumnAdded(this, args);
        }

        private void RaiseColumnRemovedEvent(ItemEventArgs<C> args)
        {
            if (ColumnRemoved != null) ColumnRemoved(this, args);
        }

        private void RaiseValueRemovedEvent(ItemEventArgs<V> args) 
        {
            if (ValueRemoved != null) ValueRemoved(this, args);
        }        
        #endregion
    }
}
