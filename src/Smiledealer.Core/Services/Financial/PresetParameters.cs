namespace Smiledealer.Core.Services.Financial
{
    /// <summary>
    /// Parametri finanziari preimpostati (passati senza essere letti)
    /// </summary>
    public class PresetParameters
    {
    }
}
