using System.Text;
using SymeVik.DataCradle.BusSdk.Helpers;

namespace SymeVik.DataCradle.BusSdk.DataCradleModels;

/// <summary>
///  Card drawn from the shoe in casino blackjack games
/// </summary>
public record DcCardDrawnItem : DcBaseRecord
{
    /// <summary>
    /// Burn Card
    /// </summary>
    public bool BurnCard { get; set; }
    /// <summary>
    /// Char
    /// </summary>
    public char CardRank { get; set; }
    /// <summary>
    /// Suite
    /// </summary>
    public char CardSuit { get; set; }
    /// <summary>
    /// Count of cards
    /// </summary>
    public int CardCount { get; set; }
    /// <summary>
    /// DeckUniqueId
    /// </summary>
    public long ShoeDeckId { get; set; }
    /// <summary>
    /// Card Draw Speed in Ms
    /// </summary>
    public long CardDrawSpeedMs { get; set; }
    /// <summary>
    /// How many Cards left in Shoe
    /// </summary>
    public int CardsRemaining { get; set; }

    // Message Type 'CasinoBlackjackDrawItem'
    internal const string MessageType = "CasinoBlackjackDrawItem";

    /// <summary>
    /// The {0} slot takes the cleaned table name, so one table publishes to a topic like
    /// "casino.blackjack.&lt;table&gt;.carddraw" and a subscriber passing "*" matches every table's
    /// card draws.
    /// </summary>
    internal const string RoutingKeyPattern = "casino.blackjack.{0}.carddraw";

    /// <summary>
    /// Message Routing Key, later used to create the Published Topic
    /// </summary>
    /// <returns></returns>
    internal string GenerateRoutingKey()
    {
        // TableName comes from DcBaseRecord and is passed through RouteKeyClean so its characters
        // fit the dotted routing key.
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

    #region Helper Extensions

    /// <summary>
    /// Gets the Card rank for the drawn card.
    /// </summary>
    /// <returns>Card rank</returns>
    public DcCardsRank GetCardRank()
    {
        // The raw char is kept on the wire; the enum is only worked out here, so senders and
        // receivers agree on the char, not on the enum numbering.
        return CardValueConverter.GetCardRank(CardRank);
    }

    /// <summary>
    /// Gets the Card Suit for the drawn card.
    /// </summary>
    /// <returns>Card suit</returns>
    public DcCardSuit GetCardSuit()
    {
        return CardValueConverter.GetCardSuit(CardSuit);
    }
    #endregion
        
    #region Records Play Nice Section

    /// <summary>
    /// Serious this up with this override
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("DcCardDrawnItem");
        sb.Append(" { ");
        // PrintMembers returns true after writing at least one member, and the extra space keeps
        // the closing brace apart, giving "DcCardDrawnItem { ... }".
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
            
        // The base members print first; the comma is added only when the base wrote something, so
        // the list never starts with a separator.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("BurnCard = ");
        builder.Append(BurnCard.ToString());
        builder.Append(", CardRank = ");
        builder.Append(CardRank.ToString());
        builder.Append(", CardSuit = ");
        builder.Append(CardSuit.ToString());
        builder.Append(", CardCount = ");
        builder.Append(CardCount.ToString());
        builder.Append(", ShoeDeckId = ");
        builder.Append(ShoeDeckId.ToString());
        builder.Append(", CardDrawSpeedMs = ");
        builder.Append(CardDrawSpeedMs.ToString());
        builder.Append(", CardsRemaining = ");
        builder.Append(CardsRemaining.ToString());
        return true;
    }
    #endregion
}
