using System;
using SymeVik.DataCradle.BusSdk.DataCradleModels;
using SymeVik.DataCradle.BusSdk.Helpers;
using Xunit;

namespace SymeVik.DataCradle.BusSdk.Tests;

/// <summary>
/// The rules the bus rests on that need no broker: card codes, routing-key cleaning and the
/// hand-written record texts.
/// </summary>
public class RulesTests
{
    [Fact]
    public void CardCodesRoundTripAndCaseMatters()
    {
        foreach (var rank in Enum.GetValues<DcCardsRank>())
        {
            Assert.Equal(rank, CardValueConverter.GetCardRank(CardValueConverter.GetCardRankChar(rank)));
        }
        foreach (var suit in Enum.GetValues<DcCardSuit>())
        {
            Assert.Equal(suit, CardValueConverter.GetCardSuit(CardValueConverter.GetCardSuitChar(suit)));
        }
        Assert.Equal(DcCardsRank.None, CardValueConverter.GetCardRank('A'));
        Assert.Equal(DcCardsRank.None, CardValueConverter.GetCardRank('t'));
        Assert.Equal(DcCardSuit.None, CardValueConverter.GetCardSuit('S'));
        Assert.Equal('0', CardValueConverter.GetCardRankChar(DcCardsRank.None));
        Assert.Equal('0', CardValueConverter.GetCardSuitChar(DcCardSuit.None));
    }

    [Fact]
    public void RouteKeyCleanMakesOneLowerCaseSegment()
    {
        Assert.Equal("pit_2_a_", RoutingHelpers.RouteKeyClean("Pit.2/A*"));
        Assert.Equal("t_", RoutingHelpers.RouteKeyClean("T#"));
        Assert.Equal("na", RoutingHelpers.RouteKeyClean(" "));
    }

    [Fact]
    public void RecordsPrintTheirMembers()
    {
        var at = new DateTime(2026, 12, 13, 10, 30, 0, DateTimeKind.Utc);
        var head = $"TableName = T1, DateTimeUtc = {at}";
        Assert.Equal($"DcCardDrawnItem {{ {head}, BurnCard = False, CardRank = k, CardSuit = s, CardCount = 2, ShoeDeckId = 9, CardDrawSpeedMs = 80, CardsRemaining = 410 }}",
            new DcCardDrawnItem { TableName = "T1", DateTimeUtc = at, CardRank = 'k', CardSuit = 's', CardCount = 2, ShoeDeckId = 9, CardDrawSpeedMs = 80, CardsRemaining = 410 }.ToString());
        Assert.Equal($"DcStartOfShoeItem {{ {head}, DeckCount = 8, ShoeDeckId = 9 }}",
            new DcStartOfShoeItem { TableName = "T1", DateTimeUtc = at, DeckCount = 8, ShoeDeckId = 9 }.ToString());
        Assert.Equal($"DcNewRoundItem {{ {head}, ShoeDeckId = 9 }}",
            new DcNewRoundItem { TableName = "T1", DateTimeUtc = at, ShoeDeckId = 9 }.ToString());
        Assert.Equal($"DcLiveInfoItem {{ {head}, ShoeUpTime = 1.02:03:04, CurrentShoeTime = 00:05:00, CardsDrawn = 6, CardsRemaining = 410, RoundCount = 2, IpAddress = localhost }}",
            new DcLiveInfoItem { TableName = "T1", DateTimeUtc = at, ShoeUpTime = new TimeSpan(1, 2, 3, 4), CurrentShoeTime = TimeSpan.FromMinutes(5), CardsDrawn = 6, CardsRemaining = 410, RoundCount = 2, IpAddress = "localhost" }.ToString());
        Assert.Equal($"DcErrorItem {{ {head}, ErrorCode = 3, ErrorMessage =  }}",
            new DcErrorItem { TableName = "T1", DateTimeUtc = at, ErrorCode = 3, ErrorMessage = null }.ToString());
        Assert.Equal($"DcFileHashesItem {{ {head}, FileHashes = {typeof(DcFileHashInfo[])}, DataCradleVersion = 1.0 }}",
            new DcFileHashesItem { TableName = "T1", DateTimeUtc = at, DataCradleVersion = "1.0", FileHashes = new[] { new DcFileHashInfo() } }.ToString());
        Assert.Equal("DcFileHashInfo { FileName = a.dll, FileHash = ab12, HashType = SHA256 }",
            new DcFileHashInfo("a.dll", "ab12", "SHA256").ToString());
    }
}
