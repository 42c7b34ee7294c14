/*
 * Opens one AMQP connection from the given URI and shares it between one Publisher and one
 * Subscriber, each of which opens its own channel on it; SymeVikDataCradleSdkFactory is the public
 * way to build it. Construction connects to the broker and declares the exchange, so it throws if
 * either step fails.
 */
using SymeVik.DataCradle.BusSdk.DataCradleModels;
using RabbitMQ.Client;
using System;

namespace SymeVik.DataCradle.BusSdk
{
    internal class SymeVikDataCradleSdk : ISymeVikDataCradleSdk, IDisposable
    {
        private readonly IConnection _connection;
        public IPublish Publisher { get; private set; }
        public ISubscribe Subscriber { get; private set; }

        public SymeVikDataCradleSdk(string amqpsConnectionString, string exchangeName)
        {
            // Amqps = Amqp over TLS/SSL
            var factory = new ConnectionFactory
            {
                Uri = new Uri(amqpsConnectionString),
                AutomaticRecoveryEnabled = true,
                NetworkRecoveryInterval = TimeSpan.FromSeconds(10),
                DispatchConsumersAsync = true
            };
            _connection = factory.CreateConnection();
            Publisher = new Publisher(_connection, exchangeName);
            Subscriber = new Subscriber(_connection, exchangeName);
        }

        public void Dispose()
        {
            _connection?.Dispose();
        }
    }

    public static class SymeVikDataCradleSdkFactory
    {
        public static ISymeVikDataCradleSdk CreateSdk(string amqpsConnectionString, string exchangeName)
        {
            return new SymeVikDataCradleSdk(amqpsConnectionString, exchangeName);
        }
    }
}
