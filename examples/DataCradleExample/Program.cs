// Plays one data cradle at a table: subscribes to all seven events on every table, publishes one of
// each for its own table and prints what arrives.
// Usage: dotnet run --project examples/DataCradleExample -- <amqp-uri> <exchange> <table>
using System;
using System.Threading;
using System.Threading.Tasks;
using SymeVik.DataCradle.BusSdk;
using SymeVik.DataCradle.BusSdk.DataCradleModels;

if (args.Length != 3)
{
    Console.Error.WriteLine("usage: DataCradleExample <amqp-uri> <exchange> <table>");
    return 2;
}

var (uri, exchange, table) = (args[0], args[1], args[2]);
using var sdk = SymeVikDataCradleSdkFactory.CreateSdk(uri, exchange);
using var allReceived = new CountdownEvent(7);

Task Print(object record)
{
    Console.WriteLine(record);
    allReceived.Signal();
    return Task.CompletedTask;
}

sdk.Subscriber.SubscribeCardDrawn(card =>
{
    Console.WriteLine($"card: {card.GetCardRank()} of {card.GetCardSuit()}");
    return Print(card);
});
sdk.Subscriber.SubscribeStartOfShoe(Print);
sdk.Subscriber.SubscribeNewRound(Print);
sdk.Subscriber.SubscribeCradleBoot(Print);
sdk.Subscriber.SubscribeCradleInfo(Print);
sdk.Subscriber.SubscribeCradleHashes(Print);
sdk.Subscriber.SubscribeCradleError(Print);
sdk.Subscriber.Ready();

var now = DateTime.UtcNow;
var publisher = sdk.Publisher;
publisher.PublishCradleBoot(new DcBootItem { TableName = table, DateTimeUtc = now, DataCradleVersion = "1.0.0", MacAddress = "00:00:00:00:00:00", IpAddress = "localhost" });
publisher.PublishCradleFileHashes(new DcFileHashesItem { TableName = table, DateTimeUtc = now, DataCradleVersion = "1.0.0", FileHashes = new[] { new DcFileHashInfo("cradle.dll", "0f1e2d", "SHA256") } });
publisher.PublishStartOfShoe(new DcStartOfShoeItem { TableName = table, DateTimeUtc = now, DeckCount = 8, ShoeDeckId = 1001 });
publisher.PublishNewRound(new DcNewRoundItem { TableName = table, DateTimeUtc = now, ShoeDeckId = 1001 });
publisher.PublishCardDrawn(new DcCardDrawnItem { TableName = table, DateTimeUtc = now, CardRank = 'a', CardSuit = 's', CardCount = 1, ShoeDeckId = 1001, CardDrawSpeedMs = 95, CardsRemaining = 415 });
publisher.PublishCradleInfo(new DcLiveInfoItem { TableName = table, DateTimeUtc = now, ShoeUpTime = TimeSpan.FromMinutes(30), CurrentShoeTime = TimeSpan.FromMinutes(2), CardsDrawn = 1, CardsRemaining = 415, RoundCount = 1, IpAddress = "localhost" });
publisher.PublishCradleError(new DcErrorItem { TableName = table, DateTimeUtc = now, ErrorCode = 0, ErrorMessage = "none" });

if (!allReceived.Wait(TimeSpan.FromSeconds(10)))
{
    Console.Error.WriteLine($"only {7 - allReceived.CurrentCount} of 7 records arrived");
    return 1;
}
Console.WriteLine("received all 7 records");
return 0;
