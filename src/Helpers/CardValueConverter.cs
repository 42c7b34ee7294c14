/*
 * Converts between single-character card codes and the DcCardsRank and DcCardSuit enums, in both
 * directions. The char-to-enum methods map any unlisted character to None, and the enum-to-char
 * methods map None or any unlisted value to '0', so '0' and None both stand for an unknown card.
 * Matching is case-sensitive: ranks use lowercase letters except 'T' for ten.
 */
using SymeVik.DataCradle.BusSdk.DataCradleModels;

namespace SymeVik.DataCradle.BusSdk.Helpers
{
    public static class CardValueConverter
    {
        public static DcCardsRank GetCardRank(char cardRank)
        {
            // For example, 'T' gives C10 and C10 gives back 'T', while 'A', 't' or 'J' give None,
            // because 'a', 'j', 'q', 'k' and 'T' are the only letters listed.
            return cardRank switch
            {
                'a' => DcCardsRank.Ace,
                '2' => DcCardsRank.C2,
                '3' => DcCardsRank.C3,
                '4' => DcCardsRank.C4,
                '5' => DcCardsRank.C5,
                '6' => DcCardsRank.C6,
                '7' => DcCardsRank.C7,
                '8' => DcCardsRank.C8,
                '9' => DcCardsRank.C9,
                'T' => DcCardsRank.C10,
                'j' => DcCardsRank.Jack,
                'q' => DcCardsRank.Queen,
                'k' => DcCardsRank.King,
                _ => DcCardsRank.None
            };
        }

        public static DcCardSuit GetCardSuit(char cardSuit)
        {
            return cardSuit switch
            {
                's' => DcCardSuit.Spades,
                'c' => DcCardSuit.Club,
                'h' => DcCardSuit.Heart,
                'd' => DcCardSuit.Diamond,
                _ => DcCardSuit.None
            };
        }

        /// <summary>
        /// Inverse of GetCardRank for every listed rank; a round trip through '0' ends at None.
        /// </summary>
        public static char GetCardRankChar(DcCardsRank cardRank)
        {
            return cardRank switch
            {
                DcCardsRank.Ace => 'a',
                DcCardsRank.C2 => '2',
                DcCardsRank.C3 => '3',
                DcCardsRank.C4 => '4',
                DcCardsRank.C5 => '5',
                DcCardsRank.C6 => '6',
                DcCardsRank.C7 => '7',
                DcCardsRank.C8 => '8',
                DcCardsRank.C9 => '9',
                DcCardsRank.C10 => 'T',
                DcCardsRank.Jack => 'j',
                DcCardsRank.Queen => 'q',
                DcCardsRank.King => 'k',
                _ => '0'
            };
        }

        public static char GetCardSuitChar(DcCardSuit cardSuit)
        {
            return cardSuit switch
            {
                DcCardSuit.Spades => 's',
                DcCardSuit.Club => 'c',
                DcCardSuit.Heart => 'h',
                DcCardSuit.Diamond => 'd',
                _ => '0'
            };
        }
    }
}
