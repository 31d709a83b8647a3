/*
 * A serializable pairing of one CommitedOperations value with a flag that says whether the
 * operation is fixed. It also gives the operation's display name from the resources. The default
 * constructor leaves both fields at their defaults so a serializer can fill them through the
 * properties.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Закрепление операции.
    /// </summary>
    [Serializable]
    public class CommitedOperation
    {
        #region Properties

        private CommitedOperations operation;//закрепленная операция
        private bool useOperation;//Закреплена ли операиця

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        public CommitedOperation()
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="operation">Закрепленная операция.</param>
        /// <param name="useOperation">Закреплена ли операция.</param>
        public CommitedOperation(CommitedOperations operation, bool useOperation)
        {
            this.operation = operation;
            // The flag is stored on its own; nothing here ties it to the chosen operation.
            this.useOperation = useOperation;
        }

        #endregion

        #region Get/Set

        public CommitedOperations CommitedOperations
        {
            get { return operation; }
            set { operation = value; }
        }

        /// <summary>
        /// The flag has no effect on GetOperationName, which returns a name whether or not the flag
        /// is set.
        /// </summary>
        public bool OperationUsed
        {
            get { return useOperation; }
            set { useOperation = value; }
        }

        #endregion

        #region Methods

        public string GetOperationName()
        {
            // Each of the four listed operations maps to its own resource string.
            switch (operation)
            {
                case CommitedOperations.FirstOperation:
                    return Properties.Resources.Str_FirstCommitedOperations;
                case CommitedOperations.SecondOperation:
                    return Properties.Resources.Str_SecondCommitedOperations;
                case CommitedOperations.ThirdOperation:
                    return Properties.Resources.Str_ThirdCommitedOperations;
                case CommitedOperations.FourthOperation:
                    return Properties.Resources.Str_FourthCommitedOperations;
                default:
                    // Any other value, such as a number cast to the enum that is not among the
                    // four cases, gives an empty string rather than an error.
                    return string.Empty;
            }
        }

        #endregion
    }
}
