/*
 * Publishes data cradle records to one topic exchange over a channel it opens on the shared
 * connection. The constructor declares the exchange as a durable topic exchange, so that must
 * succeed before any publish. Each typed method passes the record's own routing key and
 * MessageType constant to Publish, which serializes with MessagePack and sets the AMQP type
 * property that Subscriber dispatches on.
 */
using SymeVik.DataCradle.BusSdk.DataCradleModels;
using MessagePack;
using RabbitMQ.Client;
using System;

namespace SymeVik.DataCradle.BusSdk
{
    internal class Publisher : IPublish, IDisposable
    {
        private readonly IModel _channel;
        private readonly string _exchangeName;

        public Publisher(IConnection connection, string exchangeName)
        {
            _channel = connection.CreateModel();
            _exchangeName = exchangeName;
            // Declaring an existing exchange with the same type and durability is a no-op; if one
            // of this name exists with different settings, the broker rejects the declaration and
            // the constructor throws.
            _channel.ExchangeDeclare(_exchangeName, ExchangeType.Topic, durable: true);
        }

        public void Dispose()
        {
            _channel?.Dispose();
        }

        public void Publish<TMessage>(string routingKey, TMessage message, string messageType = null)
            where TMessage : class
        {
            // The contractless resolver serializes public members by name without attributes on
            // the record types; Subscriber deserializes with the same options, so both must stay
            // in step.
            var mpOption = MessagePackSerializerOptions.Standard.WithResolver(
                MessagePack.Resolvers.ContractlessStandardResolver.Instance);

            var body = MessagePackSerializer.Serialize(message, mpOption);

            // With a blank message type no properties are sent, and Subscriber drops such
            // messages.
            IBasicProperties properties = null;
            if (!string.IsNullOrWhiteSpace(messageType))
            {
                properties = _channel.CreateBasicProperties();
                properties.Type = messageType;
            }

            _channel.BasicPublish(_exchangeName, routingKey, properties, body);
        }

        public void PublishCardDrawn(DcCardDrawnItem dcCardDrawnItem)
        {
            // Each record's MessageType constant is shared with the subscriber's registration, so
            // publisher and subscriber cannot drift apart.
            Publish(dcCardDrawnItem.GenerateRoutingKey(), dcCardDrawnItem, DcCardDrawnItem.MessageType);
        }

        public void PublishStartOfShoe(DcStartOfShoeItem dcStartOfShoeItem)
        {
            Publish(dcStartOfShoeItem.GenerateRoutingKey(), dcStartOfShoeItem, DcStartOfShoeItem.MessageType);
        }

        public void PublishNewRound(DcNewRoundItem dcNewRoundItem)
        {
            Publish(dcNewRoundItem.GenerateRoutingKey(), dcNewRoundItem, DcNewRoundItem.MessageType);
        }

        public void PublishCradleBoot(DcBootItem dcBootItem)
        {
            Publish(dcBootItem.GenerateRoutingKey(), dcBootItem, DcBootItem.MessageType);
        }

        public void PublishCradleInfo(DcLiveInfoItem dcLiveInfoItem)
        {
            Publish(dcLiveInfoItem.GenerateRoutingKey(), dcLiveInfoItem, DcLiveInfoItem.MessageType);
        }

        public void PublishCradleError(DcErrorItem dcErrorItem)
        {
            Publish(dcErrorItem.GenerateRoutingKey(), dcErrorItem, DcErrorItem.MessageType);
        }

        public void PublishCradleFileHashes(DcFileHashesItem dcFileHashesItem)
        {
            Publish(dcFileHashesItem.GenerateRoutingKey(), dcFileHashesItem, DcFileHashesItem.MessageType);
        }
    }
}
