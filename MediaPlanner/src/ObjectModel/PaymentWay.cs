namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The built-in payment types of a media plan, numbered as the mp_payment_types ids that
    /// SetDefaultPayments seeds them with (in this order, from 1).
    /// </summary>
    public enum PaymentWay
    {
        Barter = 1,
        Promo = 2,
        Agency = 3,
        DirectSale = 4,
        RegionalSale = 5
    }
}
