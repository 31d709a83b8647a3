/*
 * Hosts a WPF stereo peak meter inside a WinForms ElementHost and exposes its appearance as an
 * IndicatorSettings object through ITunable. Reading TunableSettings builds a new
 * IndicatorSettings from the hosted child, and assigning it writes every value back onto the
 * child. Both directions work the same way: reflection copies the properties named in the two name
 * arrays, matched by name on both types. Brush, thickness and label properties are then mapped by
 * hand through ColorHelper and DoubleArrayConverter. The child must already be a
 * PeakMeterStereoControl, or either direction throws before anything is copied.
 */
using Solrovan;
using Peakmeter;
using System;
using System.ComponentModel;
using Winforms = System.Windows.Forms.Integration;
using SolrovanColor = System.Drawing.Color;
using WPFColor = System.Windows.Media.Color;
using System.Windows.Controls;
using System.Windows.Media;
using D3API.Tunable;
using System.Reflection;
using D3API.Common.Serializable;
using ControlSettings.Helpers;
using Peakmeter.Converters;
using Color = System.Windows.Media.Color;

namespace ControlSettings.Controls
{
   [TuneSettings(typeof(IndicatorSettings))]
   public class PeakMeterStereoElementHost : Winforms.ElementHost, ITunable
   {
      /// <summary>
      /// Properties copied by reflection with their values passed unchanged, so each name must have
      /// a compatible type on both the control and IndicatorSettings, or SetValue throws.
      /// </summary>
      private readonly string[] SettingNames = new string[]
      {
         "ZeroLabeldBFS", "Scale", "PeakHeight", "IsSimpleGradient", "DbTop", "DbBottom"
         , "TopZone", "MidZone", "GradientArea", "OverloadHoldTime", "LevelNotDefinedTimeout"
      };

      /// <summary>
      /// Color properties that are System.Drawing colors in the settings and WPF colors on the
      /// control, converted channel by channel in each direction.
      /// </summary>
      private readonly string[] SettingColorNames = new string[]
      {
         "TopColor", "MidColor", "BotColor"
      };

      /// <summary>
      /// Hidden from the property grid. Each read returns a fresh snapshot, so editing the returned
      /// object changes nothing until it is assigned back. A null or wrongly typed value makes the
      /// as-cast yield null and is rejected.
      /// </summary>
      [Browsable(false)]
      public object TunableSettings
      {
         get
         {
            return GetSettings();
         }
         set
         {
            IndicatorSettings obj = value as IndicatorSettings;
            if (obj == null)
               throw new ArgumentException("value is not type of IndicatorSettings");

            SetSettings(obj);
         }
      }
      /// <summary>
      /// Throws when Child is null or of any other type, so the callers can use the as-cast result
      /// without their own null check.
      /// </summary>
      private void IsInit()
      {
         PeakMeterStereoControl pmsCtrl = Child as PeakMeterStereoControl;
         if (pmsCtrl == null)
            throw new ArgumentNullException("PeakMeterStereoCtrl == null in PeakMeterStereoElementHost");
      }

      /// <summary>
      /// Copies the scalar properties first, then the colors, brushes, thickness and labels.
      /// </summary>
      private IndicatorSettings GetSettings()
      {
         IsInit();
         PeakMeterStereoControl pmsCtrl = Child as PeakMeterStereoControl;
         Type dType = pmsCtrl.GetType();
         Type sType = typeof(IndicatorSettings);


         IndicatorSettings result = new IndicatorSettings();
         foreach (var n in SettingNames)
         {
            PropertyInfo dObject = dType.GetProperty(n);
            PropertyInfo sObject = sType.GetProperty(n);

            // A name missing from either type is skipped silently, so the property keeps the value
            // set by the IndicatorSettings constructor.
            if (dObject != null && sObject != null)
            {// equal type
               var value = dObject.GetValue(pmsCtrl, null);

               sObject.SetValue(result, value, null);
            }
         }

         foreach (var n in SettingColorNames)
         {
            PropertyInfo dObject = dType.GetProperty(n);
            PropertyInfo sObject = sType.GetProperty(n);

            if (dObject != null && sObject != null)
            {// equal type
               // Unboxing cast: the control's property must hold a WPF Color, or this throws
               // InvalidCastException.
               Color clr = (Color)dObject.GetValue(pmsCtrl, null);
               SolrovanColor digicolor = Helpers.ColorHelper.FromWPF(clr);
               sObject.SetValue(result, digicolor, null);
            }
         }

         // Any brush that is not a SolidColorBrush, null included, is reported as Black by
         // GetColorFromBrush.
         result.LevelNotDefinedColor = ColorHelper.GetColorFromBrush(pmsCtrl.LevelNotDefinedBrush);
         result.BackgroundColor = ColorHelper.GetColorFromBrush(pmsCtrl.Background);
         result.ForegroundColor = ColorHelper.GetColorFromBrush(pmsCtrl.Foreground);
         result.BorderColor = ColorHelper.GetColorFromBrush(pmsCtrl.BorderBrush);
         result.IndicatorBackgroundColor = ColorHelper.GetColorFromBrush(pmsCtrl.IndicatorBackground);


         // Only the Left side is kept. A thickness of 2,4,2,4 is stored as 2 and comes back as a
         // uniform 2 after SetSettings.
         result.Padding = pmsCtrl.Padding.Left;
         result.BorderThickness = pmsCtrl.BorderThickness.Left;

         // Labels
         result.Labels = new DoubleArrayConverter().ConvertToString(pmsCtrl.Labels);

         return result;
      }

      /// <summary>
      /// Mirrors GetSettings in the same order. Each brush assigned here is a new frozen
      /// SolidColorBrush.
      /// </summary>
      private void SetSettings(IndicatorSettings settings)
      {
         IsInit();
         PeakMeterStereoControl pmsCtrl = Child as PeakMeterStereoControl;
         Type dType = pmsCtrl.GetType();
         Type sType = typeof(IndicatorSettings);


         foreach (var n in SettingNames)
         {
            PropertyInfo dObject = dType.GetProperty(n);
            PropertyInfo sObject = sType.GetProperty(n);

            if (dObject != null && sObject != null)
            {// equal type
               var value = sObject.GetValue(settings, null);

               dObject.SetValue(pmsCtrl, value, null);
            }
         }

         foreach (var n in SettingColorNames)
         {            
            PropertyInfo dObject = dType.GetProperty(n);
            PropertyInfo sObject = sType.GetProperty(n);

            if (dObject != null && sObject != null)
            {// equal type
               // The settings property must hold a System.Drawing.Color, or this unboxing cast
               // throws.
               SolrovanColor clr = (SolrovanColor)sObject.GetValue(settings, null);
               var wpfcolor = Helpers.ColorHelper.FromWinForms(clr);
               dObject.SetValue(pmsCtrl, wpfcolor, null);
            }
         }

         pmsCtrl.LevelNotDefinedBrush = (Brush)ColorHelper.GetBrush(settings.LevelNotDefinedColor);
         pmsCtrl.Background = (Brush)ColorHelper.GetBrush(settings.BackgroundColor);
         pmsCtrl.Foreground = (Brush)ColorHelper.GetBrush(settings.ForegroundColor);
         pmsCtrl.BorderBrush = (Brush)ColorHelper.GetBrush(settings.BorderColor);
         pmsCtrl.IndicatorBackground = (Brush)ColorHelper.GetBrush(settings.IndicatorBackgroundColor);

         // A single value builds a uniform Thickness on all four sides.
         pmsCtrl.Padding = new System.Windows.Thickness(settings.Padding);
         pmsCtrl.BorderThickness = new System.Windows.Thickness(settings.BorderThickness);

         // Labels
         pmsCtrl.Labels = (double[])new DoubleArrayConverter().ConvertFromString(settings.Labels);
      }
   }
}
