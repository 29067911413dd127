namespace Elnobex.SmartFlow.VehiclePlatform
{
    /// <summary>
    /// Driver Card object.
    ///
    /// This object holds information on the driver card id that has been detected and the slot.
    /// The slot will return 1 or 2 on systems which have 2 cards available.
    /// </summary>
    public class DriverCard
    {
        public int Slot { get; set; }
        public string CardId { get; set; }
    }

    /// <summary>
    /// Passes the controller's card list as it stands after each change, sorted by slot.
    /// </summary>
    class DriverCardChangedEventArgs : System.EventArgs
    {
        public DriverCardChangedEventArgs(System.Collections.Generic.List<DriverCard> driverCards)
        {
            DriverCards = driverCards;
        }

        public System.Collections.Generic.List<DriverCard> DriverCards { get; }
    }
}
