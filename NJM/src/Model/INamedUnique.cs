/*
 * Gives model objects an Id and Title, both marked DataMember.
 */
using System.Runtime.Serialization;

namespace NJM.Model
{
   public interface INamedUnique
   {
      [DataMember]
      string Id { get; set; }

      [DataMember]
      string Title { get; set; }
   }
}
