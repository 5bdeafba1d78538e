/*
 * Checks CTraitementCar's extraction of text between two separators, its list of all such blocks,
 * and its search for any of several substrings.
 */
using Xunit;

namespace BelmeNo.Tests
{
    public class CTraitementCarTests
    {
        [Fact]
        public void TexteEntreSeparateurs()
        {
            // The last argument keeps the separators in the result. A null start separator reads
            // from the beginning, and a null end separator reads to the end.
            Assert.Equal("b", CTraitementCar.GetTexteEntreSeparateur("a[b]c", "[", "]", false));
            Assert.Equal("[b]", CTraitementCar.GetTexteEntreSeparateur("a[b]c", "[", "]", true));
            Assert.Equal("a[b", CTraitementCar.GetTexteEntreSeparateur("a[b]c", null, "]", false));
            Assert.Equal("b]c", CTraitementCar.GetTexteEntreSeparateur("a[b]c", "[", null, false));
        }

        [Fact]
        public void SeparateurAbsentOuMalPlaceRendNull()
        {
            // Null comes back when a separator is missing, when the end comes before the start,
            // when both separators are null and when the text is blank.
            Assert.Null(CTraitementCar.GetTexteEntreSeparateur("a[b", "[", "]", false));
            Assert.Null(CTraitementCar.GetTexteEntreSeparateur("ab]", "[", "]", false));
            Assert.Null(CTraitementCar.GetTexteEntreSeparateur("]a[", "[", "]", false));
            Assert.Null(CTraitementCar.GetTexteEntreSeparateur("a[b]", null, null, false));
            Assert.Null(CTraitementCar.GetTexteEntreSeparateur("  ", "[", "]", false));
        }

        [Fact]
        public void ListeDesBlocs()
        {
            // Blocks come in order, and a repeated block is kept once. A text without blocks gives
            // an empty array, not null.
            Assert.Equal(new[] { "a", "b" }, CTraitementCar.GetListeBlocsTexte("x<a>y<b>z<a>", "<", ">", false));
            Assert.Equal(new[] { "<a>" }, CTraitementCar.GetListeBlocsTexte("<a>", "<", ">", true));
            Assert.Empty(CTraitementCar.GetListeBlocsTexte("sans bloc", "<", ">", false));
            // The empty block "<>" is skipped.
            Assert.Equal(new[] { "b" }, CTraitementCar.GetListeBlocsTexte("x<>y<b>", "<", ">", false));
        }

        [Fact]
        public void RechercheDeSousChaines()
        {
            Assert.True(CTraitementCar.SubStringIsPresent("bonjour", new[] { "xyz", "jour" }));
            Assert.False(CTraitementCar.SubStringIsPresent("bonjour", new[] { "xyz" }));
            // An empty list or a null text gives false.
            Assert.False(CTraitementCar.SubStringIsPresent("bonjour", new string[0]));
            Assert.False(CTraitementCar.SubStringIsPresent(null, new[] { "b" }));
        }
    }
}
