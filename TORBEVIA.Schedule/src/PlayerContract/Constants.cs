namespace PlayerContract
{
    /// <summary>
    /// The data contract namespace of the player contract types (the one every schedule type is serialized in).
    /// </summary>
    public static class Constants
    {
        public const string Namespace = "http://solrovan.ru";
    }
}
