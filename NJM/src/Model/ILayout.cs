using System.Collections.Generic;
using System.ComponentModel;

namespace NJM.Model
{
   /// <summary>
   /// Макет с кнопками.
   /// </summary>
   public interface ILayout : ILayoutInfo, INamedUnique, INotifyPropertyChanged
   {
      /// <summary>
      /// Список страниц с кнопками.
      /// </summary>
      List<IPage> Pages { get; set; }
   }
}
