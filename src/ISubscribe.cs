using System;
using System.Threading.Tasks;
using SymeVik.DataCradle.BusSdk.DataCradleModels;

namespace SymeVik.DataCradle.BusSdk;

/// <summary>
/// Interface for subscribing to various events and messages
/// </summary>
public interface ISubscribe
{
    //Subscribe
    /// <summary>
    /// Forwards messages of type CardDrawn to the callback function for processing.
    /// </summary>
    /// <param name="callback">The function to be called when a CardDrawn message is received.</param>
    /// <param name="tableName">(Optional) The name of the table to subscribe to. Default is "*" (all tables).</param>
    /// <param name="queueName">(Optional) The name of the queue to subscribe to. Default is null.</param>
    void SubscribeCardDrawn(Func<DcCardDrawnItem, Task> callback, string tableName = "*", string? queueName = null);

    /// <summary>
    /// Start of Shoe, read cards and burn values
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="tableName"></param>
    /// <param name="queueName"></param>
    void SubscribeStartOfShoe(Func<DcStartOfShoeItem, Task> callback, string tableName = "*", string? queueName = null);

    /// <summary>
    /// New round with deck ID
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="tableName"></param>
    /// <param name="queueName"></param>
    void SubscribeNewRound(Func<DcNewRoundItem, Task> callback, string tableName = "*", string? queueName = null);

    /// <summary>
    /// Shoe Boot, so you know it's been restarted
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="tableName"></param>
    /// <param name="queueName"></param>
    void SubscribeCradleBoot(Func<DcBootItem, Task> callback, string tableName = "*", string? queueName = null);

    /// <summary>
    /// Send shoe's live info
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="tableName"></param>
    /// <param name="queueName"></param>
    void SubscribeCradleInfo(Func<DcLiveInfoItem, Task> callback, string tableName = "*", string? queueName = null);

    /// <summary>
    /// Send hashes
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="tableName"></param>
    /// <param name="queueName"></param>
    void SubscribeCradleHashes(Func<DcFileHashesItem, Task> callback, string tableName = "*", string? queueName = null);

    /// <summary>
    /// Send error with error code so it can be addressed
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="tableName"></param>
    /// <param name="queueName"></param>
    void SubscribeCradleError(Func<DcErrorItem, Task> callback, string tableName = "*", string? queueName = null);

    /// <summary>
    /// Ready to recieve messages (bind queue to topic and enable consumer)
    /// </summary>
    void Ready();
}
