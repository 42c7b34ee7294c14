using System.Text;
using SymeVik.DataCradle.BusSdk.Helpers;

namespace SymeVik.DataCradle.BusSdk.DataCradleModels;

/// <summary>
/// Error in a casino blackjack games
/// </summary>
public record DcErrorItem : DcBaseRecord
{
    /// <summary>
    /// Error Code
    /// </summary>
    public int ErrorCode { get; init; }

    /// <summary>
    /// Error Message
    /// </summary>
    public string ErrorMessage { get; init; } = string.Empty;


    // Message Type 'CasinoBlackjackErrorItem'
    internal const string MessageType = "CasinoBlackjackErrorItem";
        
    /// <summary>
    /// Same per-table pattern as the other items; only the last segment "error" tells listeners
    /// this is an error event.
    /// </summary>
    internal const string RoutingKeyPattern = "casino.blackjack.{0}.error";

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
        // The type name is written by hand, so renaming the record does not change this text.
        StringBuilder sb = new StringBuilder();
        sb.Append("DcErrorItem");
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
            
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("ErrorCode = ");
        builder.Append(ErrorCode.ToString());
        builder.Append(", ErrorMessage = ");
        builder.Append(ErrorMessage);
        return true;
    }
    #endregion
}
