namespace SmileDealer.Utility.Const
{
    /// <summary>
    /// Tipo di veicolo ("A", "M" e "R" in Transport.VehicleType)
    /// </summary>
    public enum VehiclesType
    {
        Car,
        MotorCycle,
        Vic
    }
}
