/*
 * Serializable settings for the stereo peak meter, which PeakMeterStereoElementHost reads from and
 * writes to the control by matching property names. Each property carries localized property-grid
 * metadata: a display-name key, a description key and a category key, all looked up in the
 * "IndicatorSettings" resource group. Numeric properties may also declare bounds with
 * MinimumValue/MaximumValue, paired with a min-max type converter. Defaults are declared through
 * DefaultValue from the constants below. Color and TimeSpan defaults are given there as text, not
 * as typed values. Copying and deserialization are handed to BaseSettings through the copy and
 * serialization constructors.
 */
using NetHelpers.Localized;
using D3API.Common.Serializable;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Drawing;
using ControlSettings.TypeConverters;
using ControlSettings.Attributes;
using D3API.PropertyGrid;
using Peakmeter;

namespace ControlSettings
{
   /// <summary>
   /// Declares the non-primitive property types, Color, TimeSpan and the scale enum, so serializers
   /// that need known types can handle them.
   /// </summary>
   [KnownType(typeof(Color))]
   [KnownType(typeof(TimeSpan))]
   [KnownType(typeof(PeakMeterStereoScaleControl.ScaleType))]
   [Serializable]
   public class IndicatorSettings : BaseSettings, ICloneable
   {
      #region defaults
      private const string VersionDefault = "1.0";
      private const int PeakHeightDefault = 4;
      private const bool IsSimpleGradientDefault = false;
      private const double DbTopDefault = 0.0;
      private const double DbBottomDefault = -60.0;
      /// <summary>
      /// The default labels run from 0 down to -60, matching the DbTop and DbBottom defaults.
      /// </summary>
      private const string LabelsDefault = "0, -6, -12, -20, -30, -40, -50, -60";
      private const double TopZoneDefault = 6;
      private const double MidZoneDefault = 6;
      private const double GradientAreaDefault = 2;
      private const double ScaleTransitionPointDbDefault = -12;
      private const double ScaleTransitionCoeffDefault = .5;
      private const double PaddingDefault = 0.0;
      private const double BorderThicknessDefault = 0.0;
      private const string TopColorStringDefault = "Red";
      private const string MidColorStringDefault = "Yellow";
      private const string BotColorStringDefault = "Green";
      private const string LevelNotDefinedColorStringDefault = "Black";
      /// <summary>
      /// Hex ARGB-style text, unlike the named-color defaults around it.
      /// </summary>
      private const string BackgroundColorStringDefault = "#F0F0F0";
      private const string ForegroundColorStringDefault = "Black";
      private const string BorderColorStringDefault = "Black";
      private const string IndicatorBackgroundColorStringDefault = "Gray";
      /// <summary>
      /// TimeSpan text in hours:minutes:seconds form, three seconds here and ten seconds on the
      /// next line.
      /// </summary>
      private const string OverloadHoldTimeStringDefault = "0:0:3";
      private const string LevelNotDefinedTimeoutStringDefault = "0:0:10";
      private const double ZeroLabeldBFSDefault = 0d;
      private const PeakMeterStereoScaleControl.ScaleType ScaleDefault = PeakMeterStereoScaleControl.ScaleType.Log;
      #endregion

      /// <summary>
      /// Deserialization constructor that forwards to BaseSettings. Unlike the parameterless
      /// constructor, it does not register the resource managers.
      /// </summary>
      protected IndicatorSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
      {
      }

      /// <summary>
      /// Builds the copy through the copy constructor, which leaves all copying to BaseSettings.
      /// </summary>
      public object Clone()
      {
         IndicatorSettings obj = new IndicatorSettings(this);

         return obj;
      }
      
      /// <summary>
      /// Registers the project's resource manager under the group "IndicatorSettings" for display
      /// names, descriptions and categories. That group is the second argument on every attribute
      /// below. The registration repeats for each new instance, including each snapshot built by
      /// the host.
      /// </summary>
      public IndicatorSettings()
      {
         // reosurces
         LocalizedDisplayNameAttribute.SetResourceManager("IndicatorSettings", ControlSettings.Properties.Resources.ResourceManager);
         LocalizedDescriptionAttribute.SetResourceManager("IndicatorSettings", ControlSettings.Properties.Resources.ResourceManager);
         LocalizedCategoryAttribute.SetResourceManager("IndicatorSettings", ControlSettings.Properties.Resources.ResourceManager);
      }

      public IndicatorSettings(IndicatorSettings obj)
         : base(obj)
      {

      }

      /// <summary>
      /// BaseSettings hook; this class sets Version to "1.1", not the "1.0" constant above.
      /// </summary>
      protected override void OverrideDefaultValues()
      {
         Version = "1.1";
         
      }

      #region Control parameters

      /// <summary>
      /// Integer bounds 0 to 10, declared for the Int32 min-max converter. Copied to the control's
      /// PeakHeight by reflection.
      /// </summary>
      [LocalizedDisplayName("Indicator_ThicknessPeaks", "IndicatorSettings")]
      [LocalizedDescription("Indicator_ThicknessPeaks_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryOther", "IndicatorSettings")]
      [DefaultValue(PeakHeightDefault)]
      [MinimumValue(0)]
      [MaximumValue(10)]
      [TypeConverter(typeof(MinMaxInt32TypeConverter))]
      public int PeakHeight { get; set; }

      [LocalizedDisplayName("Indicator_SimpleGradient", "IndicatorSettings")]
      [LocalizedDescription("Indicator_SimpleGradient_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryOther", "IndicatorSettings")]
      [DefaultValue(IsSimpleGradientDefault)]
      public Boolean IsSimpleGradient { get; set; }

      /// <summary>
      /// Only a lower bound is declared. The host applies this value to all four sides of the
      /// control's Padding and reads back only the left side.
      /// </summary>
      [LocalizedDisplayName("Indicator_Margin", "IndicatorSettings")]
      [LocalizedDescription("Indicator_Margin_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryOther", "IndicatorSettings")]
      [DefaultValue(PaddingDefault)]
      [MinimumValue(0)]
      [TypeConverter(typeof(MinMaxDoubleTypeConverter))]
      public double Padding { get; set; }

      /// <summary>
      /// Handled like Padding: applied as a uniform BorderThickness and read back from its left
      /// side.
      /// </summary>
      [LocalizedDisplayName("Indicator_ThicknessBorder", "IndicatorSettings")]
      [LocalizedDescription("Indicator_ThicknessBorder_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryOther", "IndicatorSettings")]
      [DefaultValue(BorderThicknessDefault)]
      [MinimumValue(0)]
      [TypeConverter(typeof(MinMaxDoubleTypeConverter))]
      public double BorderThickness { get; set; }

      /// <summary>
      /// Copied unchanged to the control property of the same name.
      /// </summary>
      [LocalizedDisplayName("Indicator_ZeroLabel", "IndicatorSettings")]
      [LocalizedDescription("Indicator_ZeroLabel_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryScale", "IndicatorSettings")]
      [DefaultValue(ZeroLabeldBFSDefault)]
      public double ZeroLabeldBFS { get; set; }

      /// <summary>
      /// Shown through the enum converter and copied to the control's Scale, so both sides must use
      /// the same ScaleType.
      /// </summary>
      [LocalizedDisplayName("Indicator_ScaleType", "IndicatorSettings")]
      [LocalizedDescription("Indicator_ScaleType_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryScale", "IndicatorSettings")]
      [DefaultValue(ScaleDefault)]
      [TypeConverter(typeof(global::Peakmeter.Converters.EnumTypeConverter))]
      public PeakMeterStereoScaleControl.ScaleType Scale { get; set; }

      /// <summary>
      /// Defaults of 0 here and -60 for DbBottom, both copied to the control by name.
      /// </summary>
      [LocalizedDisplayName("Indicator_UpperLevel", "IndicatorSettings")]
      [LocalizedDescription("Indicator_UpperLevel_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryScale", "IndicatorSettings")]
      [DefaultValue(DbTopDefault)]
      public double DbTop { get; set; }

      [LocalizedDisplayName("Indicator_BottomLevel", "IndicatorSettings")]
      [LocalizedDescription("Indicator_BottomLevel_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryScale", "IndicatorSettings")]
      [DefaultValue(DbBottomDefault)]
      public double DbBottom { get; set; }

      /// <summary>
      /// Kept as text because the host converts the control's double[] Labels to and from a string
      /// with DoubleArrayConverter.
      /// </summary>
      [LocalizedDisplayName("Indicator_Labels", "IndicatorSettings")]
      [LocalizedDescription("Indicator_Labels_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryScale", "IndicatorSettings")]
      [DefaultValue(LabelsDefault)]
      public string Labels { get; set; }

      /// <summary>
      /// TopZone, MidZone and GradientArea each declare bounds 0 to 100 and are copied to the
      /// control by name.
      /// </summary>
      [LocalizedDisplayName("Indicator_TopZone", "IndicatorSettings")]
      [LocalizedDescription("Indicator_TopZone_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryScale", "IndicatorSettings")]
      [DefaultValue(TopZoneDefault)]
      [MinimumValue(0)]
      [MaximumValue(100)]
      [TypeConverter(typeof(MinMaxDoubleTypeConverter))]
      public double TopZone { get; set; }

      [LocalizedDisplayName("Indicator_MiddleZone", "IndicatorSettings")]
      [LocalizedDescription("Indicator_MiddleZone_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryScale", "IndicatorSettings")]
      [DefaultValue(MidZoneDefault)]
      [MinimumValue(0)]
      [MaximumValue(100)]
      [TypeConverter(typeof(MinMaxDoubleTypeConverter))]
      public double MidZone { get; set; }

      [LocalizedDisplayName("Indicator_TransitionalZone", "IndicatorSettings")]
      [LocalizedDescription("Indicator_TransitionalZone_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryScale", "IndicatorSettings")]
      [DefaultValue(GradientAreaDefault)]
      [MinimumValue(0)]
      [MaximumValue(100)]
      [TypeConverter(typeof(MinMaxDoubleTypeConverter))]
      public double GradientArea { get; set; }

      /// <summary>
      /// Shares its display-name key with TopZone and is told apart by its category and
      /// description. It is converted to a WPF color when sent to the control.
      /// </summary>
      [LocalizedDisplayName("Indicator_TopZone", "IndicatorSettings")]
      [LocalizedDescription("Indicator_TopZoneColor_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryColors", "IndicatorSettings")]
      [DefaultValue(TopColorStringDefault)]
      public Color TopColor { get; set; }

      [LocalizedDisplayName("Indicator_MiddleZone", "IndicatorSettings")]
      [LocalizedDescription("Indicator_MiddleZoneColor_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryColors", "IndicatorSettings")]
      [DefaultValue(MidColorStringDefault)]
      public Color MidColor { get; set; }

      [LocalizedDisplayName("Indicator_BottomZone", "IndicatorSettings")]
      [LocalizedDescription("Indicator_BottomZoneColor_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryColors", "IndicatorSettings")]
      [DefaultValue(BotColorStringDefault)]
      public Color BotColor { get; set; }

      /// <summary>
      /// Sent to the control as a frozen solid LevelNotDefinedBrush. A non-solid brush on the
      /// control reads back as Black.
      /// </summary>
      [LocalizedDisplayName("Indicator_WithoutSignal", "IndicatorSettings")]
      [LocalizedDescription("Indicator_WithoutSignalColor_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryColors", "IndicatorSettings")]
      [DefaultValue(LevelNotDefinedColorStringDefault)]
      public Color LevelNotDefinedColor { get; set; }

      /// <summary>
      /// Mapped to the control's Background brush.
      /// </summary>
      [LocalizedDisplayName("Indicator_Background", "IndicatorSettings")]
      [LocalizedDescription("Indicator_Background_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryColors", "IndicatorSettings")]
      [DefaultValue(BackgroundColorStringDefault)]
      public Color BackgroundColor { get; set; }

      /// <summary>
      /// Mapped to the control's Foreground brush.
      /// </summary>
      [LocalizedDisplayName("Indicator_Scale", "IndicatorSettings")]
      [LocalizedDescription("Indicator_ScaleColor_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryColors", "IndicatorSettings")]
      [DefaultValue(ForegroundColorStringDefault)]
      public Color ForegroundColor { get; set; }

      /// <summary>
      /// Mapped to the control's BorderBrush.
      /// </summary>
      [LocalizedDisplayName("Indicator_Border", "IndicatorSettings")]
      [LocalizedDescription("Indicator_Border_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryColors", "IndicatorSettings")]
      [DefaultValue(BorderColorStringDefault)]
      public Color BorderColor { get; set; }

      /// <summary>
      /// Mapped to the control's IndicatorBackground brush.
      /// </summary>
      [LocalizedDisplayName("Indicator_IndBackground", "IndicatorSettings")]
      [LocalizedDescription("Indicator_IndBackground_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryColors", "IndicatorSettings")]
      [DefaultValue(IndicatorBackgroundColorStringDefault)]
      public Color IndicatorBackgroundColor { get; set; }

      /// <summary>
      /// Passed by reflection without conversion, so the control's property of the same name must
      /// accept a TimeSpan.
      /// </summary>
      [LocalizedDisplayName("Indicator_Overload", "IndicatorSettings")]
      [LocalizedDescription("Indicator_Overload_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryTimers", "IndicatorSettings")]
      [DefaultValue(OverloadHoldTimeStringDefault)]
      public TimeSpan OverloadHoldTime { get; set; }

      /// <summary>
      /// Shares its display-name key with LevelNotDefinedColor and is told apart by its timer
      /// category. Copied by reflection like OverloadHoldTime.
      /// </summary>
      [LocalizedDisplayName("Indicator_WithoutSignal", "IndicatorSettings")]
      [LocalizedDescription("Indicator_WithoutSignal_Desc", "IndicatorSettings")]
      [LocalizedCategory("Indicator_CategoryTimers", "IndicatorSettings")]
      [DefaultValue(LevelNotDefinedTimeoutStringDefault)]
      public TimeSpan LevelNotDefinedTimeout { get; set; }
      #endregion
   }
}
