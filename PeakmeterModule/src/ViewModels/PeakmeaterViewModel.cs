using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using System.Timers;
using System.Collections.Generic;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Plugin;
using Peakmeter.Model;



namespace Peakmeter.ViewModels
{
    #region View


    /// <summary>
    /// Модель представления пикового индикатора
    /// </summary>

    [Export, PartCreationPolicy(CreationPolicy.NonShared)]    
    [PluginExport(@"Peakmeater")]    
    public class PeakmeaterViewModel : PluginBase
    {

        public const string PeakmeaterProperty = @"Peakmeater"; //Имя плагина

        private const string _playerImplProp = @"PlayerImpl"; //Свойство провайдера для передачи состояния звука
        private const int _timerInterval = 40; //Интервал обновления таймера

        private IAudioMeterProvider _provider; //Провайдер значений пико-метра
        private IAudioMeterManager _meterManager; //Менеджер провайдеров пикометров


        #region Свойства пикового сервиса 

        private uint _ChannelCount = 2; //Количество каналов
        private uint _ScalePosition = 1;  //Положение шкалы                       
        private IList<PeakMeterLevel> _Source; //Параметры индикации


        #endregion


        #region Инициализация класса и создание базовых представлений

        /// <summary>
        /// Инициализация класса
        /// устанавливаются все свойства класса
        /// В конструкторе устанавливаются только те свойства, которые требуется проинициализировать до включения
        /// </summary>
        /// <param name="dbgLog">Журнал отладки</param>
        /// <param name="meterManager">Менеджер провайдеров пикометров</param>

        [ImportingConstructor]
        public PeakmeaterViewModel(IDebugLog dbgLog, IAudioMeterManager meterManager)
            : base(PeakmeaterProperty, null) //Создаём плагин
        {

            // With a missing dependency the constructor returns early, leaving no container,
            // source list or timer, and the plugin stays idle.
            if (dbgLog == null || (_meterManager = meterManager) == null)
            {
                return;
            }
            

            /*Инициализация сервиса сведения сигналов*/
            _lastMeterValue = new MeterDataContainer();                       
           
            // Source is sized from ChannelCount, which defaults to 2; the timer writes one slot
            // per defined channel in order.
            List<PeakMeterLevel> newSource = new List<PeakMeterLevel>((int)ChannelCount);
            for (int i = 0; i < ChannelCount; i++)
            {
                newSource.Add(new PeakMeterLevel());
            }

            Source = newSource;
                      
            /*Инициализация таймера для пиков*/
            _indicatorTimer = new System.Timers.Timer(_timerInterval) { AutoReset = false };
            _indicatorTimer.Elapsed += IndicatorTimerHandler;
            
            _indicatorTimer.Start();

            GetPlayerMeter();

            meterManager.ListChanged += MeterListChangedHandler;
           
           
        }

        /// <summary>
        /// Изменилось состояние любого провайдера состояния
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void MeterListChangedHandler(object sender, MeterListDif e)
        {
            // Only the player's own provider is tracked; list changes for other providers are
            // ignored.
            if (!string.Equals(e.Info.Id, _playerImplProp, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            if (e.Removed)
            {
                if (_provider != null)
                {
                    // Unsubscribes before dropping the reference so a removed provider stops
                    // feeding this view model.
                    _provider.MeterValueEvent -= ProviderEventHandler;

                
                    _provider = null;
                }
            }
            else
            {
                GetPlayerMeter();
            }
        }

        /// <summary>
        /// Получить провайдера состояния плеера
        /// </summary>

        private void GetPlayerMeter()
        {
            // The provider field is overwritten even with null, so a later Removed event has
            // nothing to unsubscribe.
            if ((_provider = _meterManager.GetMeter(_playerImplProp)) == null)
            {
                return;
            }

            _provider.MeterValueEvent += ProviderEventHandler;
        }



        /// <summary>
        /// Изменилась позиция положения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProviderEventHandler(object sender, AudioMeterEventArgs e)
        {
            if (e.MeterValue == null)
            {
                return;
            }

           
                
            // Runs on the provider's thread without the lock the timer handler takes on the same
            // container.
            _lastMeterValue.SetValue(e.MeterValue);
                                        

        }


        #endregion

        #region Свойства класса и их конкретные реализации


        /// <summary>
        /// Источник данных пикового сервиса
        /// </summary>

        public IList<PeakMeterLevel> Source
        {
            get
            {
                return _Source;
            }

            set
            {
                if (_Source == value)
                {
                    return;
                }

                _Source = value;
                RaisePropertyChanged(@"Source");
            }
        }

        /// <summary>
        /// Количество каналов
        /// </summary>

        public uint ChannelCount
        {
            get
            {
                return _ChannelCount;
            }

            set
            {
                if (_ChannelCount == value)
                {
                    return;
                }

                _ChannelCount = value;
                RaisePropertyChanged(@"ChannelCount");
            }
        }


        /// <summary>
        /// Положение шкалы
        /// </summary>

        public uint ScalePosition
        {
            get
            {
                return _ScalePosition;
            }

            set
            {
                if (_ScalePosition == value)
                {
                    return;
                }

                _ScalePosition = value;
                RaisePropertyChanged(@"ScalePosition");
            }
        }

        #endregion


        #region Обработка пиков
        

        private System.Timers.Timer _indicatorTimer; //Таймер обновления состояния
        
        private MeterDataContainer _lastMeterValue; //Последние полученные данные


        /// <summary>
        /// Обработка таймера индикатора
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IndicatorTimerHandler(object sender, ElapsedEventArgs e)
        {
            bool isDefined;
            using (new DbgLock(_lastMeterValue))
            {
                isDefined = _lastMeterValue.IsDefined();
            }
            
            if (isDefined == false) //Если не определено - стартуем таймер и выходим
            {
                // Timer keeps polling at the same interval while there is nothing to show yet.
                _indicatorTimer.Start();
                return;
            }


            try
            {             
                if (_lastMeterValue.IsDefined()) //Если ещё не проинициализировалось в службе сведеия - игнорируем остальное
                {
                    using (new DbgLock(_lastMeterValue))
                    {
                       
                        int i = 0;
                        foreach (var mD in _lastMeterValue.Items)
                        {
                            int slot = i++;
                            if (mD.IsDefined())
                            {
                                // Each tick advances the channel's idle time by the nominal
                                // interval, not the measured elapsed time.
                                mD.TimerSetValue(_timerInterval);

                                // The slot index follows the channel position.
                                Source[slot].Value = new PeakMeterValue(mD.BardBfs, mD.PeakdBfs);
                            }
                            
                        }
                    }         
                }
            }                
            catch (OperationCanceledException)
            {

            }

            // Restart is after the try block so polling continues even when the update is
            // cancelled.
            _indicatorTimer.Start();            
        }

        #endregion


    }

    #endregion


}
