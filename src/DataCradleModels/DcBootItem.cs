using SymeVik.DataCradle.BusSdk.Helpers;

namespace SymeVik.DataCradle.BusSdk.DataCradleModels
{
    /// <summary>
    /// Record that represents a boot event - sent after card dispenser app starts and connects to the card reader
    /// </summary>
    public record DcBootItem : DcBaseRecord
    {
        /// <summary>
        /// Shared with the subscriber's boot registration; changing it breaks delivery to existing
        /// consumers.
        /// </summary>
        internal const string MessageType = "CasinoBlackjackBootupItem";
        /// <summary>
        /// The placeholder receives the cleaned table name, for example
        /// "casino.blackjack.t_5.bootup".
        /// </summary>
        internal const string RoutingKeyPattern = "casino.blackjack.{0}.bootup";

        /// <summary>
        /// Current "Version" of Data Cradle
        /// </summary>
        public required string DataCradleVersion { get; init; }
        /// <summary>
        /// MAC Address of the device
        /// </summary>
        public string MacAddress { get; set; }
        /// <summary>
        /// IP Address of the device
        /// </summary>
        public string IpAddress { get; set; }
        
        internal string GenerateRoutingKey()
        {
            return string.Format(
                RoutingKeyPattern,
                RoutingHelpers.RouteKeyClean(TableName));
        }

        internal override string GetMessageType()
        {
            return MessageType;
        }

    }
}
