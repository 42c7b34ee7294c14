using System;
using System.Text;
using SymeVik.DataCradle.BusSdk.Helpers;

namespace SymeVik.DataCradle.BusSdk.DataCradleModels;

/// <summary>
/// Info Send to bus.  Unique shoe with mixed decks for cards to be drawn.
/// </summary>
public record DcLiveInfoItem : DcBaseRecord
{
    /// <summary>
    /// Shoe up time
    /// </summary>
    public TimeSpan ShoeUpTime { get; init; }


    /// <summary>
    /// Current shoe time
    /// </summary>
    public TimeSpan CurrentShoeTime { get; init; }

    /// <summary>
    /// How Many cards have been drawn
    /// </summary>
    public int CardsDrawn { get; init; }

    /// <summary>
    /// How many cards to be drawn
    /// </summary>
    public int CardsRemaining { get; init; }

    /// <summary>
    /// How many rounds played?
    /// </summary>
    public int RoundCount { get; init; }
    /// <summary>
    /// Ip Address
    /// </summary>
    public string IpAddress { get; set; } = string.Empty;

    // Message Type 'CasinoBlackjackShoeInfoItem'
    internal const string MessageType = "CasinoBlackjackShoeInfoItem";
        
    /// <summary>
    /// The "liveness" segment marks periodic shoe info; subscribers bind per table or with "*" for
    /// all tables.
    /// </summary>
    internal const string RoutingKeyPattern = "casino.blackjack.{0}.liveness";

    /// <summary>
    /// Message Routing Key, later used to create the Published Topic
    /// </summary>
    /// <returns></returns>
    internal string GenerateRoutingKey()
    {
        return string.Format(RoutingKeyPattern, RoutingHelpers.RouteKeyClean(TableName));
    }

    /// <summary>
    /// Message Type, used to compose RoutingKey Used on Listener Subscribe to handle incoming messages by Routing Key
    /// </summary>
    /// <returns>message type string</returns>
    internal override string GetMessageType()
    {
        return MessageType;
    }

    #region Records Play Nice Section

    /// <summary>
    /// Serious this up with this override
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("DcLiveInfoItem");
        sb.Append(" { ");
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    // Printer Function
    /// <summary>
    /// Used to Print the fields in ToString()
    /// </summary>
    /// <param name="builder"></param>
    /// <returns></returns>
    protected override bool PrintMembers(StringBuilder builder) {
            
        // The base fields come first and are followed by a comma only if the base printed any.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("ShoeUpTime = ");
        // TimeSpan.ToString gives the constant "c" format, for example 1.02:03:04 for one day, two
        // hours, three minutes and four seconds.
        builder.Append(ShoeUpTime.ToString());
        builder.Append(", CurrentShoeTime = ");
        builder.Append(CurrentShoeTime.ToString());
        builder.Append(", CardsDrawn = ");
        builder.Append(CardsDrawn.ToString());
        builder.Append(", CardsRemaining = ");
        builder.Append(CardsRemaining.ToString());
        builder.Append(", RoundCount = ");
        builder.Append(RoundCount.ToString());
        builder.Append(", IpAddress = ");
        // IpAddress has a public setter, unlike the init-only fields, so it can change after the
        // record is built and between two prints.
        builder.Append(IpAddress);
        return true;
    }
    #endregion
}
