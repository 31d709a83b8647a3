/*
 * Basic item with a settable string Id and Name; ISceneItem extends it.
 */
namespace Solrovan.ManCamSystem.Objects
{
    public interface ICustomItem
    {
        string Id    { get; set; }
        string Name  { get; set; }
    }
}
