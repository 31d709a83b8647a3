using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Payment record tied to an account, with amount, date, order number and barter flag.
    /// </summary>
    public class Payment : BusinessEntity
    {
        #region Private fields
        private Account account;
        private DateTime paymentDate;
        private decimal price;
        private string orderNumber;
        private bool barter;
        #endregion

        /// <summary>
        /// Gets or sets accont of the payment.
        /// </summary>
        internal Account Account
        {
            get { return account; }
            set { account = value; }
        }

        #region Public constructors
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <remarks>Sets id to -1.</remarks>
        public Payment()
        {

        }
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="id">Payment id.</param>
        public Payment(int id)
            : base(id)
        {

        }
        #endregion

        #region Public accessors
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime PaymentDate
        {
            get { return paymentDate; }
            set { paymentDate = value; }
        }
        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }
        /// <summary>
        /// Gets or sets the payment order number.
        /// </summary>
        public string OrderNumber
        {
            get { return orderNumber; }
            set { orderNumber = value; }
        }
        /// <summary>
        /// Gets or sets the barter state.
        /// </summary>
        public bool Barter
        {
            get { return barter; }
            set { barter = value; }
        }
        #endregion
    }
}
