/*
 * Describes one button of a layout as a property contract: what it plays and how (PlayingItems,
 * Duration, loop, start and preroll modes), how it looks and sits on a page (location, size,
 * figure, icon, title and zones), and extra settings for the back timer, remote indicator, fader
 * and beats. The type-level Tab and GroupForTab attributes declare a single tab, TabCommon, and
 * eight groups in it. Every property with a PropertyItem key also has a GroupForItem naming one of
 * those eight groups, and later properties add explicit Order numbers. Id and Title come from
 * INamedUnique, and change notification comes from INotifyPropertyChanged.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using NJM.Properties;
using System.Collections.Generic;
using System;
using CommonAttributes.PropertyEditor;

namespace NJM.Model
{

   /// <summary>
   /// The keys here are EditorResNames constants, while several PropertyItem keys below are string
   /// literals with the same text.
   /// </summary>
   [GroupForTab(EditorResNames.GroupFaderSettings, typeof(Resources), EditorResNames.TabCommon)]
   [GroupForTab(EditorResNames.GroupPlaybackSettings, typeof(Resources), EditorResNames.TabCommon)]
   [Tab(EditorResNames.TabCommon, typeof(Resources))]
   [GroupForTab(EditorResNames.GroupCommon, typeof(Resources), EditorResNames.TabCommon)]
   [GroupForTab(EditorResNames.GroupButtonBeatSettings, typeof(Resources), EditorResNames.TabCommon)]
   [GroupForTab(EditorResNames.GroupBackTimer, typeof(Resources), EditorResNames.TabCommon)]
   [GroupForTab(EditorResNames.GroupButtonIconSettings, typeof(Resources), EditorResNames.TabCommon)]
   [GroupForTab(EditorResNames.GroupContentAlignment, typeof(Resources), EditorResNames.TabCommon)]
   [GroupForTab(EditorResNames.GroupButtonRemoteSettings, typeof(Resources), EditorResNames.TabCommon)]
   public interface IButton : INamedUnique, INotifyPropertyChanged
   {

      /// <summary>
      /// The literal key "FontSize" equals EditorResNames.FontSize. IsNullable = true matches the
      /// double? type, so null is a value apart from any number.
      /// </summary>
      [PropertyItem("FontSize", typeof(Resources), IsNullable = true)]
      [GroupForItem(EditorResNames.GroupCommon)]
      double? TitleFontSize { get; set; }



      /// <summary>
      /// The setter allows replacing the whole collection. Handlers attached to CollectionChanged
      /// on the old instance do not see changes made to a new one, while Add and Remove on the
      /// current instance raise that event.
      /// </summary>
      ObservableCollection<PlayingItem> PlayingItems { get; set; }

      float Duration { get; set; }

      [PropertyItem("ButtonTimeStretch", typeof(Resources))]
      [GroupForItem(EditorResNames.GroupPlaybackSettings)]
      bool? TimeStretch { get; set; }



      /// <summary>
      /// ButtonTypes fixes Normal at 0, Drop at 1 and Over at 2 with explicit numbers.
      /// </summary>
      [PropertyItem("ButtonType", typeof(Resources))]
      [GroupForItem(EditorResNames.GroupCommon)]
      ButtonTypes ButtonType { get; set; }

      /// <summary>
      /// Обратная совместимость.
      /// </summary>
      bool LoopOutro { get; set; }

      bool LoopAll { get; set; }

      /// <summary>
      /// This is the only loop member with editor attributes; LoopOutro and LoopAll above have
      /// none.
      /// </summary>
      [PropertyItem("ButtonLoop", typeof(Resources))]
      [GroupForItem(EditorResNames.GroupPlaybackSettings)]
      ButtonLoopEnum LoopEnumValue { get; set; }

      /// <summary>
      /// This property is get-only through this interface and has no editor attributes, so it
      /// cannot be set through IButton.
      /// </summary>
      bool Sliderable { get; }



      /// <summary>
      /// EditorId names the editor factory as a string. IconColor uses the same id, and both colors
      /// are stored as a uint.
      /// </summary>
      [PropertyItem("ButtonBackColor", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
      [GroupForItem(EditorResNames.GroupCommon)]
      uint BackColor { get; set; }

      /// <summary>
      /// Позиционирование контента в кнопке (Автоматически/Вручную).
      /// </summary>
      [PropertyItem("ContentPositioningMode", typeof(Resources))]
      [GroupForItem(EditorResNames.GroupContentAlignment)]
      ContentPositioningModeEnum ContentPositioningMode { get; set; }

      /// <summary>
      /// Гравитация иконки и заголовка.
      /// </summary>
      [PropertyItem("ButtonIconTitlePosition", typeof(Resources))]
      [GroupForItem(EditorResNames.GroupContentAlignment)]
      ButtonIconTitlePositionEnum IconTitlePosition { get; set; }

      /// <summary>
      /// Горизонтальное положение заголовка в кнопке.
      /// </summary>
      [PropertyItem("ButtonTitleHorizontalAlignment", typeof(Resources))]
      [GroupForItem(EditorResNames.GroupContentAlignment)]
      ButtonContentHorizontalAlignmentEnum TitleHorizontalAlignment { get; set; }

      /// <summary>
      /// Горизонтальное положение иконки.
      /// </summary>
      [PropertyItem("ButtonIconHorizontalAlignment", typeof(Resources))]
      [GroupForItem(EditorResNames.GroupContentAlignment)]
      ButtonContentHorizontalAlignmentEnum IconHorizontalAlignment { get; set; }

      /// <summary>
      /// Вертикальное положение иконки.
      /// </summary>
      [PropertyItem("ButtonIconVerticalAlignment", typeof(Resources))]
      [GroupForItem(EditorResNames.GroupContentAlignment)]
      ButtonContentVerticalAlignmentEnum IconVerticalAlignment { get; set; }

      /// <summary>
      /// Смещение заголовка от левой границы кнопки.
      /// Используется, если ContentPositioningMode == ContentPositioningModeEnum.Manual.
      /// </summary>
      double TitleCustomLeftOffset { get; set; }

      /// <summary>
      /// Смещение заголовка от верхней границы кнопки.
      /// Используется, если ContentPositioningMode == ContentPositioningModeEnum.Manual.
      /// </summary>
      double TitleCustomTopOffset { get; set; }

      /// <summary>
      /// Смещение иконки от левой границы кнопки.
      /// Используется, если ContentPositioningMode == ContentPositioningModeEnum.Manual.
      /// </summary>
      double IconCustomLeftOffset { get; set; }

      /// <summary>
      /// Смещение иконки от верхней границы кнопки.
      /// Используется, если ContentPositioningMode == ContentPositioningModeEnum.Manual.
      /// </summary>
      double IconCustomTopOffset { get; set; }

      /// <summary>
      /// Высота иконки.
      /// Используется, если ContentPositioningMode == ContentPositioningModeEnum.Manual.
      /// </summary>
      double IconCustomHeight { get; set; }

      /// <summary>
      /// Ширина иконки.
      /// Используется, если ContentPositioningMode == ContentPositioningModeEnum.Manual.
      /// </summary>
      double IconCustomWidth { get; set; }





      /// <summary>
      /// Признак пользовательской кнопки. Используется только для пользовательских кнопок.
      /// </summary>
      int? UserButtonPosition { get; set; }


      [GroupForItem(EditorResNames.GroupButtonIconSettings)]
      [PropertyItem("ButtonIconStretch", typeof(Resources))]
      PictStretch IconStretch { get; set; }


      [GroupForItem(EditorResNames.GroupPlaybackSettings)]
      [PropertyItem("ButtonStartType", typeof(Resources))]
      StartTypeEnum StartType { get; set; }



      /// <summary>
      /// Смещение от левого края.
      /// </summary>
      [GroupForItem(EditorResNames.GroupCommon)]
      [PropertyItem("ButtonLocationX", typeof(Resources))]
      UInt32 LocationX { get; set; }

      /// <summary>
      /// Смещение от верхнего края.
      /// </summary>
      [GroupForItem(EditorResNames.GroupCommon)]
      [PropertyItem("ButtonLocationY", typeof(Resources))]
      UInt32 LocationY { get; set; }



      /// <summary>
      /// Ширина кнопки.
      /// </summary>
      [GroupForItem(EditorResNames.GroupCommon)]
      [PropertyItem("ButtonWidth", typeof(Resources))]
      Double Width { get; set; }

      /// <summary>
      /// Высота кнопки.
      /// </summary>
      [GroupForItem(EditorResNames.GroupCommon)]
      [PropertyItem("ButtonHeight", typeof(Resources))]
      Double Height { get; set; }



      /// <summary>
      /// A zero-initialized value is Figures.Rectangle, the first member.
      /// </summary>
      [GroupForItem(EditorResNames.GroupCommon)]
      [PropertyItem("ButtonFigureType", typeof(Resources))]
      Figures FigureType { get; set; }



      [GroupForItem(EditorResNames.GroupCommon)]
      [PropertyItem("ButtonFigureParameter", typeof(Resources))]
      Double FigureParameter { get; set; }



      /// <summary>
      /// This property is listed under GroupPlaybackSettings, not GroupButtonBeatSettings, which
      /// holds only Bpm and AllowedBeats.
      /// </summary>
      [GroupForItem(EditorResNames.GroupPlaybackSettings)]
      [PropertyItem("BeatPlayerChannel", typeof(Resources))]
      BeatPlayerChannelEnum BeatPlayerChannel { get; set; }



      #region Button Background

      /// <summary>
      /// This property uses its own editor id, separate from the one the two color properties
      /// share.
      /// </summary>
      [PropertyItem("ButtonIconPath", typeof(Resources), EditorId = "BriraVikVectorIconsEditorFactory")]
      [GroupForItem(EditorResNames.GroupButtonIconSettings)]
      String IconPath { get; set; }


      [GroupForItem(EditorResNames.GroupButtonIconSettings)]
      [PropertyItem("IconColor", typeof(Resources), EditorId = "BriraVikColorEditorFactory")]
      UInt32 IconColor { get; set; }

      #endregion



      #region NextButton

      /// <summary>
      /// Список кнопок, начало которых инициируется окончанием данной кнопки.
      /// </summary>
      List<ButtonLink> NextButtons { get; set; }

      #endregion // NextButton







      /// <summary>
      /// Both zone properties are get-only, so callers of IButton cannot assign a different
      /// settings object to them. Their names equal the EditorResNames.ZoneIcon_Postfix and
      /// ZoneText_Postfix values.
      /// </summary>
      CommonZoneSettings ZoneIcon { get; }
      CommonZoneSettings ZoneText { get; }






      #region BackTimer
      /// <summary>
      /// Order runs from 100 to 103 across these four and continues with 104 on PrerollMode, which
      /// belongs to the playback group.
      /// </summary>
      [GroupForItem(EditorResNames.GroupBackTimer)]
      [PropertyItem(EditorResNames.BackTimerEnabled, typeof(Resources), Order = 100)]
      bool BackTimerEnabled { get; set; }

      [GroupForItem(EditorResNames.GroupBackTimer)]
      [PropertyItem(EditorResNames.BackTimerMaxValue, typeof(Resources), Order = 101)]
      float BackTimerMaxValue { get; set; }

      [GroupForItem(EditorResNames.GroupBackTimer)]
      [PropertyItem(EditorResNames.BackTimerLastSeconds, typeof(Resources), Order = 102)]
      float BackTimerLastSeconds { get; set; }

      [GroupForItem(EditorResNames.GroupBackTimer)]
      [PropertyItem(EditorResNames.BackTimerFontSize, typeof(Resources), Order = 103)]
      float BackTimerFontSize { get; set; }
      #endregion // BackTimer

      [GroupForItem(EditorResNames.GroupPlaybackSettings)]
      [PropertyItem(EditorResNames.PrerollMode,typeof(Resources), Order = 104)]
      PrerollModes PrerollMode { get; set; }

      #region Remote
      /// <summary>
      /// The three remote properties take Order 250, 251 and 252 within GroupButtonRemoteSettings.
      /// </summary>
      [GroupForItem(EditorResNames.GroupButtonRemoteSettings)]
      [PropertyItem(EditorResNames.IndId, typeof(Resources), Order = 250)]
      string IndId { get; set; /* id индикатора */}

      [PropertyItem(EditorResNames.CmdId, typeof(Resources), Order = 251)]
      [GroupForItem(EditorResNames.GroupButtonRemoteSettings)]
      UInt32 CmdId { get; set;/* id сообщения индикатору */}

      [GroupForItem(EditorResNames.GroupButtonRemoteSettings)]
      [PropertyItem(EditorResNames.ByStop, typeof(Resources), Order = 252)]
      IndicatorFireEnum ByStop { get; set; /* true - з,0- по пуску, по остановке */}
      #endregion //Remote       

      #region SJM FADER POS
      /// <summary>
      /// The nullable type together with IsNullable = true keeps null distinct from 0. The fader
      /// group takes Order 220 to 222, with BalanceDbSec after FadeOutNextMs.
      /// </summary>
      [PropertyItem(EditorResNames.FadeOutMs, typeof(Resources), Order = 220, IsNullable = true)]
      [GroupForItem(EditorResNames.GroupFaderSettings)]
      UInt32? FadeOutMs { get; set; }


      [GroupForItem(EditorResNames.GroupFaderSettings)]
      [PropertyItem(EditorResNames.FadeOutNextMs, typeof(Resources), Order = 221, IsNullable = true)]
      UInt32? FadeOutNextMs { get; set; }


      /// <summary>
      ///  уровень баланса  L/R данных,  дБ.1/10
      ///  ‰диапазон изменения уровня  от минус 240 до 240 (от минус 24 дБ до 24 дБ) Разрешающая способность изменения уровня 0,1 дБ.
      /// </summary>
      [PropertyItem(EditorResNames.BalanceDbSec, typeof(Resources), Order = 222, IsNullable = true)]
      [GroupForItem(EditorResNames.GroupFaderSettings)]
      Int32? BalanceDbSec { get; set; }

      #endregion // SJM FADER POS


      #region BeatButton
      /// <summary>
      /// Bpm and AllowedBeats are the only members of GroupButtonBeatSettings, ordered 260 and 261.
      /// The uint type keeps Bpm non-negative.
      /// </summary>
      [GroupForItem(EditorResNames.GroupButtonBeatSettings)]
      [PropertyItem(EditorResNames.ButtonBpm, typeof(Resources), Order = 260)]
      uint Bpm { get; set; }

      [PropertyItem(EditorResNames.ButtonAllowedBeats, typeof(Resources), Order = 261)]
      [GroupForItem(EditorResNames.GroupButtonBeatSettings)]
      AllowedBeatsEnum AllowedBeats { get; set; }
      #endregion // BeatButton

   }
}
