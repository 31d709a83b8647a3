using System.Windows;
using System.Windows.Controls;

namespace Controls.VectorIcons
{
    /// <summary>
    /// ControlTemplate with descriptive metadata. These are plain CLR properties set from XAML, and
    /// changing them raises no notification.
    /// </summary>
    public class VectorIconTemplate: ControlTemplate
    {
      /// <summary>
      /// Идентификатор иконки, по которому ее можно указать как темплейт для иконки
      /// </summary>
      public string UID { get; set; }

      /// <summary>
      /// Описание иконки (показывается в конструкторе)
      /// </summary>
      public string Title { get; set; }
    
      /// <summary>
      /// Расширенное описание иконки (показывается в конструкторе)
      /// </summary>
      public string Description { get; set; }

      /// <summary>
      /// Тема, к который принадлежит шаблон иконки.  Если это описание собственной темы, то это описание указывать не требуется. Но если это, к примеру
      /// выделенная тема, наследующая атрибуты другой (например от светлой), то это поле обязательно для указания
      /// </summary>
      public string Theme { get; set; }
    }
}
