/*
 * Checks that PLCDataElementCollection keeps elements added with a name, a unique name and a typed
 * value, and returns them by position or by unique name through GetValue, which reports success by
 * its return value and writes the result into the ref argument.
 */
using System;
using GalviTra;
using Xunit;

namespace GalviTra.Tests
{
    public class PLCDataElementCollectionTests
    {
        [Fact]
        public void ValuesAreAddedAndReadByPositionAndUniqueName()
        {
            // The optional fourth argument of Add sets IsChanged; when it is left out, as for
            // speed, IsChanged is false.
            PLCDataElementCollection data = new PLCDataElementCollection();
            data.Add("speed", "CELL.SPEED", (short)-12);
            data.Add("temps", "CELL.TEMPS", new float[] { 1.5f, -2.25f }, true);
            data.Add("label", "CELL.LABEL", "robot 1");

            Assert.Equal(3, data.Count);
            Assert.False(data[0].IsChanged);
            Assert.True(data[1].IsChanged);
            Assert.Equal(PLCDataType.SHORT, data[0].DataType);

            short speed = 0;
            Assert.True(data.GetValue(0, ref speed));
            Assert.Equal(-12, speed);
            // Array and string targets start as null because GetValue replaces them.
            float[] temps = null;
            Assert.True(data.GetValue("CELL.TEMPS", ref temps));
            Assert.Equal(new float[] { 1.5f, -2.25f }, temps);
            string label = null;
            Assert.True(data.GetValue("CELL.LABEL", ref label));
            Assert.Equal("robot 1", label);
        }

        [Fact]
        public void UnknownNameIndexOrWrongTypeGivesFalse()
        {
            // Two elements share the unique name DUP, so the last assert shows that lookup returns
            // the first one added.
            PLCDataElementCollection data = new PLCDataElementCollection();
            data.Add("first", "DUP", 1u);
            data.Add("second", "DUP", 2u);
            data.Add("text", "TEXT", "not a number");

            // The sentinel 99 shows that an unknown name, an index below zero or at Count, and
            // text that is not a number all fail without touching the ref argument.
            uint dw = 99;
            Assert.False(data.GetValue("NOPE", ref dw));
            Assert.False(data.GetValue(-1, ref dw));
            Assert.False(data.GetValue(3, ref dw));
            Assert.False(data.GetValue("TEXT", ref dw));
            Assert.Equal(99u, dw);
            // An empty collection has no index 0.
            Assert.False(new PLCDataElementCollection().GetValue(0, ref dw));

            Assert.True(data.GetValue("DUP", ref dw));
            Assert.Equal(1u, dw);
        }
    }
}
