namespace SymeVik.DataCradle.BusSdk.DataCradleModels;

/// <summary>
/// Ranks of cards
/// </summary>
public enum DcCardsRank
{
    /// <summary>
    /// No Card
    /// </summary>
    None,

    /// <summary>
    /// Ace
    /// </summary>
    Ace,

    /// <summary>
    /// C2
    /// </summary>
    C2,

    /// <summary>
    /// C3
    /// </summary>
    C3,

    /// <summary>
    /// C4
    /// </summary>
    C4,

    /// <summary>
    /// C5
    /// </summary>
    C5,

    /// <summary>
    /// C6
    /// </summary>
    C6,

    /// <summary>
    /// C7
    /// </summary>
    C7,

    /// <summary>
    /// C8
    /// </summary>
    C8,

    /// <summary>
    /// C9
    /// </summary>
    C9,

    /// <summary>
    /// C10
    /// </summary>
    C10,

    /// <summary>
    /// Jack 
    /// </summary>
    Jack,

    /// <summary>
    /// Queen 
    /// </summary>
    Queen,

    /// <summary>
    /// King 
    /// </summary>
    King
}
