using System;
using System.Collections.Generic;

namespace TORBEVIA.Media
{
    /// <summary> A meter value: the peak level of each channel over Duration at Position. </summary>
    public interface IAudioMeterValue
    {
        MediaTime Position { get; }
        MediaTime Duration { get; }
        float[] Channels { get; }
    }

    public interface IAudioIndicatorValue
    {
        float[] Channels { get; }
    }

    public interface IAudioIndicatorSettings
    {
    }

    public interface IAudioMeterInfo : IInfo
    {
        IAudioIndicatorSettings IndicatorDefaultSettings { get; }
    }

    /// <summary> A named source of meter values. </summary>
    public interface IAudioMeterProvider : IAudioMeterInfo
    {
        event EventHandler<AudioMeterEventArgs> MeterValueEvent;
    }

    public interface IAudioIndicatorProvider
    {
        event EventHandler<AudioIndicatorEventArgs> IndicatorValueEvent;
    }

    /// <summary> The meters of a program, local and remote, by id. </summary>
    public interface IAudioMeterManager
    {
        IAudioMeterProvider CreateProvider(IAudioMeterNode node, string id, string name);
        void RegisterMeter(IAudioMeterProvider provider);
        void RemoveMeter(string ID);
        IAudioMeterProvider GetMeter(string ID);
        void AddRemote(string endPoint);
        void DelRemote(string endPoint);
        IEnumerable<IAudioMeterInfo> Meters { get; }
        IAudioIndicatorProvider CreateIndicator(string id, IAudioIndicatorSettings settings);
        event EventHandler<MeterListDif> ListChanged;
    }
}
