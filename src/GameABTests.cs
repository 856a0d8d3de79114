/// <summary>
/// The packs that the shops sell and the texts that a test group may change.
/// </summary>
public static class GameABTests
{
    /// <summary>
    /// The purchaseId prefix "rockets." is what PurchaseId.IsRockets checks.
    /// </summary>
    public class RocketPack
    {
        public string purchaseId;
        public int numRockets;

        public RocketPack(string purchaseId, int numRockets)
        {
            this.purchaseId = purchaseId;
            this.numRockets = numRockets;
        }

        /// <summary>
        /// Copies both fields, so a copy can be changed without touching the shared static pack it
        /// came from.
        /// </summary>
        public RocketPack(RocketPack other) : this(other.purchaseId, other.numRockets)
        {
        }
    }

    public class TimeExtenderPack
    {
        public string purchaseId;
        public int numTimeExtenders;

        public TimeExtenderPack(string purchaseId, int numTimeExtenders)
        {
            this.purchaseId = purchaseId;
            this.numTimeExtenders = numTimeExtenders;
        }

        public TimeExtenderPack(TimeExtenderPack other) : this(other.purchaseId, other.numTimeExtenders)
        {
        }
    }

    /// <summary>
    /// The time packs' ids carry the "time." prefix that PurchaseId.IsTimeExtender checks, and the
    /// titles start empty.
    /// </summary>
    public class PvpTests
    {
        public TimeExtenderPack timeExtenderPackSmall = new TimeExtenderPack("time.5", 5);
        public TimeExtenderPack timeExtenderPackMedium = new TimeExtenderPack("time.20", 20);
        public TimeExtenderPack timeExtenderPackLarge = new TimeExtenderPack("time.60", 60);
        public string timeExtenderPopupTitle = string.Empty;
        public string timeExtenderPopupRefillTitle = string.Empty;
    }

    /// <summary>
    /// These packs are static and shared, so changing a field here changes it for every reader;
    /// take a copy with the copy constructor to change one pack locally.
    /// </summary>
    public static RocketPack rocketPackSmall = new RocketPack("rockets.10", 10);
    public static RocketPack rocketPackMedium = new RocketPack("rockets.50", 50);
    public static RocketPack rocketPackLarge = new RocketPack("rockets.150", 150);
    public static PvpTests pvp = new PvpTests();
}
