/*
 * Holds one named data item whose value is always kept as text, next to a unique name, an Int32
 * type code and a changed flag. Typed SetValue overloads encode a value into that text and pick
 * the matching DataTypeCategory code, and GetValue overloads decode the text back into a ref
 * target. Each GetValue returns false when the text is empty or a piece fails to convert, and on
 * success overwrites the target. Number arrays are stored as comma-joined pieces, floating-point
 * ones in the invariant culture. String arrays use a header of count, offset and length numbers
 * followed by the joined text, which GetStrIndexVal reads back one number at a time.
 */
using System.Runtime.Serialization;
using System;
using System.ServiceModel;
using System.Globalization;

namespace GalviTra
{
    /// <summary>
    /// Every property is a DataMember, so serialization goes through the property setters.
    /// DataContractSerializer does not run the constructor or field initializers, so a member
    /// missing from incoming data leaves its field at null instead of the "" default.
    /// </summary>
    [DataContract]
    public class PLCDataElement
    {
        /// <summary>
        /// Backing fields start at "" and NONE so a new element never hands out null; the setters
        /// below keep that rule for later assignments.
        /// </summary>
        private String prvName = "";
        private String prvUniqueName = "";
        /// <summary>
        /// Stored as a raw Int32 rather than the enum, so callers and the serialized form deal in
        /// plain numbers; the DataType setter is what keeps it inside the accepted range.
        /// </summary>
        private Int32 prvDataType = (Int32)DataTypeCategory.NONE;
        private String prvValue = "";
        /// <summary>
        /// Only stored and returned; nothing in this class reads it, so its meaning comes from
        /// whoever passes ischanged to SetValue.
        /// </summary>
        private Boolean prvIsChanged = false ;

        public PLCDataElement()
        {
        }

        [DataMember]
        public String Name
        {
            get
            {
                return prvName;
            }
            set
            {
                prvName = value;
                // A null name is stored as "", keeping the getter non-null.
                if (prvName == null)
                {
                    prvName = "";
                }
            }
        }

        [DataMember]
        public String UniqueName
        {
            get
            {
                return prvUniqueName;
            }
            set
            {
                prvUniqueName = value;
                if (prvUniqueName == null)
                {
                    prvUniqueName = "";
                }
            }
        }

        [DataMember]
        public Int32 DataType
        {
            get
            {
                return prvDataType;
            }
            set
            {
                prvDataType = value;
                // The bounds are inclusive: a code equal to TYPE_RANGE_START or TYPE_RAGE_END is
                // kept, and anything below or above is replaced by NONE instead of being rejected.
                // The general SetValue therefore still succeeds with a bad valuetype but records
                // NONE.
                if ((prvDataType < (Int32)DataTypeCategory.TYPE_RANGE_START) || (prvDataType > (Int32)DataTypeCategory.TYPE_RAGE_END))
                {
                    prvDataType = (Int32)DataTypeCategory.NONE;
                }
            }
        }

        [DataMember]
        public String Value
        {
            get
            {
                return prvValue;
            }
            set
            {
                prvValue = value;
                // The GetValue overloads rely on this, since they call Value.Trim() or index Value
                // directly without a null check.
                if (prvValue == null)
                {
                    prvValue = "";
                }
            }
        }

        [DataMember]
        public Boolean IsChanged
        {
            get
            {
                return prvIsChanged;
            }
            set
            {
                prvIsChanged = value;
            }
        }

        #region Get Public Function
        /// <summary>
        /// Accepts the words TRUE/T/YES/Y and FALSE/F/NO/N in any case, or a whole number where
        /// zero is false and anything else true. For example " yes " gives true, "0x10" gives true
        /// and "0" gives false. Text such as "maybe", or a number beyond Int32, returns false and
        /// leaves ret as it was.
        /// </summary>
        public Boolean GetValue(ref Boolean ret)
        {
            // Trimming and uppercasing once lets the keyword checks and the "0X" test below ignore
            // case and surrounding spaces.
            String strValue = Value.Trim().ToUpper();
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            if ((strValue == "TRUE") || (strValue == "T") || (strValue == "Y") || (strValue == "YES"))
            {
                ret = true;
                return true;
            }

            if ((strValue == "FALSE") || (strValue == "F") || (strValue == "N") || (strValue == "NO"))
            {
                ret = false;
                return true;
            }

            try
            {
                // Only a leading "0X" switches to base 16, and Convert's base-16 parse accepts
                // that prefix itself, so the text is passed unchanged. Base 16 reads the digits as
                // a two's-complement bit pattern, so "0XFFFFFFFF" becomes -1, which is non-zero
                // and gives true.
                if (strValue.IndexOf("0X") == 0)
                {
                    i = Convert.ToInt32(strValue, 16);
                }
                else
                {
                    i = Convert.ToInt32(strValue, 10);
                }
            }
            catch
            {
                return false;
            }
            if (i == 0)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }
            return true;
        }

        /// <summary>
        /// Each comma-separated piece follows the scalar rules above, so "yes, 0, 0x2" yields
        /// {true, false, true}. The whole text is uppercased before splitting, which is why the
        /// pieces can be compared with uppercase words after only a Trim.
        /// </summary>
        public Boolean GetValue(ref Boolean[] ret)
        {
            String strValue = Value.Trim().ToUpper();
            Int32 val = 0;
            String[] strArray = null;
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            strArray = strValue.Split(',');
            if (strArray == null)
            {
                return false;
            }
            else
            {
                // ret is replaced before any piece is parsed, so a false return leaves the caller
                // holding a new array filled only up to the failing piece, with later entries
                // false.
                ret = new Boolean[strArray.Length];
            }
            
            for (i = 0; i < strArray.Length; i = i + 1)
            {
                strArray[i] = strArray[i].Trim();
                if ((strArray[i] == "TRUE") || (strArray[i] == "T") || (strArray[i] == "Y") || (strArray[i] == "YES"))
                {
                    ret[i] = true;
                    continue;
                }
                if ((strArray[i] == "FALSE") || (strArray[i] == "F") || (strArray[i] == "N") || (strArray[i] == "NO"))
                {
                    ret[i] = false;
                    continue;
                }
                
                try
                {
                    if (strArray[i].Trim().IndexOf("0X") == 0)
                    {
                        val = Convert.ToInt32(strArray[i].Trim(), 16);
                    }
                    else
                    {
                        val = Convert.ToInt32(strArray[i].Trim(), 10);
                    }
                }
                catch
                {
                    // One bad piece ends the whole read with false, including an empty one from
                    // text like "1,,0".
                    return false;
                }
                if (val == 0)
                {
                    ret[i] = false;
                }
                else
                {
                    ret[i] = true;
                }
            }            
            return true;
        }

        /// <summary>
        /// Accepts decimal 0 to 255, or hex after "0X", so "0xFF" gives 255. Anything that does not
        /// fit a Byte, such as "256" or "-1", throws inside Convert and comes back as false.
        /// </summary>
        public Boolean GetValue(ref Byte ret)
        {
            String strValue = Value.Trim().ToUpper();

            if (strValue == "")
            {
                return false;
            }

            try
            {
                if (strValue.IndexOf("0X") == 0)
                {
                    ret = Convert.ToByte(strValue, 16);
                }
                else
                {
                    ret = Convert.ToByte(strValue, 10);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the comma-joined decimal form written by the Byte[] SetValue, so "10,255" gives
        /// {10, 255}. Pieces may also be "0X"-prefixed hex, and every piece must fit 0 to 255 or
        /// the read returns false.
        /// </summary>
        public Boolean GetValue(ref Byte[] ret)
        {
            String strValue = Value.Trim().ToUpper();
            Byte val = 0;
            String[] strArray = null;
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            strArray = strValue.Split(',');
            if (strArray == null)
            {
                return false;
            }
            else
            {
                ret = new Byte[strArray.Length];
            }
            
            for (i = 0; i < strArray.Length; i = i + 1)
            {
                try
                {
                    if (strArray[i].Trim().IndexOf("0X") == 0)
                    {
                        val = Convert.ToByte(strArray[i].Trim(), 16);
                    }
                    else
                    {
                        val = Convert.ToByte(strArray[i].Trim(), 10);
                    }
                }
                catch
                {
                    return false;
                }
                ret[i] = val;
            }            
            return true;
        }

        /// <summary>
        /// Unlike the numeric overloads it does not trim, so a stored " A" yields a space; only the
        /// first character counts and the rest of the text is ignored.
        /// </summary>
        public Boolean GetValue(ref Char ret)
        {
            if (Value == "")
            {
                return false;
            }
            ret = Value[0];
            return true;
        }

        /// <summary>
        /// Copies the text character by character without trimming or splitting, so commas and
        /// spaces come back as array entries. The empty text, which the Char[] SetValue writes for
        /// a null or zero-length array, returns false with ret unchanged.
        /// </summary>
        public Boolean GetValue(ref Char[] ret)
        {
            Int32 i = 0;
            if (Value == "")
            {
                return false;
            }
            ret = new Char[Value.Length];
            for (i = 0; i < Value.Length; i = i + 1)
            {
                ret[i] = Value[i];
            }
            return true;
        }

        public Boolean GetValue(ref Double ret)
        {
            String strValue = Value.Trim().ToUpper();
            
            if (strValue == "")
            {
                return false;
            }

            try
            {
                ret = Convert.ToDouble(strValue);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pieces are split on ',' and read in the invariant culture, as SetValue writes them.
        /// </summary>
        public Boolean GetValue(ref Double[] ret)
        {
            String strValue = Value.Trim().ToUpper();
            Double val = 0;
            String[] strArray = null;
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            strArray = strValue.Split(',');
            if (strArray == null)
            {
                return false;
            }
            else
            {
                ret = new Double[strArray.Length];
            }
            
            for (i = 0; i < strArray.Length; i = i + 1)
            {
                try
                {
                    // The invariant culture always uses '.' as the decimal point, so "1.5,2"
                    // splits cleanly into 1.5 and 2. A comma decimal separator could not work
                    // here, because every comma has already been taken as a piece separator.
                    val = Convert.ToDouble(strArray[i].Trim(), CultureInfo.InvariantCulture);
                }
                catch
                {
                    return false;
                }
                ret[i] = val;
            }            
            return true;
        }

        /// <summary>
        /// Accepts decimal or "0X" hex up to 4294967295, so "0xFFFFFFFF" gives 4294967295;
        /// malformed or out-of-range text returns false.
        /// </summary>
        public Boolean GetValue(ref UInt32 ret)
        {
            String strValue = Value.Trim().ToUpper();
            
            if (strValue == "")
            {
                return false;
            }

            try
            {
                if (strValue.IndexOf("0X") == 0)
                {
                    ret = Convert.ToUInt32(strValue, 16);
                }
                else
                { 
                    ret = Convert.ToUInt32(strValue, 10);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each comma-separated piece follows the scalar UInt32 rules, so "1, 0x10" gives {1, 16}.
        /// </summary>
        public Boolean GetValue(ref UInt32[] ret)
        {
            String strValue = Value.Trim().ToUpper();
            UInt32 val = 0;
            String[] strArray = null;
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            strArray = strValue.Split(',');
            if (strArray == null)
            {
                return false;
            }
            else
            {
                ret = new UInt32[strArray.Length];
            }
            
            for (i = 0; i < strArray.Length; i = i + 1)
            {
                try
                {
                    if (strArray[i].Trim().IndexOf("0X") == 0)
                    {
                        val = Convert.ToUInt32(strArray[i].Trim(), 16);
                    }
                    else
                    { 
                        val = Convert.ToUInt32(strArray[i].Trim(), 10);
                    }
                }
                catch
                {
                    return false;
                }
                ret[i] = val;
            }            
            return true;
        }

        /// <summary>
        /// Like the Double overload it parses in the current culture, matching the scalar Single
        /// SetValue.
        /// </summary>
        public Boolean GetValue(ref Single ret)
        {
            String strValue = Value.Trim().ToUpper();
            
            if (strValue == "")
            {
                return false;
            }

            try
            {
                ret = Convert.ToSingle(strValue);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public Boolean GetValue(ref Single[] ret)
        {
            String strValue = Value.Trim().ToUpper();
            Single val = 0;
            String[] strArray = null;
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            strArray = strValue.Split(',');
            if (strArray == null)
            {
                return false;
            }
            else
            {
                ret = new Single[strArray.Length];
            }
            
            for (i = 0; i < strArray.Length; i = i + 1)
            {
                try
                {
                    // Pieces are read in the invariant culture, matching the Single[] SetValue, so
                    // "0.5,3" gives {0.5f, 3f}.
                    val = Convert.ToSingle(strArray[i].Trim(), CultureInfo.InvariantCulture);
                }
                catch
                {
                    return false;
                }
                ret[i] = val;
            }            
            return true;
        }


        /// <summary>
        /// Hex digits after "0X" form a 64-bit two's-complement pattern, so "0XFFFFFFFFFFFFFFFF"
        /// gives -1, while decimal text may carry a sign, as in "-5".
        /// </summary>
        public Boolean GetValue(ref Int64 ret)
        {
            String strValue = Value.Trim().ToUpper();
            
            if (strValue == "")
            {
                return false;
            }

            try
            {
                if (strValue.IndexOf("0X") == 0)
                {
                    ret = Convert.ToInt64(strValue, 16);
                }
                else
                { 
                    ret = Convert.ToInt64(strValue, 10);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the comma-joined form written by the Int64[] SetValue, so "-3,0x10" gives {-3,
        /// 16}.
        /// </summary>
        public Boolean GetValue(ref Int64[] ret)
        {
            String strValue = Value.Trim().ToUpper();
            Int64 val = 0;
            String[] strArray = null;
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            strArray = strValue.Split(',');
            if (strArray == null)
            {
                return false;
            }
            else
            {
                ret = new Int64[strArray.Length];
            }
            
            for (i = 0; i < strArray.Length; i = i + 1)
            {
                try
                {
                    if (strArray[i].Trim().IndexOf("0X") == 0)
                    {
                        val = Convert.ToInt64(strArray[i].Trim(), 16);
                    }
                    else
                    { 
                        val = Convert.ToInt64(strArray[i].Trim(), 10);
                    }
                }
                catch
                {
                    return false;
                }
                ret[i] = val;
            }            
            return true;
        }

        /// <summary>
        /// The range is -32768 to 32767 in decimal. In hex the digits are a bit pattern, so
        /// "0X8000" gives -32768 and "0XFFFF" gives -1, while "40000" overflows and returns false.
        /// </summary>
        public Boolean GetValue(ref Int16 ret)
        {
            String strValue = Value.Trim().ToUpper();
            
            if (strValue == "")
            {
                return false;
            }

            try
            {
                if (strValue.IndexOf("0X") == 0)
                {
                    ret = Convert.ToInt16(strValue, 16);
                }
                else
                { 
                    ret = Convert.ToInt16(strValue, 10);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the scalar Int16 rules for each piece; one bad piece fails the whole read.
        /// </summary>
        public Boolean GetValue(ref Int16[] ret)
        {
            String strValue = Value.Trim().ToUpper();
            Int16 val = 0;
            String[] strArray = null;
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            strArray = strValue.Split(',');
            if (strArray == null)
            {
                return false;
            }
            else
            {
                ret = new Int16[strArray.Length];
            }
            
            for (i = 0; i < strArray.Length; i = i + 1)
            {
                try
                {
                    if (strArray[i].Trim().IndexOf("0X") == 0)
                    {
                        val = Convert.ToInt16(strArray[i].Trim(), 16);
                    }
                    else
                    { 
                        val = Convert.ToInt16(strArray[i].Trim(), 10);
                    }
                }
                catch
                {
                    return false;
                }
                ret[i] = val;
            }            
            return true;
        }

        /// <summary>
        /// Accepts 0 to 65535 in decimal or "0X" hex, so "0xFFFF" gives 65535.
        /// </summary>
        public Boolean GetValue(ref UInt16 ret)
        {
            String strValue = Value.Trim().ToUpper();
            
            if (strValue == "")
            {
                return false;
            }

            try
            {
                if (strValue.IndexOf("0X") == 0)
                {
                    ret = Convert.ToUInt16(strValue, 16);
                }
                else
                { 
                    ret = Convert.ToUInt16(strValue, 10);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the comma-joined decimal form written by the UInt16[] SetValue, with each piece
        /// following the scalar UInt16 rules.
        /// </summary>
        public Boolean GetValue(ref UInt16[] ret)
        {
            String strValue = Value.Trim().ToUpper();
            UInt16 val = 0;
            String[] strArray = null;
            Int32 i = 0;

            if (strValue == "")
            {
                return false;
            }

            strArray = strValue.Split(',');
            if (strArray == null)
            {
                return false;
            }
            else
            {
                ret = new UInt16[strArray.Length];
            }
            
            for (i = 0; i < strArray.Length; i = i + 1)
            {
                try
                {
                    if (strArray[i].Trim().IndexOf("0X") == 0)
                    {
                        val = Convert.ToUInt16(strArray[i].Trim(), 16);
                    }
                    else
                    { 
                        val = Convert.ToUInt16(strArray[i].Trim(), 10);
                    }
                }
                catch
                {
                    return false;
                }
                ret[i] = val;
            }            
            return true;
        }

        /// <summary>
        /// Returns the raw text untouched, spaces included. The Value setter never stores null, so
        /// this returns true even for "".
        /// </summary>
        public Boolean GetValue(ref String ret)
        {
            ret = Value;
            return true;
        }

        /// <summary>
        /// Decodes the layout built by the String[] SetValue: a count, then an offset and a length
        /// per item, then the joined text of all items. For "2,0,2,2,3,abxyz" the count is 2, the
        /// pairs are (0,2) and (2,3), the tail is "abxyz", and the result is {"ab", "xyz"}.
        /// </summary>
        public Boolean GetValue(ref String[] ret)
        {
            Int32 i = 0;
            Int32 k = 0;
            Int32[] strLength = null;
            Int32[] pos = null;
            String val = Value;

            if (val == "")
            {
                return false;
            }

            if (GetStrIndexVal(ref val, ref k) == false)
            {
                return false;
            }
            // A count of 0, as written for an empty array ("0,"), gives an empty array rather than
            // false.
            if (k < 1)
            {
                ret = new String[0];
                return true;
            }

            ret = new String[k];
            strLength = new Int32[k];
            pos = new Int32[k];

            // Each GetStrIndexVal call removes one number and its comma from the front of val, so
            // after the loop val holds only the joined text. Commas inside that text are never
            // split on, because no more numbers are read; {"a,b"} stored as "1,0,3,a,b" reads back
            // as "a,b".
            for (i = 0; i < k; i = i + 1)
            {
                if (GetStrIndexVal(ref val, ref pos[i]) == false)
                {
                    return false;
                }
                if (GetStrIndexVal(ref val, ref strLength[i]) == false)
                {
                    return false;
                }
            }

            for (i = 0; i < k; i = i + 1)
            {
                // A zero-length item is "" whatever its offset, since it shares the next item's
                // offset and may sit at the tail's end. Any other item's offset must point inside
                // the tail and offset plus length must not pass its end; either failure aborts the
                // whole read with false.
                if (strLength[i] == 0)
                {
                    ret[i] = "";
                    continue;
                }
                if (pos[i] >= val.Length)
                {
                    return false;
                }
                if ((pos[i] + strLength[i]) > val.Length)
                {
                    return false;
                }
                ret[i] = val.Substring(pos[i], strLength[i]);
            }
            return true;
        }

        #endregion

        #region Set Public Function

        /// <summary>
        /// Stores value as given, with no encoding, so the caller's text must already match the
        /// layout the GetValue overload for valuetype expects. The setters turn null name, unique
        /// name or value into "" and an out-of-range valuetype into NONE.
        /// </summary>
        public void SetValue(String name, String uniquename, String value, Int32 valuetype, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            Value = value;
            DataType = valuetype;
            IsChanged = ischanged;
        }


        /// <summary>
        /// Writes lowercase "true" or "false"; GetValue(ref Boolean) uppercases before comparing,
        /// so the pair round-trips.
        /// </summary>
        public void SetValue(String name, String uniquename, Boolean value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_BOOL;
            IsChanged = ischanged;
            if (value == true)
            {
                Value = "true";
            }
            else
            {
                Value = "false";
            }
        }

        /// <summary>
        /// {true, false} becomes "true,false". The strbuff != "" test adds a comma before every
        /// piece but the first, which works because no piece is ever empty. A null or empty array
        /// stores "", which GetValue(ref Boolean[]) answers with false.
        /// </summary>
        public void SetValue(String name, String uniquename, Boolean[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_BOOL;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            for (i = 0; i < value.Length; i = i + 1)
            {
                if (strbuff !="")
                {
                    strbuff += ",";
                }
                if (value[i] == true)
                {
                    strbuff += "true";
                }
                else
                {
                    strbuff += "false";
                }
            }
            Value = strbuff;
            return;
        }

        /// <summary>
        /// Written in decimal, so 255 becomes "255", which GetValue(ref Byte) reads back in base
        /// 10.
        /// </summary>
        public void SetValue(String name, String uniquename, Byte value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_UNSIGNED8;
            IsChanged = ischanged;
            Value = value.ToString();
        }

        /// <summary>
        /// Pieces are written in decimal, so {10, 255} becomes "10,255", and GetValue(ref Byte[])
        /// reads unprefixed pieces in base 10.
        /// </summary>
        public void SetValue(String name, String uniquename, Byte[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_HEX;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            for (i = 0; i < value.Length; i = i + 1)
            {
                if (strbuff !="")
                {
                    strbuff += ",";
                }
                strbuff += value[i].ToString();
            }
            Value = strbuff;
            return;
        }

        /// <summary>
        /// Starting from "" and appending the character yields a one-character string: 'A' becomes
        /// "A", which GetValue(ref Char) returns as Value[0].
        /// </summary>
        public void SetValue(String name, String uniquename, Char value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_CHAR;
            IsChanged = ischanged;
            Value = "";
            Value += value;
        }

        /// <summary>
        /// Characters are joined with no separator, so {'a', ',', 'b'} becomes "a,b", and
        /// GetValue(ref Char[]) copies them back one per entry, comma included.
        /// </summary>
        public void SetValue(String name, String uniquename, Char[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_CHAR;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            Value = "";
            for (i = 0; i < value.Length; i = i + 1)
            {
                strbuff += value[i];
            }
            Value = strbuff;
            return;
        }

        /// <summary>
        /// value.ToString() uses the current culture, the same culture GetValue(ref Double) parses
        /// with.
        /// </summary>
        public void SetValue(String name, String uniquename, Double value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_DOUBLE;
            IsChanged = ischanged;
            Value = value.ToString();
        }

        public void SetValue(String name, String uniquename, Double[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_DOUBLE;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            for (i = 0; i < value.Length; i = i + 1)
            {
                if (strbuff !="")
                {
                    strbuff += ",";
                }
                // The invariant culture writes '.' as the decimal point, so {1.5, 2} becomes
                // "1.5,2". A culture that writes "1,5" would put an extra comma into the text, and
                // that comma would be read back as a piece separator.
                strbuff += value[i].ToString(CultureInfo.InvariantCulture);
            }
            Value = strbuff;
            return;
        }

        /// <summary>
        /// Written with value.ToString() in the current culture, the culture GetValue(ref Single)
        /// parses with.
        /// </summary>
        public void SetValue(String name, String uniquename, Single value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_FLOAT;
            IsChanged = ischanged;
            Value = value.ToString();
        }

        public void SetValue(String name, String uniquename, Single[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_FLOAT;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            for (i = 0; i < value.Length; i = i + 1)
            {
                if (strbuff !="")
                {
                    strbuff += ",";
                }
                // Uses the invariant culture for the same reason as the Double[] overload, so
                // {0.5f, 3f} becomes "0.5,3".
                strbuff += value[i].ToString(CultureInfo.InvariantCulture);
            }
            Value = strbuff;
            return;
        }
        
        /// <summary>
        /// Decimal text, read back by GetValue(ref UInt32) in base 10.
        /// </summary>
        public void SetValue(String name, String uniquename, UInt32 value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_UNSIGNED32;
            IsChanged = ischanged;
            Value = value.ToString();
        }

        /// <summary>
        /// Comma-joined decimal pieces, so {1, 16} becomes "1,16".
        /// </summary>
        public void SetValue(String name, String uniquename, UInt32[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_DWORD;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            for (i = 0; i < value.Length; i = i + 1)
            {
                if (strbuff !="")
                {
                    strbuff += ",";
                }
                strbuff += value[i].ToString();
            }
            Value = strbuff;
            return;
        }

        /// <summary>
        /// Decimal text that GetValue(ref Int64) reads back in base 10.
        /// </summary>
        public void SetValue(String name, String uniquename, Int64 value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_INTEGER32;
            IsChanged = ischanged;
            Value = value.ToString();
        }

        /// <summary>
        /// Comma-joined decimal pieces, so {-3, 16} becomes "-3,16"; a null or empty array stores
        /// "".
        /// </summary>
        public void SetValue(String name, String uniquename, Int64[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_DINT;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            for (i = 0; i < value.Length; i = i + 1)
            {
                if (strbuff !="")
                {
                    strbuff += ",";
                }
                strbuff += value[i].ToString();
            }
            Value = strbuff;
            return;
        }

        /// <summary>
        /// Decimal text that GetValue(ref Int16) reads back in base 10.
        /// </summary>
        public void SetValue(String name, String uniquename, Int16 value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_INTEGER16;
            IsChanged = ischanged;
            Value = value.ToString();
        }

        /// <summary>
        /// Comma-joined decimal pieces, read back by GetValue(ref Int16[]).
        /// </summary>
        public void SetValue(String name, String uniquename, Int16[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_INT;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            for (i = 0; i < value.Length; i = i + 1)
            {
                if (strbuff !="")
                {
                    strbuff += ",";
                }
                strbuff += value[i].ToString();
            }
            Value = strbuff;
            return;
        }


        /// <summary>
        /// Decimal text that GetValue(ref UInt16) reads back in base 10.
        /// </summary>
        public void SetValue(String name, String uniquename, UInt16 value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_UNSIGNED16;
            IsChanged = ischanged;
            Value = value.ToString();
        }

        /// <summary>
        /// Comma-joined decimal pieces, read back by GetValue(ref UInt16[]).
        /// </summary>
        public void SetValue(String name, String uniquename, UInt16[] value, Boolean ischanged)
        {
            Int32 i = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_WORD;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }
            
            for (i = 0; i < value.Length; i = i + 1)
            {
                if (strbuff !="")
                {
                    strbuff += ",";
                }
                strbuff += value[i].ToString();
            }
            Value = strbuff;
            return;
        }

        /// <summary>
        /// Stores the text as is; the Value setter turns null into "".
        /// </summary>
        public void SetValue(String name, String uniquename, String value, Boolean ischanged)
        {
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_STRING;
            IsChanged = ischanged;
            Value = value;
        }

        /// <summary>
        /// Builds "count," then an "offset,length," pair per item, then appends the text of every
        /// item joined together. For {"ab", null, "cde"} it writes "3,", then "0,2,", "2,0," and
        /// "2,3,", and then the tail "abcde", giving "3,0,2,2,0,2,3,abcde"; the null item reads
        /// back as "".
        /// </summary>
        public void SetValue(String name, String uniquename, String[] value, Boolean ischanged)
        {
            Int32 i = 0;
            Int32 j = 0;
            String strbuff = "";
            
            Name = name;
            UniqueName = uniquename;
            DataType = (Int32)DataTypeCategory.DTC_PLC_STRING;
            IsChanged = ischanged;

            if (value == null)
            {
                Value = "";
                return;
            }

            if (value.Length < 1)
            {
                // An empty array writes "0,", so GetValue(ref String[]) can tell it apart from a
                // null array, which writes "" and reads back as false.
                Value = "0,";
                return;
            }

            Value = value.Length.ToString() + ",";
            j = 0;
            for (i = 0; i < value.Length; i = i + 1)
            {
                // j is the offset in the joined text where this item starts, equal to the total
                // length of all earlier non-null items.
                Value += j.ToString();
                Value += ",";
                if (value[i] == null)
                {
                    Value += "0,";
                    continue;
                }
                Value += value[i].Length;
                Value += ",";
                // Only non-empty items move j, so an empty or null item records the same offset as
                // the item after it.
                if (value[i].Length > 0)
                {
                    strbuff += value[i];
                    j = strbuff.Length;
                }
            }
            Value += strbuff;
            return;
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Takes the first comma-separated number off the front of value and stores it in ret,
        /// shortening value to the text after that comma; for "12,0,ab" it sets ret to 12 and
        /// leaves "0,ab". If there is no comma, the whole text is read as the number and value
        /// keeps its old text. ret stays -1 after an empty, blank or non-numeric token.
        /// </summary>
        private Boolean GetStrIndexVal(ref String value, ref Int32 ret)
        {
            Int32 i = 0;
            String tmpstr = "";

            ret = -1;
            if (value == "")
            {
                return false;
            }

            for (i = 0; i < value.Length; i = i + 1)
            {
                if (value[i] == ',')
                {
                    if (i < value.Length)
                    {
                        value = value.Substring(i + 1);
                    }
                    else
                    {
                        value = "";
                    }
                    break;
                }
                // Characters before the first comma are gathered into tmpstr. Spaces around the
                // number are removed by the Trim after the loop, so " 7 ,x" reads as 7.
                tmpstr += value[i];
            }

            tmpstr = tmpstr.Trim();
            if (tmpstr == "")
            {
                return false;
            }

            try
            {
                ret = Convert.ToInt32(tmpstr, 10);
            }
            catch
            {
                return false;
            }
            // Counts, offsets and lengths cannot be negative, so a negative number returns false
            // with ret holding that number.
            if (ret < 0)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
