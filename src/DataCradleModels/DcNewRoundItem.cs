using System.Text;
using SymeVik.DataCradle.BusSdk.Helpers;

namespace SymeVik.DataCradle.BusSdk.DataCradleModels;

/// <summary>
/// On a new round of cards being dealt
/// </summary>
public record DcNewRoundItem : DcBaseRecord
{
    /// <summary>
    /// Unique Deck ID, used to indetify the unique shoe, by mixed set of cards to be dealt
    /// </summary>
    public long ShoeDeckId { get; set; }

    // Message Type 'CasinoBlackjackNewRoundItem'
    internal const string MessageType = "CasinoBlackjackNewRoundItem";
        
    /// <summary>
    /// The "newround" segment together with the cleaned table name forms the topic that
    /// SubscribeNewRound binds to.
    /// </summary>
    internal const string RoutingKeyPattern = "casino.blackjack.{0}.newround";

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
        sb.Append("DcNewRoundItem");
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
            
        // ShoeDeckId is the only field of its own; the base fields print ahead of it.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("ShoeDeckId = ");
        builder.Append(ShoeDeckId.ToString());
        return true;
    }
    #endregion
}
