namespace GalviTra
{
    /// <summary>
    /// Type codes that PLCDataElement.SetValue writes into DataType. Each code is the PLCDataType
    /// code of the type written, so DataType compares with PLCDataType on both sides of the wire.
    /// NONE lies outside the range TYPE_RANGE_START to TYPE_RAGE_END.
    /// </summary>
    public enum DataTypeCategory
    {
        NONE = 0,
        TYPE_RANGE_START = PLCDataType._Minimum,
        DTC_BOOL = PLCDataType.BOOLEAN,
        DTC_PLC_BOOL = PLCDataType.BOOLEANARRAY,
        DTC_UNSIGNED8 = PLCDataType.BYTE,
        DTC_PLC_HEX = PLCDataType.BYTEARRAY,
        DTC_CHAR = PLCDataType.CHAR,
        DTC_PLC_CHAR = PLCDataType.CHARARRAY,
        DTC_DOUBLE = PLCDataType.DOUBLE,
        DTC_PLC_DOUBLE = PLCDataType.DOUBLEARRAY,
        DTC_UNSIGNED32 = PLCDataType.DWORD,
        DTC_PLC_DWORD = PLCDataType.DWORDARRAY,
        DTC_FLOAT = PLCDataType.FLOAT,
        DTC_PLC_FLOAT = PLCDataType.FLOATARRAY,
        DTC_INTEGER32 = PLCDataType.LONG,
        DTC_PLC_DINT = PLCDataType.LONGARRAY,
        DTC_INTEGER16 = PLCDataType.SHORT,
        DTC_PLC_INT = PLCDataType.SHORTARRAY,
        DTC_STRING = PLCDataType.STRING,
        DTC_PLC_STRING = PLCDataType.STRINGARRAY,
        DTC_UNSIGNED16 = PLCDataType.WORD,
        DTC_PLC_WORD = PLCDataType.WORDARRAY,
        TYPE_RAGE_END = PLCDataType._Maximum
    }
}
