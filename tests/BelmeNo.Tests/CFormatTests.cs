/*
 * Checks CFormat's conversions between strings, bytes and encodings, between bytes and megabytes,
 * between list types and joined text, and between booleans and text. Empty or null lists give
 * null.
 */
using System.Collections;
using System.Text;
using Xunit;

namespace BelmeNo.Tests
{
    public class CFormatTests
    {
        [Fact]
        public void ConversionsDeTexte()
        {
            // "é" becomes the two UTF-8 bytes C3 A9.
            Assert.Equal(new byte[] { 0x61, 0xC3, 0xA9 }, CFormat.stringToBytes("aé", Encoding.UTF8));
            Assert.Equal("aé", CFormat.bytesToString(new byte[] { 0x61, 0xC3, 0xA9 }, Encoding.UTF8));
            // ASCII has no "é", so each one turns into "?".
            Assert.Equal("?t?", CFormat.ConvertStringToEncoding("été", Encoding.ASCII));
            // The text is split on the separator and each part is trimmed of spaces.
            Assert.Equal(new[] { "a", "b", "c" }, CFormat.splitLigne("a / b/c", "/"));
            Assert.True(CFormat.IsNumeric(" 123 "));
            Assert.False(CFormat.IsNumeric("12a"));
        }

        [Fact]
        public void ConversionsDeTailles()
        {
            // One megabyte here is 1024 × 1024 = 1048576 bytes.
            Assert.Equal(1.0, CFormat.ConvertirOctetEnMo(1048576));
            Assert.Equal(1048576, CFormat.ConvertirMoEnOctet(1));
        }

        [Fact]
        public void ConversionsDeListes()
        {
            ArrayList liste = new ArrayList { "a", 2 };

            // Each item is turned into its text, so the integer 2 becomes "2".
            Assert.Equal(new[] { "a", "2" }, CFormat.ConvertirArrayListToListeStrings(liste));
            Assert.Equal(new ArrayList { "x", "y" }, CFormat.ConvertirListeStringsToArrayList(new[] { "x", "y" }));
            // Every line, the last included, ends with CR LF.
            Assert.Equal("a\r\nb\r\n", CFormat.ConvertirListeStringsToString(new[] { "a", "b" }));
            Assert.Equal("a;2", CFormat.ConvertirArrayListToString(liste, ";"));
        }

        [Fact]
        public void ListesVidesOuNullRendentNull()
        {
            Assert.Null(CFormat.ConvertirArrayListToListeStrings(new ArrayList()));
            Assert.Null(CFormat.ConvertirListeStringsToArrayList(null));
            Assert.Null(CFormat.ConvertirListeStringsToString(new string[0]));
            Assert.Null(CFormat.ConvertirArrayListToString(new ArrayList(), ";"));
        }

        [Fact]
        public void ConversionsDeBooleens()
        {
            Assert.Equal(1, CFormat.ConvertirBoolToInt(true));
            // Text is trimmed and compared without case. "1" also counts as true, while "oui" and
            // null give false.
            Assert.True(CFormat.StringToBool(" TRUE "));
            Assert.True(CFormat.StringToBool("1"));
            Assert.False(CFormat.StringToBool("oui"));
            Assert.False(CFormat.StringToBool(null));
            Assert.Equal("0", CFormat.BoolToString(false));
        }
    }
}
