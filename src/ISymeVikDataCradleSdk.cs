using System;

namespace SymeVik.DataCradle.BusSdk;

/// <summary>
/// Defines an interface for interacting with the SymeVik Data Cradle SDK.
/// </summary>
public interface ISymeVikDataCradleSdk : IDisposable
{
    /// <summary>
    /// Represents an instance of the IPublish interface used for publishing data.
    /// </summary>
    /// <returns>An instance of the IPublish interface.</returns>
    IPublish Publisher { get; }

    /// <summary>
    /// Represents a read-only property of type ISubscribe.
    /// This property returns an instance of an object that implements the ISubscribe interface.
    /// </summary>
    ISubscribe Subscriber { get; }
}
