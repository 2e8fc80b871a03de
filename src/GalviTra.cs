using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Collections.Generic;


#region Contract Collections

namespace GalviTra
{
    /// <summary>
    /// Typed list of controller values sent to and returned from the gateway. Each Add overload
    /// wraps one value in a new PLCDataElement, and reads go either by position or by unique name.
    /// Add does not check for duplicate unique names, so two entries may share one, and lookups by
    /// name then see only the first.
    /// </summary>
    public class PLCDataElementCollection: List<PLCDataElement>
    {
        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, bool value)
        {
               // The three-argument Add forms all pass false for ischanged, so values added this
               // way are recorded as unchanged; use the four-argument form to mark a value as
               // changed.
               Add(name,uniquename,value,false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, bool[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, byte value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, byte[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, char value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, char[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, double value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, double[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, uint value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, uint[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, float value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, float[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, long value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, long[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, short value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, short[] value)
        {
            Add(name, uniquename, value, false);
        }
 
        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, string value)
        {
            Add(name, uniquename, value, false);
           
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, string[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, ushort value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, ushort[] value)
        {
            Add(name, uniquename, value, false);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, bool value, bool ischanged)
        {
            // A fresh element is created for each call, so adding the same name twice appends a
            // second entry instead of replacing the first.
            PLCDataElement elem = new PLCDataElement();

            elem.SetValue(name, uniquename, value,ischanged);

            // The element is appended at the end, so its index equals Count before the call;
            // position-based reads rely on this insertion order.
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, bool[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();

            elem.SetValue(name, uniquename,value,ischanged);

            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, byte value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename,value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, byte[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, char value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename,value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, char[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, double value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, double[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, uint value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, uint[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, float value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, float[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, long value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, long[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, short value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, short[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }



        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, string value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string  uniquename, string[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value , ischanged);

            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, ushort value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Add value to collection by name
        /// </summary>
        /// <param name="name">Name of member to add</param>
        /// <param name="value">Value of member</param>
        public void Add(string name, string uniquename, ushort[] value, bool ischanged)
        {
            PLCDataElement elem = new PLCDataElement();
            elem.SetValue(name, uniquename, value, ischanged);
            Add(elem);
        }

        /// <summary>
        /// Index-based reads come in one overload per supported scalar and array type; each returns
        /// true only when the index is in range and the element yields a value of that type.
        /// </summary>
        public bool GetValue(int index, ref bool value)
        {
            // An out-of-range index, including any index on an empty collection, returns false
            // without touching value, rather than letting the list indexer throw.
            if (index < 0 || index >= this.Count) return false;

            // Success depends entirely on the element's own GetValue for this type; this wrapper
            // adds only the bounds check.
            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(int index, ref bool[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(int index, ref byte value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref byte[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(int index, ref char value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref char[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(int index, ref double value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref double[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref uint value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref uint[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(int index, ref float value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref float[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref long value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

     
        public bool GetValue(int index, ref long[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(int index, ref short value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref short[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(int index, ref string value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref string[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref ushort value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(int index, ref ushort[] value)
        {
            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        /// <summary>
        /// Name-based reads look up the first element with the given unique name; an unknown name
        /// or a type the element will not supply both return false, so the two cases cannot be told
        /// apart from the result.
        /// </summary>
        public bool GetValue(string uniquename, ref bool value)
        {
            // FindIndex yields -1 on a miss, which the range test below turns into a false return;
            // the out value is left untouched in that case.
            int index = FindIndex(uniquename);
           
            // The upper bound test cannot fail after FindIndex, since it only returns -1 or a
            // valid index; it is kept so every lookup shares the same guard as the index
            // overloads.
            if (index < 0 || index >= this.Count) return false;

            // The element decides whether the stored value matches the requested type; a false
            // here means the value is left as the element chose to leave it, so callers should
            // check the return before using it.
            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(string uniquename, ref bool[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(string uniquename, ref byte value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref byte[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(string uniquename, ref char value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref char[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(string uniquename, ref double value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref double[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref uint value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref uint[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(string uniquename, ref float value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref float[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(string uniquename, ref long value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref long[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(string uniquename, ref short value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref short[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }


        public bool GetValue(string uniquename, ref string value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref string[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref ushort value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }

        public bool GetValue(string uniquename, ref ushort[] value)
        {
            int index = FindIndex(uniquename);

            if (index < 0 || index >= this.Count) return false;

            if (!this[index].GetValue(ref value)) return false;

            return true;
        }




    
        /// <summary>
        /// Linear scan returning the first element whose UniqueName equals the argument with
        /// ordinal string equality, so duplicates after the first are never reached. Returns -1
        /// when nothing matches, when the collection is empty, or when no element has a matching
        /// name; a null argument matches only an element whose UniqueName is also null.
        /// </summary>
        private int FindIndex(string uniquename)
        {
            int foundindex=-1;

            for (int ix = 0; ix < this.Count; ix++)
            {
                if (this[ix].UniqueName== uniquename)
                {
                    foundindex = ix;
                    break;
                }
            }

            return foundindex;
        }
    }


}

namespace GalviTra
{
/// <summary>
/// Empty response for PostToLog; all of its content comes from ServiceResponseBase.
/// </summary>
[DataContract]
public class PostToLogResponse : ServiceResponseBase
{
    public PostToLogResponse()
        : base()
    {
    }
}
}
namespace GalviTra
{
    /// <summary>
    /// Empty response for SetMachineState; the result is carried only by the ServiceResponseBase
    /// members.
    /// </summary>
    [DataContract]
    public class SetMachineStateMessageResponse : ServiceResponseBase
    {
        public SetMachineStateMessageResponse() 
            : base()
        {
        }
    }
}
namespace GalviTra
{
    /// <summary>
    /// Response for UpdatePLCData; adds a trimmed, never-null error text to the base response.
    /// </summary>
    [DataContract]
    public class UpdatePLCDataResponse : ServiceResponseBase
    {
        public UpdatePLCDataResponse()
            : base()
        {
        }

        /// <summary>
        /// Starts as an empty string so the getter never returns null, even when the setter is
        /// never called.
        /// </summary>
        string prvErrorInfo = "";

        /// <summary>
        /// Error text sent back to the client with the response.
        /// </summary>
        [DataMember]
        public string ErrorInfo
        {
            set
            {
                prvErrorInfo = value;
                // A null assignment is stored as an empty string, keeping the property non-null
                // for every caller.
                if (prvErrorInfo == null) prvErrorInfo = "";
                // Leading and trailing whitespace is trimmed, so "  timeout \n" is stored as
                // "timeout" and a blank string becomes "".
                prvErrorInfo = prvErrorInfo.Trim();
            }

            get
            {
                return prvErrorInfo;
            }
        }

    }
}


#endregion Misc. Contract Members

#region Contract Specifications

namespace GalviTra
{
    /// <summary>
    /// Result codes reported by gateway operations. Zero means success and the generic failure is
    /// negative, so any code other than 0 indicates an error. The numeric values are part of the
    /// contract seen by clients, so existing numbers should not be reused or renumbered.
    /// </summary>
    public enum ErrorCodeType
    {
        Success = 0,
        InvalidSessionID = 1, // valid session id is required
        InvalidComponentName = 2, //component name is not known
        DataAllocationError = 3, // data allocation error
        NoCommunicationsError = 4, // no communications with plc
        InactiveComponentError = 5, // component is not activen (not in a known list)
        InvalidEventMessage = 6, // error while decoding of inbound message - probably schema error
        SendEventError = 7, // exception during send event
        InvalidParameter = 8, // parameter value fails validity test
        InvalidDestination = 9, // destination is not a known component (applies to xml messages)
        NoKnownComponents = 10, // request to get known components while no known components have been listed
        SyncDownloadFailure = 11, // general failure in the sync download

        /// <summary>
        /// The name is spelled AssemblyLoadFailue; clients that match on the name rather than the
        /// value depend on this exact spelling.
        /// </summary>
        AssemblyLoadFailue = 12, // assembly has been gzipped and cannot be reconstituted into assembly byte array
        ShadowAssemParamError = 13, // bad shadow assembly parameter i.e. null
        ShadowAssembliesMissing = 14, // no shadow assemblies at all
        KnownComponentMissing = 15, // known component not for a named component (i.e. guid, but no name)
        KnownComponentDisabled = 16, // known component that is currently disabled
        ShadowAssemblyNotFound = 17, // named shadow assy not found by store in collection
        CannotCreateShadowAssembly = 18, // cannot create instance of component due to shadow assy load failure
        BlockDecryptionError = 19, // block tamper check failed with decryption - error when adding block
        BlockAppendError = 20, // error appending decrypted bytes to memory store
        ChecksumError = 21, // checksum value fails to match transmitted checksum
        ComponentQueryFailure = 22,  // component assignment query failed to retrieve a value
        DecoderInitError = 23, // decoder component failed to initialize properly for use
        MessageSchemaError = 24, // message fails to validate against schema definition
        InvalidMessageName = 25, // message can't be processed because message is not known (optional assembly parameter)
        MessageParsingError = 26, // message IDs are known, but decoder is unable to assign parameters 

        /// <summary>
        /// The generic failure sits outside the 0 to 26 range so new specific codes can keep being
        /// numbered upward without clashing with it.
        /// </summary>
        Failure = -1
    }
}
namespace GalviTra
{
    /// <summary>
    /// WCF service contract for the gateway. Every operation except GetKnownComponents and
    /// GetFirstBlockOfComponentAssembly needs a session id obtained from Connect, ConnectEx or
    /// Reconnect.
    /// </summary>
    [ServiceContract]
    public interface IWAIInLineGateway
    {
        // DALNEZO MITone event bus gateway web service 
        // methods are used to communicate directly with the PLCs 

        // to connect
        [OperationContract]
        ConnectionResponse ConnectEx(string name, int timeout);

        /// <summary>
        /// Same as ConnectEx but without a caller-supplied timeout.
        /// </summary>
        [OperationContract]
        ConnectionResponse Connect(string name);

        /// <summary>
        /// Takes the id of an earlier session instead of a client name.
        /// </summary>
        [OperationContract]
        ConnectionResponse Reconnect(string sessionid);

        [OperationContract]
        void Disconnect(string sessionid);

        // to keep the session alive
        [OperationContract]
        void KeepAlive(string sessionid);

        // actual communications with the PLC
        [OperationContract]
        GetPLCDataResponse GetPLCData(string sessionid);

        /// <summary>
        /// The collection is sent as a list of PLCDataElement items; only serializable element
        /// state crosses the wire, and the helper methods of the collection exist on each side only
        /// as local code.
        /// </summary>
        [OperationContract]
        UpdatePLCDataResponse UpdatePLCData(string sessionid, PLCDataElementCollection data);

        [OperationContract]
        GetConnectionDataResponse GetConnectionData(string sessionid);

        [OperationContract]
        GetPendingStatusResponse GetPendingStatus(string sessionid);

        [OperationContract]
        SendEventMessageResponse SendEventMessage(string sessionid, EventBusEvent msg);

        /// <summary>
        /// The message travels as a raw string, and the destination must name a known component.
        /// </summary>
        [OperationContract]
        SendEventMessageResponse SendEventMessageXML(string sessionid, string msg, string destination);

        /// <summary>
        /// maxmsgcount caps how many pending messages one call returns.
        /// </summary>
        [OperationContract]
        GetPendingEventMessagesResponse GetPendingEventMessages(string sessionid, int maxmsgcount);

        [OperationContract]
        GetPendingEventMessagesResponseXML  GetPendingEventMessagesXML(string sessionid, int maxmsgcount);

        [OperationContract]
        ClearEventMessagesResponse ClearEventMessages(string sessionid);

        [OperationContract]
        GetMachineStateMessageResponse GetMachineState(string sessionid);

        /// <summary>
        /// The machine state travels as a plain int, so no range is enforced by the contract
        /// itself.
        /// </summary>
        [OperationContract]
        SetMachineStateMessageResponse SetMachineState(string sessionid, int machinestate);
 
        [OperationContract]
        GetKnownComponentsResponse GetKnownComponents();


        /// <summary>
        /// Assembly download starts by component uid and needs no session; later blocks are
        /// requested with GetNextBlockOfComponentAssembly using the session id, so the first-block
        /// call must come first.
        /// </summary>
        [OperationContract]
        ComponentAssemblyResponse GetFirstBlockOfComponentAssembly(string uid);


        [OperationContract]
        ComponentAssemblyResponse GetNextBlockOfComponentAssembly(string sessionid);


        [OperationContract]
        PostToLogResponse PostToLog(string sessionid, LogEntryType entrytype, string text);

    }
}
#endregion Contract Specifications

#region Misc. Enumerations


namespace GalviTra
{

    /// <summary>
    /// Severity of a log entry posted through PostToLog; the values 0 to 2 are what is sent on the
    /// wire.
    /// </summary>
    public enum LogEntryType 
    { 
        Information = 0, 
        Warning=1, 
        Error =2
    };
}



#endregion
