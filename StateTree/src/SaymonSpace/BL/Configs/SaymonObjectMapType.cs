/*
 * Options that pick how an object is mapped: normally, to properties, to items, or skipped.
 */
namespace StateTree.SaymonSpace.BL.Configs
{
    public enum SaymonObjectMapType
    {
        Normal,
        MapToProps,
        MapToItems,
        Skip
    }
}
