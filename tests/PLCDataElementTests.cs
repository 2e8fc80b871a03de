/*
 * Exercises PLCDataElement's conversion between typed values and the text held in Value: SetValue
 * stores a value with a type code and change flag, and each GetValue overload parses Value into
 * the requested type, returning false when it cannot. The tests cover round trips, word and hex
 * spellings, rejected input, the range of type codes and the layout used for string arrays.
 */
using System;
using System.Globalization;
using System.Threading;
using GalviTra;
using Xunit;

namespace GalviTra.Tests
{
    public class PLCDataElementTests
    {
        [Fact]
        public void TypedValuesRoundTripWithTheirTypeCodes()
        {
            // One element is reused, so each SetValue overwrites the value and type left by the
            // call before.
            PLCDataElement elem = new PLCDataElement();

            elem.SetValue("flag", "U1", true, true);
            Boolean b = false;
            Assert.True(elem.GetValue(ref b));
            Assert.True(b);
            Assert.Equal(PLCDataType.BOOLEAN, elem.DataType);
            Assert.True(elem.IsChanged);

            elem.SetValue("bytes", "U2", new Byte[] { 10, 255 }, false);
            Byte[] bytes = null;
            // Arrays are kept as comma-separated text, so the bytes 10 and 255 become 10,255.
            Assert.Equal("10,255", elem.Value);
            Assert.True(elem.GetValue(ref bytes));
            Assert.Equal(new Byte[] { 10, 255 }, bytes);
            Assert.Equal(PLCDataType.BYTEARRAY, elem.DataType);

            elem.SetValue("count", "U3", (Int64)(-5000000000), false);
            Int64 l = 0;
            Assert.True(elem.GetValue(ref l));
            Assert.Equal(-5000000000, l);
            Assert.Equal(PLCDataType.LONG, elem.DataType);

            elem.SetValue("words", "U4", new UInt16[] { 1, 65535 }, false);
            UInt16[] words = null;
            Assert.True(elem.GetValue(ref words));
            Assert.Equal(new UInt16[] { 1, 65535 }, words);
            Assert.Equal(PLCDataType.WORDARRAY, elem.DataType);

            // The middle element is itself a comma, and the round trip must still give a,b, so
            // that comma must not be taken as a separator.
            elem.SetValue("chars", "U5", new Char[] { 'a', ',', 'b' }, false);
            Char[] chars = null;
            Assert.True(elem.GetValue(ref chars));
            Assert.Equal("a,b", new String(chars));
            Assert.Equal(PLCDataType.CHARARRAY, elem.DataType);

            // The null entry reads back as an empty string, as the expected array shows.
            elem.SetValue("texts", "U6", new String[] { "ab", "", null, "cde", "" }, false);
            String[] texts = null;
            Assert.True(elem.GetValue(ref texts));
            Assert.Equal(new String[] { "ab", "", "", "cde", "" }, texts);
            Assert.Equal(PLCDataType.STRINGARRAY, elem.DataType);

            // German culture writes 1.5 as 1,5, which would clash with the comma between array
            // items; this checks that doubles still round-trip, and the finally block restores the
            // culture for other tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                elem.SetValue("ratios", "U8", new Double[] { 1.5, -2.25 }, false);
                Double[] ratios = null;
                Assert.True(elem.GetValue(ref ratios));
                Assert.Equal(new Double[] { 1.5, -2.25 }, ratios);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // This overload takes raw text and an explicit type code; hex 0x2A reads back as 42.
            elem.SetValue("raw", "U7", "0x2A", PLCDataType.DWORD, false);
            UInt32 dw = 0;
            Assert.True(elem.GetValue(ref dw));
            Assert.Equal(42u, dw);
            Assert.Equal(PLCDataType.DWORD, elem.DataType);
        }

        [Fact]
        public void WordAndHexFormsAreRead()
        {
            PLCDataElement elem = new PLCDataElement();
            Boolean b = false;
            // Value is set directly here; surrounding spaces are ignored, yes and hex 0x10 read as
            // true, and N as false.
            elem.Value = " yes ";
            Assert.True(elem.GetValue(ref b) && b);
            elem.Value = "0x10";
            Assert.True(elem.GetValue(ref b) && b);
            elem.Value = "N";
            Assert.True(elem.GetValue(ref b));
            Assert.False(b);

            Boolean[] flags = null;
            // Each item is read on its own: true, F, hex zero and 7 give true, false, false, true,
            // so the nonzero number 7 reads as true.
            elem.Value = "true,F,0x0,7";
            Assert.True(elem.GetValue(ref flags));
            Assert.Equal(new Boolean[] { true, false, false, true }, flags);

            UInt32 dw = 0;
            elem.Value = "0xFFFFFFFF";
            Assert.True(elem.GetValue(ref dw));
            Assert.Equal(UInt32.MaxValue, dw);

            Int16 s = 0;
            // Hex is taken as a bit pattern: 0x8000 is 32768, beyond Int16, yet reads as
            // Int16.MinValue, -32768.
            elem.Value = "0x8000";
            Assert.True(elem.GetValue(ref s));
            Assert.Equal(Int16.MinValue, s);

            Byte[] bytes = null;
            // A space after the comma is accepted, and hex may be mixed with decimal items.
            elem.Value = "1, 0x2A";
            Assert.True(elem.GetValue(ref bytes));
            Assert.Equal(new Byte[] { 1, 42 }, bytes);
        }

        [Fact]
        public void EmptyOrUnparseableTextGivesFalseAndKeepsTheValue()
        {
            PLCDataElement elem = new PLCDataElement();
            Byte by = 7;
            Double d = 0;
            Char c = ' ';
            String[] texts = null;
            Boolean[] flags = null;

            // by starts at 7, and the assert after the failing reads checks that none of them
            // changed it.
            elem.Value = "";
            Assert.False(elem.GetValue(ref by));
            Assert.False(elem.GetValue(ref d));
            Assert.False(elem.GetValue(ref c));
            Assert.False(elem.GetValue(ref texts));
            elem.Value = "abc";
            Assert.False(elem.GetValue(ref by));
            Assert.False(elem.GetValue(ref d));
            // 0x100 is 256, one more than a Byte can hold, so the read fails.
            elem.Value = "0x100";
            Assert.False(elem.GetValue(ref by));
            elem.Value = "1,,0";
            // An empty item between two commas makes the whole array read fail.
            Assert.False(elem.GetValue(ref flags));
            Assert.Equal(7, by);

            String str = "x";
            // Unlike the numeric reads, a string read of a null Value succeeds and gives empty
            // text.
            elem.Value = null;
            Assert.True(elem.GetValue(ref str));
            Assert.Equal("", str);
        }

        [Fact]
        public void TypeCodeOutsideTheRangeIsStoredAsNone()
        {
            PLCDataElement elem = new PLCDataElement();
            // Codes outside _Minimum to _Maximum are stored as DataTypeCategory.NONE, whether set
            // through SetValue or the DataType setter, while both bounds themselves are kept.
            elem.SetValue("a", "A", "1", PLCDataType._Maximum + 1, false);
            Assert.Equal((Int32)DataTypeCategory.NONE, elem.DataType);
            elem.DataType = PLCDataType._Minimum - 1;
            Assert.Equal((Int32)DataTypeCategory.NONE, elem.DataType);
            elem.DataType = PLCDataType._Maximum;
            Assert.Equal(PLCDataType._Maximum, elem.DataType);
            elem.DataType = PLCDataType._Minimum;
            Assert.Equal(PLCDataType._Minimum, elem.DataType);
        }

        [Fact]
        public void StringArrayLayoutIsReadAndCheckedAgainstItsTail()
        {
            PLCDataElement elem = new PLCDataElement();
            String[] texts = null;

            // Layout: the item count, then an offset and length per item into the trailing text,
            // then that text; here pairs (0,2), (2,0) and (2,3) over abcde give ab, empty and cde.
            elem.Value = "3,0,2,2,0,2,3,abcde";
            Assert.True(elem.GetValue(ref texts));
            Assert.Equal(new String[] { "ab", "", "cde" }, texts);

            elem.SetValue("empty", "E", new String[0], false);
            // An empty array is written as a count of 0 followed by an empty tail.
            Assert.Equal("0,", elem.Value);
            Assert.True(elem.GetValue(ref texts));
            Assert.Empty(texts);

            // Offset 2 with length 4 ends at 6, past the five characters of abcde; offset 5 with
            // length 1 does the same, a negative offset is refused, and 2,0,1 lacks the second
            // pair and the text.
            elem.Value = "2,0,2,2,4,abcde";
            Assert.False(elem.GetValue(ref texts));
            elem.Value = "1,5,1,abcde";
            Assert.False(elem.GetValue(ref texts));
            elem.Value = "1,-1,1,abcde";
            Assert.False(elem.GetValue(ref texts));
            elem.Value = "2,0,1";
            Assert.False(elem.GetValue(ref texts));
        }
    }
}
