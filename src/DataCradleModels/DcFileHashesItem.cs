using System;
using System.Text;
using SymeVik.DataCradle.BusSdk.Helpers;

namespace SymeVik.DataCradle.BusSdk.DataCradleModels;

/// <summary>
/// File Hashes for a Casino Blackjack Dll package
/// </summary>
public record DcFileHashesItem : DcBaseRecord
{
    /// <summary>
    /// File Name and Hash
    /// </summary>
    public DcFileHashInfo[] FileHashes { get; init; } = Array.Empty<DcFileHashInfo>();

    /// <summary>
    /// Version of Data Cradle that sent this message
    /// </summary>
    public string DataCradleVersion { get; init; } = string.Empty;

    // Message Type 'ShoeFileHashes'
    internal const string MessageType = "ShoeFileHashes";

    /// <summary>
    /// The last segment "filehash" picks out these messages; the table name fills {0} after
    /// cleaning.
    /// </summary>
    internal const string RoutingKeyPattern = "casino.blackjack.{0}.filehash";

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
        // This type string is "ShoeFileHashes", not the "CasinoBlackjack..." form the other items
        // use, so a receiver matching on it must use this exact value.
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
        sb.Append("DcFileHashesItem");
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
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("FileHashes = ");
        // An array has no content-aware ToString, so this prints the array type name rather than
        // each DcFileHashInfo; print the entries one by one if their contents are needed.
        builder.Append(FileHashes);
        builder.Append(", DataCradleVersion = ");
        builder.Append(DataCradleVersion);
        return true;
    }
    #endregion
}

/// <summary>
/// Hash Info Item
/// </summary>
public record DcFileHashInfo
{
    /// <summary>
    /// File Name
    /// </summary>
    public string FileName { get; init; } = string.Empty;

    /// <summary>
    /// File Hash
    /// </summary>
    public string FileHash { get; init; } = string.Empty;

    /// <summary>
    /// Hash Type
    /// </summary>
    public string HashType { get; init; } = string.Empty;

    /// <summary>
    /// Default ctor
    /// </summary>
    public DcFileHashInfo()
    {
    }

    /// <summary>
    /// ctor with parameters
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="fileHash"></param>
    /// <param name="hashType"></param>
    public DcFileHashInfo(string fileName, string fileHash, string hashType)
    {
        // The parameters are assigned without checks, so a null argument replaces the empty-string
        // default and prints as nothing.
        FileName = fileName;
        FileHash = fileHash;
        HashType = hashType;
    }

    #region Records Play Nice Section

    /// <summary>
    /// Serious this up with this override
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("DcFileHashInfo");
        sb.Append(" { ");
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Used to Print the fields in ToString()
    /// </summary>
    /// <param name="builder"></param>
    /// <returns></returns>
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // This guards against stack overflow if printing recurses deeply, mirroring what the
        // compiler generates for record printers.
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();

        // DcFileHashInfo has no base record, so there is no leading base call and no comma check
        // here.
        builder.Append("FileName = ");
        builder.Append(FileName);
        builder.Append(", FileHash = ");
        builder.Append(FileHash);
        builder.Append(", HashType = ");
        builder.Append(HashType);
        return true;
    }
    #endregion
}
