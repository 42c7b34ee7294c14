using System.Text;
using SymeVik.DataCradle.BusSdk.Helpers;

namespace SymeVik.DataCradle.BusSdk.DataCradleModels;

/// <summary>
/// Start of Shoe in Casino Blackjack games
/// </summary>
public record DcStartOfShoeItem : DcBaseRecord
{
    /// <summary>
    /// Number of decks
    /// </summary>
    public int DeckCount { get; set; }

    /// <summary>
    /// Deck ID
    /// </summary>
    public long ShoeDeckId { get; set; }

    // Message Type 'CasinoBlackjackStartOfShoeItem'
    internal const string MessageType = "CasinoBlackjackStartOfShoeItem";
        
    /// <summary>
    /// The "startofshoe" segment is the topic SubscribeStartOfShoe listens on; {0} is the cleaned
    /// table name.
    /// </summary>
    internal const string RoutingKeyPattern = "casino.blackjack.{0}.startofshoe";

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
        sb.Append("DcStartOfShoeItem");
        sb.Append(" { ");
        // Returning true from PrintMembers always adds the space before the closing brace.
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
            
        // The comma is written only when the base record printed members, which keeps "DeckCount"
        // from starting with a stray separator.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("DeckCount = ");
        builder.Append(DeckCount.ToString());
        builder.Append(", ShoeDeckId = ");
        builder.Append(ShoeDeckId.ToString());
        return true;
    }
    #endregion
}
