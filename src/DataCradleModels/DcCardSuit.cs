namespace SymeVik.DataCradle.BusSdk.DataCradleModels;

/// <summary>
/// Card Suits
/// </summary>
public enum DcCardSuit
{
    /// <summary>
    /// None
    /// </summary>
    None,

    /// <summary>
    /// Clubs
    /// ♣
    /// </summary>
    Club,

    /// <summary>
    /// Diamonds
    /// ♦
    /// </summary>
    Diamond,

    /// <summary>
    /// Hearts
    /// ♥
    /// </summary>
    Heart,

    /// <summary>
    /// Spades
    /// ♠
    /// </summary>
    Spades
}
