/*
 * Exposes one read-only PlayerInfo; implementers need provide nothing more.
 */
namespace TORBEVIA.Schedule.Types
{
   public interface ICalculatable
   {
      PlayerInfo PlayerInfo { get;}
   }
}
