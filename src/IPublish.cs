using SymeVik.DataCradle.BusSdk.DataCradleModels;

namespace SymeVik.DataCradle.BusSdk;

/// <summary>
/// Interface for publishing messages
/// </summary>
public interface IPublish
{
    /// <summary>
    /// Base Publisher method
    /// </summary>
    /// <typeparam name="TMessage"></typeparam>
    /// <param name="routingKey"></param>
    /// <param name="message"></param>
    /// <param name="messageType"></param>
    internal void Publish<TMessage>(string routingKey, TMessage message, string? messageType = null) where TMessage : class;

    /// <summary>
    /// Publish a card drawn message
    /// </summary>
    /// <param name="dcCardDrawnItem"></param>
    internal void PublishCardDrawn(DcCardDrawnItem dcCardDrawnItem);
    /// <summary>
    /// Publish start of shoe
    /// </summary>
    /// <param name="dcStartOfShoeItem"></param>
    internal void PublishStartOfShoe(DcStartOfShoeItem dcStartOfShoeItem);
    /// <summary>
    /// Publish new round
    /// </summary>
    /// <param name="dcNewRoundItem"></param>
    internal void PublishNewRound(DcNewRoundItem dcNewRoundItem);
    /// <summary>
    /// Publish a boot message
    /// </summary>
    /// <param name="shoeBootItem"></param>
    internal void PublishCradleBoot(DcBootItem shoeBootItem);
    /// <summary>
    /// Publish a info message
    /// </summary>
    /// <param name="shoeInfoItem"></param>
    internal void PublishCradleInfo(DcLiveInfoItem shoeInfoItem);
    /// <summary>
    /// Publish a error message
    /// </summary>
    /// <param name="shoeErrorItem"></param>
    internal void PublishCradleError(DcErrorItem shoeErrorItem);

    /// <summary>
    /// Publish file hashes message
    /// </summary>
    /// <param name="shoeFileHashesItem"></param>
    internal void PublishCradleFileHashes(DcFileHashesItem shoeFileHashesItem);
}
