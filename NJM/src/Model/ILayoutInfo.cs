using System.Collections.Generic;

namespace NJM.Model
{
   /// <summary>
   /// Summary data for a layout, which can be listed without loading its pages.
   /// </summary>
   public interface ILayoutInfo : INamedUnique
   {
      bool ReadyForAir { get; set; }

      IEnumerable<string> LayoutGroups { get; set; }

      /// <summary>
      /// An opaque change stamp for the layout, held as raw bytes.
      /// </summary>
      byte[] TmStamp { get; set; }
      //   тип раскладки:
      //       0 - по умолчанию раскладка когда сначала мастер кладёт друго слаон в раскладку а потом реализует её эфирить
      //       1 - пользовательские кнопки. раскладка у которой кнопки из списка стартовых UserButtons
      //       2 - мастер на стронице эфирить. выкладывает на нее кнопки.
      //       3 - набиваем кнопку на странице метаподготовки. Запускаем её
      bool Master { get; set; }

      /// <summary>
      /// The layout kind, coded as an int. The values 0–3 are described in the comment above.
      /// </summary>
      int Type { get; set; }
   }
}
