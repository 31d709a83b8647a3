namespace NetHelpers
{
    /// <summary>
    /// How CopyFromHelper copies a property marked with CopyFromAttribute.
    /// </summary>
    public enum CopyFromMethods
    {
        Assign,
        Clone,
        DoNotCopy
    }
}
