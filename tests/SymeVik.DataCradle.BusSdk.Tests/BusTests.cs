using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RabbitMQ.Client;
using SymeVik.DataCradle.BusSdk.DataCradleModels;
using Xunit;

namespace SymeVik.DataCradle.BusSdk.Tests;

/// <summary>
/// Publishes through the SDK to the broker named by DATACRADLE_AMQP_URI and reads the records back
/// through its subscriber; each test has an exchange of its own.
/// </summary>
public class BusTests
{
    private static readonly string AmqpUri =
        Environment.GetEnvironmentVariable("DATACRADLE_AMQP_URI") ?? "amqp://guest:guest@localhost:5672/";

    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    private static readonly DateTime Now = DateTime.UtcNow;

    private static async Task<T> RoundTrip<T>(string exchange, Action<ISubscribe, Func<T, Task>> subscribe, Action<IPublish> publish)
    {
        using var sdk = SymeVikDataCradleSdkFactory.CreateSdk(AmqpUri, exchange);
        var received = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        subscribe(sdk.Subscriber, item => { received.TrySetResult(item); return Task.CompletedTask; });
        sdk.Subscriber.Ready();
        publish(sdk.Publisher);
        return await received.Task.WaitAsync(Wait);
    }

    [Fact]
    public void CreateSdkConnectsToBrokerAndThrowsWhereNoneListens()
    {
        using (SymeVikDataCradleSdkFactory.CreateSdk(AmqpUri, "datacradle.test.connect"))
        {
        }
        var nobody = new UriBuilder(AmqpUri) { Port = 1 }.Uri.ToString();
        Assert.ThrowsAny<Exception>(() => SymeVikDataCradleSdkFactory.CreateSdk(nobody, "datacradle.test.connect"));
    }

    [Fact]
    public async Task CardDrawnReachesSubscriber()
    {
        var sent = new DcCardDrawnItem
        {
            TableName = "T1", DateTimeUtc = Now, BurnCard = true, CardRank = 'q', CardSuit = 'h',
            CardCount = 3, ShoeDeckId = 42, CardDrawSpeedMs = 120, CardsRemaining = 300
        };
        var got = await RoundTrip<DcCardDrawnItem>("datacradle.test.carddrawn",
            (s, cb) => s.SubscribeCardDrawn(cb), p => p.PublishCardDrawn(sent));
        Assert.Equal(sent, got);
    }

    [Fact]
    public async Task StartOfShoeReachesSubscriber()
    {
        var sent = new DcStartOfShoeItem { TableName = "T1", DateTimeUtc = Now, DeckCount = 8, ShoeDeckId = 7 };
        var got = await RoundTrip<DcStartOfShoeItem>("datacradle.test.startofshoe",
            (s, cb) => s.SubscribeStartOfShoe(cb), p => p.PublishStartOfShoe(sent));
        Assert.Equal(sent, got);
    }

    [Fact]
    public async Task NewRoundReachesSubscriber()
    {
        var sent = new DcNewRoundItem { TableName = "T1", DateTimeUtc = Now, ShoeDeckId = 9 };
        var got = await RoundTrip<DcNewRoundItem>("datacradle.test.newround",
            (s, cb) => s.SubscribeNewRound(cb), p => p.PublishNewRound(sent));
        Assert.Equal(sent, got);
    }

    [Fact]
    public async Task BootReachesSubscriber()
    {
        var sent = new DcBootItem
        {
            TableName = "T1", DateTimeUtc = Now, DataCradleVersion = "1.2.3",
            MacAddress = "00:11:22:33:44:55", IpAddress = "localhost"
        };
        var got = await RoundTrip<DcBootItem>("datacradle.test.boot",
            (s, cb) => s.SubscribeCradleBoot(cb), p => p.PublishCradleBoot(sent));
        Assert.Equal(sent, got);
    }

    [Fact]
    public async Task LiveInfoReachesSubscriber()
    {
        var sent = new DcLiveInfoItem
        {
            TableName = "T1", DateTimeUtc = Now, ShoeUpTime = TimeSpan.FromHours(5),
            CurrentShoeTime = TimeSpan.FromMinutes(12), CardsDrawn = 40, CardsRemaining = 376,
            RoundCount = 6, IpAddress = "localhost"
        };
        var got = await RoundTrip<DcLiveInfoItem>("datacradle.test.liveinfo",
            (s, cb) => s.SubscribeCradleInfo(cb), p => p.PublishCradleInfo(sent));
        Assert.Equal(sent, got);
    }

    [Fact]
    public async Task FileHashesReachSubscriber()
    {
        var sent = new DcFileHashesItem
        {
            TableName = "T1", DateTimeUtc = Now, DataCradleVersion = "1.2.3",
            FileHashes = new[] { new DcFileHashInfo("cradle.dll", "ab12", "SHA256"), new DcFileHashInfo("reader.dll", "cd34", "SHA256") }
        };
        var got = await RoundTrip<DcFileHashesItem>("datacradle.test.filehashes",
            (s, cb) => s.SubscribeCradleHashes(cb), p => p.PublishCradleFileHashes(sent));
        Assert.Equal(sent.FileHashes, got.FileHashes);
        Assert.Equal(sent with { FileHashes = got.FileHashes }, got);
    }

    [Fact]
    public async Task ErrorReachesSubscriber()
    {
        var sent = new DcErrorItem { TableName = "T1", DateTimeUtc = Now, ErrorCode = 17, ErrorMessage = "reader lost" };
        var got = await RoundTrip<DcErrorItem>("datacradle.test.error",
            (s, cb) => s.SubscribeCradleError(cb), p => p.PublishCradleError(sent));
        Assert.Equal(sent, got);
    }

    [Fact]
    public async Task NamedQueueKeepsEventsForALaterSubscriber()
    {
        const string exchange = "datacradle.test.namedqueue";
        var queue = "datacradle.test.named." + Guid.NewGuid().ToString("N");
        try
        {
            using (var first = SymeVikDataCradleSdkFactory.CreateSdk(AmqpUri, exchange))
            {
                first.Subscriber.SubscribeNewRound(_ => Task.CompletedTask, queueName: queue);
                first.Subscriber.Ready();
            }
            var sent = new DcNewRoundItem { TableName = "T1", DateTimeUtc = Now, ShoeDeckId = 5 };
            using (var cradle = SymeVikDataCradleSdkFactory.CreateSdk(AmqpUri, exchange))
            {
                cradle.Publisher.PublishNewRound(sent);
            }
            var got = await RoundTrip<DcNewRoundItem>(exchange,
                (s, cb) => s.SubscribeNewRound(cb, queueName: queue), _ => { });
            Assert.Equal(sent, got);
        }
        finally
        {
            using var connection = new ConnectionFactory { Uri = new Uri(AmqpUri) }.CreateConnection();
            using var channel = connection.CreateModel();
            channel.QueueDelete(queue);
        }
    }

    [Fact]
    public async Task TableSubscriptionGetsOnlyItsOwnTable()
    {
        using var sdk = SymeVikDataCradleSdkFactory.CreateSdk(AmqpUri, "datacradle.test.table");
        var own = new ConcurrentQueue<DcNewRoundItem>();
        var all = new ConcurrentQueue<DcNewRoundItem>();
        var ownReceived = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        var allReceived = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        sdk.Subscriber.SubscribeNewRound(item => { own.Enqueue(item); ownReceived.TrySetResult(); return Task.CompletedTask; }, "Pit.2/A");
        sdk.Subscriber.SubscribeNewRound(item =>
        {
            all.Enqueue(item);
            if (all.Count == 2) allReceived.TrySetResult();
            return Task.CompletedTask;
        });
        sdk.Subscriber.Ready();
        // The other table goes first: were it routed to the "Pit.2/A" queue, it would arrive there first.
        sdk.Publisher.PublishNewRound(new DcNewRoundItem { TableName = "Pit.3", ShoeDeckId = 3 });
        sdk.Publisher.PublishNewRound(new DcNewRoundItem { TableName = "Pit.2/A", ShoeDeckId = 2 });
        await Task.WhenAll(ownReceived.Task, allReceived.Task).WaitAsync(Wait);
        Assert.Equal(new[] { "Pit.2/A" }, own.Select(item => item.TableName));
        Assert.Equal(new[] { "Pit.3", "Pit.2/A" }, all.Select(item => item.TableName));
    }

    [Fact]
    public async Task MessageWithoutTypeIsDiscardedWithoutFault()
    {
        var faults = new ConcurrentQueue<Exception>();
        var sent = new DcCardDrawnItem { TableName = "T1", DateTimeUtc = Now, CardRank = 'a', CardSuit = 's' };
        var got = await RoundTrip<DcCardDrawnItem>("datacradle.test.untyped", (s, cb) =>
        {
            // The consumer's exceptions surface only as CallbackException on the subscriber's channel.
            var channel = (IModel)s.GetType().GetField("_channel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
            channel.CallbackException += (_, e) => faults.Enqueue(e.Exception);
            s.SubscribeCardDrawn(cb);
        }, p =>
        {
            // Deliveries are handled in order, so the untyped one is done with before the typed one arrives.
            p.Publish(sent.GenerateRoutingKey(), sent with { CardCount = 1 });
            p.PublishCardDrawn(sent);
        });
        Assert.Equal(sent, got);
        Assert.Empty(faults);
    }
}
