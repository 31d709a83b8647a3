namespace RouterManualControl
{
    /// <summary>
    /// Asks whether another preset already has the preset's name.
    /// </summary>
    public delegate bool CheckPresetName(PresetItem item);
}
