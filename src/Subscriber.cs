/*
 * Receives data cradle records from a topic exchange and hands each one to a typed async callback.
 * Each Subscribe method declares or reuses a queue, gets the QueueManagerWrapper for that queue,
 * and records a routing key to bind plus a callback keyed by the record's MessageType; nothing is
 * bound or consumed yet. Ready then binds every pending key and starts one auto-acknowledging
 * consumer per queue, which looks up the callback by the AMQP type property and deserializes the
 * body into the registered record type. Subscriptions should therefore be made before Ready; keys
 * added later stay unbound until Ready runs again, and each Ready call starts another consumer on
 * every queue.
 */
using MessagePack;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using SymeVik.DataCradle.BusSdk.DataCradleModels;
using SymeVik.DataCradle.BusSdk.Helpers;

namespace SymeVik.DataCradle.BusSdk
{
    internal class Subscriber : ISubscribe, IDisposable
    {
        private readonly IModel _channel;
        private readonly string _exchangeName;
        /// <summary>
        /// Caches named queues so that a repeated name yields the same QueueDeclareOk instance,
        /// which then finds the same wrapper in _registeredQueues.
        /// </summary>
        private readonly ConcurrentDictionary<string, QueueDeclareOk> _namedQueues = new ConcurrentDictionary<string, QueueDeclareOk>();
        private ConcurrentDictionary<QueueDeclareOk, QueueManagerWrapper> _registeredQueues =
            new ConcurrentDictionary<QueueDeclareOk, QueueManagerWrapper>();

        private static readonly MessagePackSerializerOptions MsgPackOptions =
            MessagePackSerializerOptions.Standard.WithResolver(MessagePack.Resolvers.ContractlessStandardResolver.Instance);

        private static readonly TimeSpan DefaultMessageRetention = TimeSpan.FromDays(7);
        private static readonly TimeSpan DefaultQueueRetention = TimeSpan.FromDays(14);
        /// <summary>
        /// In milliseconds these are 604,800,000 for x-message-ttl, after which a queued message is
        /// dropped, and 1,209,600,000 for x-expires, after which the broker deletes a queue that
        /// has gone unused.
        /// </summary>
        private static readonly Dictionary<string, object> QueueDefaults = new Dictionary<string, object>
        {
            { "x-message-ttl", (long)DefaultMessageRetention.TotalMilliseconds }, // 7-day message TTL
            { "x-expires", (long)DefaultQueueRetention.TotalMilliseconds},        // 14-day queue lifetime
        };

        public Subscriber(IConnection connection, string exchangeName)
        {
            _channel = connection.CreateModel();
            _exchangeName = exchangeName;
        }

        public void Dispose()
        {
            _channel?.Dispose();
        }

        protected QueueDeclareOk DeclareQueue(string queueName = null)
        {
            QueueDeclareOk queue;
            if (queueName == null || string.IsNullOrWhiteSpace(queueName))
            {
                // The parameterless declare asks the broker for a server-named, non-durable,
                // exclusive, auto-delete queue, so each call without a name creates a separate
                // queue and a separate wrapper.
                queue = _channel.QueueDeclare();
            }
            else
            {
                // A named queue is durable and carries the retention arguments; if it already
                // exists on the broker with other arguments, the declaration is rejected.
                queue = _namedQueues.GetOrAdd(queueName, k =>
                    _channel.QueueDeclare(queueName,
                        durable: true, exclusive: false,
                        autoDelete: false,
                        arguments: QueueDefaults));
            }
            return queue;
        }

        public void SubscribeCardDrawn(Func<DcCardDrawnItem, Task> callback, string tableName = "*", string queueName = null)
        {
            var queue = DeclareQueue(queueName);
            // GetOrAdd builds the new wrapper eagerly, but when a wrapper already exists for the
            // queue it returns that one and the new one is discarded.
            var queueManager = _registeredQueues.GetOrAdd(queue, new QueueManagerWrapper(_channel, _exchangeName, queue));
            // "*" matches any single table segment; any other table name is cleaned as the publisher
            // cleans it.
            var routingKey = $"casino.blackjack.{TableSegment(tableName)}.carddraw";
            queueManager.RegisterCallback(typeof(DcCardDrawnItem), routingKey, DcCardDrawnItem.MessageType, o => callback((DcCardDrawnItem)o));
        }

        public void SubscribeStartOfShoe(Func<DcStartOfShoeItem, Task> callback, string tableName = "*", string queueName = null)
        {
            var queue = DeclareQueue(queueName);
            var queueManager = _registeredQueues.GetOrAdd(queue, new QueueManagerWrapper(_channel, _exchangeName, queue));
            var routingKey = $"casino.blackjack.{TableSegment(tableName)}.startofshoe";
            queueManager.RegisterCallback(typeof(DcStartOfShoeItem), routingKey, DcStartOfShoeItem.MessageType, o => callback((DcStartOfShoeItem)o));
        }

        public void SubscribeNewRound(Func<DcNewRoundItem, Task> callback, string tableName = "*", string queueName = null)
        {
            var queue = DeclareQueue(queueName);
            var queueManager = _registeredQueues.GetOrAdd(queue, new QueueManagerWrapper(_channel, _exchangeName, queue));
            var routingKey = $"casino.blackjack.{TableSegment(tableName)}.newround";
            queueManager.RegisterCallback(typeof(DcNewRoundItem), routingKey, DcNewRoundItem.MessageType, o => callback((DcNewRoundItem)o));
        }

        public void SubscribeCradleBoot(Func<DcBootItem, Task> callback, string tableName = "*", string queueName = null)
        {
            var queue = DeclareQueue(queueName);
            var queueManager = _registeredQueues.GetOrAdd(queue, new QueueManagerWrapper(_channel, _exchangeName, queue));
            var routingKey = $"casino.blackjack.{TableSegment(tableName)}.bootup";
            queueManager.RegisterCallback(typeof(DcBootItem), routingKey, DcBootItem.MessageType, o => callback((DcBootItem)o));
        }

        public void SubscribeCradleInfo(Func<DcLiveInfoItem, Task> callback, string tableName = "*", string queueName = null)
        {
            var queue = DeclareQueue(queueName);
            var queueManager = _registeredQueues.GetOrAdd(queue, new QueueManagerWrapper(_channel, _exchangeName, queue));
            var routingKey = $"casino.blackjack.{TableSegment(tableName)}.liveness";
            queueManager.RegisterCallback(typeof(DcLiveInfoItem), routingKey, DcLiveInfoItem.MessageType, o => callback((DcLiveInfoItem)o));
        }

        public void SubscribeCradleHashes(Func<DcFileHashesItem, Task> callback, string tableName = "*", string queueName = null)
        {
            var queue = DeclareQueue(queueName);
            var queueManager = _registeredQueues.GetOrAdd(queue, new QueueManagerWrapper(_channel, _exchangeName, queue));
            var routingKey = $"casino.blackjack.{TableSegment(tableName)}.filehash";
            queueManager.RegisterCallback(typeof(DcFileHashesItem), routingKey, DcFileHashesItem.MessageType, o => callback((DcFileHashesItem)o));
        }

        public void SubscribeCradleError(Func<DcErrorItem, Task> callback, string tableName = "*", string queueName = null)
        {
            var queue = DeclareQueue(queueName);
            var queueManager = _registeredQueues.GetOrAdd(queue, new QueueManagerWrapper(_channel, _exchangeName, queue));
            var routingKey = $"casino.blackjack.{TableSegment(tableName)}.error";
            queueManager.RegisterCallback(typeof(DcErrorItem), routingKey, DcErrorItem.MessageType, o => callback((DcErrorItem)o));
        }

        /// <summary>
        /// Only the exact string "*" passes through as a wildcard; anything else is cleaned, so
        /// "Table.1" becomes "table_1" and null becomes "na", matching the publisher's key.
        /// </summary>
        private static string TableSegment(string tableName) =>
            tableName == "*" ? tableName : RoutingHelpers.RouteKeyClean(tableName);

        public void Ready()
        {
            foreach (var q in _registeredQueues)
            {
                q.Value.Ready();
            }
        }

        /// <summary>
        /// Holds the subscriptions for one queue: the pending routing keys to bind and the
        /// callbacks keyed by message type, all on the shared channel.
        /// </summary>
        private class QueueManagerWrapper
        {
            private readonly Dictionary<string, CallbackWrapper> _registeredCallbacks;
            private readonly ConcurrentQueue<string> _registeredRoutingKeys;

            public QueueManagerWrapper(IModel channel, string exchangeName, QueueDeclareOk queue)
            {
                Channel = channel;
                ExchangeName = exchangeName;
                Queue = queue;
                _registeredCallbacks = new Dictionary<string, CallbackWrapper>();
                _registeredRoutingKeys = new ConcurrentQueue<string>();
            }

            private IModel Channel { get; }

            private string ExchangeName { get; }

            private QueueDeclareOk Queue { get; }

            public void RegisterCallback(Type dataType, string routingKey, string applicationMessageType, Func<object, Task> callback)
            {
                var wrapper = new CallbackWrapper(dataType, callback);
                // A second registration of the same message type on this queue replaces the first
                // callback, while both routing keys are still bound; for example, two card-draw
                // subscriptions on one named queue for tables "t1" and "t2" deliver both tables'
                // draws to the second callback only.
                _registeredCallbacks[applicationMessageType] = wrapper;
                _registeredRoutingKeys.Enqueue(routingKey);
            }

            public void Ready()
            {
                // Dequeuing empties the pending list, so a later Ready binds only the keys
                // registered since.
                while (_registeredRoutingKeys.TryDequeue(out var routingKey))
                {
                    Channel.QueueBind(Queue.QueueName, ExchangeName, routingKey);
                }

                // This async consumer requires DispatchConsumersAsync on the connection factory,
                // which SymeVikDataCradleSdk sets.
                var consumer = new AsyncEventingBasicConsumer(Channel);
                consumer.Received += async (_, ea) =>
                {
                    // Messages with no type, or whose type has no registered callback, are
                    // acknowledged and discarded, because consumption uses auto-ack.
                    if (ea.BasicProperties.Type != null && _registeredCallbacks.TryGetValue(ea.BasicProperties.Type, out var wrapper))
                    {
                        await wrapper.InvokeAsync(ea.Body).ConfigureAwait(false);
                    }
                };
                // With autoAck true, the broker treats each message as handled once it is sent, so
                // an exception in deserialization or in a callback does not lead to redelivery.
                Channel.BasicConsume(Queue.QueueName, true, consumer);
            }

            private string DeclareQueue(string queueName = null)
            {
                string resultingQueueName;
                if (string.IsNullOrWhiteSpace(queueName))
                {
                    resultingQueueName = Channel.QueueDeclare().QueueName;
                }
                else
                {
                    resultingQueueName = Channel.QueueDeclare(queueName, true, false, false, QueueDefaults).QueueName;
                }
                return resultingQueueName;
            }
        }

        /// <summary>
        /// Pairs one registered record type with its callback, which the Subscribe methods wrap
        /// with a cast from object.
        /// </summary>
        private class CallbackWrapper
        {
            private Type _dataType;
            private Func<object, Task> _callback;

            public CallbackWrapper(Type dataType, Func<object, Task> callback)
            {
                _dataType = dataType;
                _callback = callback;
            }

            public async Task InvokeAsync(ReadOnlyMemory<byte> body)
            {
                // Deserializes with the same contractless options the publisher uses; a body that
                // does not fit the type throws out of the Received handler.
                var message = MessagePackSerializer.Deserialize(_dataType, body, MsgPackOptions);
                // A null result, as from a body that encodes nil, skips the callback.
                if (message == null) return;
                await _callback(message);
            }
        }
    }
}
