/*
 * Holds one named, typed property value, optionally tagged with an index, and converts it to and
 * from a single comma-separated text line through the String property. The getter writes
 * "name[_index], TypeName, fields..." using the value type's short runtime name. The setter parses
 * that same layout, chooses the value type from the second field and fills the matching value or
 * K-structure field by field. The constructors set the state directly, while the parameterless one
 * leaves it empty for a later String assignment. Name, Value and Index expose whatever either path
 * produced.
 */
using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    public class PropertyValue
    {
        #region MEMBERS
        private string propName = "";
        /// <summary>
        /// Decides both how String formats propValue and, after parsing, which type propValue
        /// holds; its Name becomes the second text field.
        /// </summary>
        private System.Type valueType;
        /// <summary>
        /// Boxed value whose runtime type must match the cast the getter applies for valueType;
        /// KEnum values are held as a byte.
        /// </summary>
        private object propValue;
        /// <summary>
        /// Non-null only when an index is present; the getter tests this, not propIndex, to decide
        /// whether to write the suffix.
        /// </summary>
        private System.Type indexType;
        private object propIndex;
        #endregion
        #region CONSTRUCTORS
        /// <summary>
        /// Leaves indexType null, so String writes no index suffix.
        /// </summary>
        public PropertyValue(string name, System.Type propType, object value)
        {
            propName = name;
            valueType = propType;
            propValue = value;
        }
        /// <summary>
        /// The index is written with ToString and read back with Convert.ToInt32, so it only
        /// round-trips if its text is an Int32.
        /// </summary>
        public PropertyValue(string name, System.Type valueType, object value, System.Type indexType, object index)
        {
            propName = name;
            this.valueType = valueType;
            propValue = value;
            this.indexType = indexType;
            propIndex = index;
        }
        /// <summary>
        /// valueType stays null until String is assigned, and the String getter reads
        /// valueType.Name.
        /// </summary>
        public PropertyValue()
        {
        }
        #endregion

        #region PROPERTIES
        public string String
        {
            get
            {
                string valueString = "";
                // Example: name "Gain", index 2 and type int give the prefix "Gain_2, Int32, ";
                // without an index it is "Gain, Int32, ".
                if (indexType != null) valueString = propName + "_" + propIndex.ToString() + ", " + valueType.Name + ", ";
                else valueString = propName + ", " + valueType.Name + ", ";

                if (valueType == typeof(string))
                {
                    // A null string appends nothing, so after parsing the value comes back as an
                    // empty string rather than null.
                    string str = propValue as string;
                    return valueString + str;
                }
                if (valueType == typeof(bool))
                {
                    bool val = (bool)propValue;
                    return valueString + val.ToString();
                }
                if (valueType == typeof(byte))
                {
                    byte val = (byte)propValue;
                    return valueString + val.ToString();
                }
                if (valueType == typeof(sbyte))
                {
                    sbyte val = (sbyte)propValue;
                    return valueString + val.ToString();
                }
                if (valueType == typeof(ushort))
                {
                    ushort val = (ushort)propValue;
                    return valueString + val.ToString();
                }
                if (valueType == typeof(short))
                {
                    short val = (short)propValue;
                    return valueString + val.ToString();
                }
                if (valueType == typeof(uint))
                {
                    uint val = (uint)propValue;
                    return valueString + val.ToString();
                }
                if (valueType == typeof(int))
                {
                    int val = (int)propValue;
                    return valueString + val.ToString();
                }
                // KEnum values are kept as a byte, so the text holds only the number and the
                // setter stores a byte back.
                if (valueType == typeof(KEnum))
                {
                    byte val = (byte)propValue;
                    return valueString + val.ToString();
                }
                if (valueType == typeof(KVersion))
                {
                    KVersion val = (KVersion)propValue;
                    return valueString + val.major.ToString() + ", " + val.minor.ToString();
                }
                if (valueType == typeof(KExposureTime))
                {
                    KExposureTime val = (KExposureTime)propValue;
                    return valueString + val.exBase.ToString() + ", " + val.exCounter.ToString();
                }
                if (valueType == typeof(KArea))
                {
                    KArea val = (KArea)propValue;
                    // Fields are written in the order start.x, start.y, end.x, end.y, which is the
                    // order the setter reads them back.
                    return valueString + val.start.x.ToString() + ", " + val.start.y.ToString() + ", " + val.end.x.ToString() + ", " + val.end.y.ToString();
                }
                if (valueType == typeof(KBinningHV))
                {
                    KBinningHV val = (KBinningHV)propValue;
                    return valueString + val.hBinning.ToString() + ", " + val.vBinning.ToString();
                }
                if (valueType == typeof(KSize))
                {
                    KSize val = (KSize)propValue;
                    return valueString + val.w.ToString() + ", " + val.h.ToString();
                }
                if (valueType == typeof(KPosition))
                {
                    KPosition val = (KPosition)propValue;
                    return valueString + val.x.ToString() + ", " + val.y.ToString();
                }
                if (valueType == typeof(KRgb))
                {
                    KRgb val = (KRgb)propValue;
                    return valueString + val.red.ToString() + ", " + val.green.ToString() + ", " + val.blue.ToString();
                }
                if (valueType == typeof(KStyleLG))
                {
                    KStyleLG val = (KStyleLG)propValue;
                    return valueString + val.style.ToString() + ", " + val.color.ToString();
                }
                if (valueType == typeof(KSizeLG))
                {
                    KSizeLG val = (KSizeLG)propValue;
                    return valueString + val.width.ToString() + ", " + val.length.ToString();
                }
                // Types not listed here give an empty string, without even the name prefix.
                return "";
            }
            set
            {
                string str = value;
                // The name is everything before the first comma, trimmed; a line with no comma, or
                // one starting with a comma, leaves the object unchanged.
                int pos = str.IndexOf(',', 0);
                if (pos > 0)
                {
                    propName = str.Substring(0, pos);
                    propName = propName.Trim();
                    str = str.Substring(pos + 1);
                }
                else return;
                // Any name with an underscore after its first character is split at that
                // underscore, and the part after it must parse as an Int32 or Convert throws.
                pos = propName.IndexOf('_', 0);
                if (pos > 0)
                {
                    // indexType is set with propIndex, so the getter of String writes the index
                    // suffix back.
                    propIndex = Convert.ToInt32(propName.Substring(pos + 1));
                    indexType = typeof(int);
                    propName = propName.Substring(0, pos);
                }
                string typeString = "";
                // The type name ends at the second comma, so every recognised type needs a comma
                // after it; it must equal a Type.Name the getter writes, such as "Int32" or
                // "KArea", with the same case.
                pos = str.IndexOf(',', 0);
                if (pos > 0)
                {
                    typeString = str.Substring(0, pos);
                    typeString = typeString.Trim();
                    str = str.Substring(pos + 1);
                }
                else return;
                // Type names are compared exactly; an unrecognised one assigns nothing more,
                // though the name and index above have already been changed.
                if (typeString == "String")
                {
                    valueType = typeof(string);
                    // String values keep everything after the second comma, including commas;
                    // only the space the writer puts after that comma is dropped.
                    string val = str.StartsWith(" ") ? str.Substring(1) : str;
                    propValue = val;
                    return;
                }
                if (typeString == "Boolean")
                {
                    valueType = typeof(bool);
                    // The remaining text still starts with the space the getter wrote; the Convert
                    // parsers accept surrounding white space, while non-numeric text throws
                    // FormatException and out-of-range numbers throw OverflowException.
                    bool val = Convert.ToBoolean(str);
                    propValue = val;
                    return;
                }
                if (typeString == "Byte")
                {
                    valueType = typeof(byte);
                    byte val = Convert.ToByte(str);
                    propValue = val;
                    return;
                }
                if (typeString == "SByte")
                {
                    valueType = typeof(sbyte);
                    sbyte val = Convert.ToSByte(str);
                    propValue = val;
                    return;
                }
                if (typeString == "UInt16")
                {
                    valueType = typeof(ushort);
                    ushort val = Convert.ToUInt16(str);
                    propValue = val;
                    return;
                }
                if (typeString == "Int16")
                {
                    valueType = typeof(short);
                    short val = Convert.ToInt16(str);
                    propValue = val;
                    return;
                }
                if (typeString == "UInt32")
                {
                    valueType = typeof(uint);
                    uint val = Convert.ToUInt32(str);
                    propValue = val;
                    return;
                }
                if (typeString == "Int32")
                {
                    valueType = typeof(int);
                    int val = Convert.ToInt32(str);
                    propValue = val;
                    return;
                }
                if (typeString == "KEnum")
                {
                    // Stores a byte, not a KEnum, matching the getter's byte cast.
                    valueType = typeof(KEnum);
                    byte val = Convert.ToByte(str);
                    propValue = val;
                    return;
                }
                if (typeString == "KVersion")
                {
                    valueType = typeof(KVersion);
                    KVersion val = new KVersion();
                    // Multi-field values are read left to right: each field ends at the next comma
                    // and the last takes the rest of the text; a missing comma returns before
                    // propValue is assigned.
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        val.major = Convert.ToByte(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.minor = Convert.ToByte(str);
                    propValue = val;
                    return;
                }
                if (typeString == "KExposureTime")
                {
                    valueType = typeof(KExposureTime);
                    KExposureTime val = new KExposureTime();
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        val.exBase = Convert.ToByte(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.exCounter = Convert.ToUInt32(str);
                    propValue = val;
                    return;
                }
                // Example: "Roi_0, KArea, 1, 2, 3, 4" sets name "Roi", index 0, start (1, 2) and
                // end (3, 4).
                if (typeString == "KArea")
                {
                    valueType = typeof(KArea);
                    KArea val = new KArea();
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        val.start.x = Convert.ToInt32(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        val.start.y = Convert.ToInt32(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        val.end.x = Convert.ToInt32(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.end.y = Convert.ToInt32(str);
                    propValue = val;
                    return;
                }
                if (typeString == "KBinningHV")
                {
                    valueType = typeof(KBinningHV);
                    KBinningHV val = new KBinningHV();
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        // Both binning factors are parsed as bytes, so each must lie between 0 and
                        // 255 or Convert throws.
                        val.hBinning = Convert.ToByte(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.vBinning = Convert.ToByte(str);
                    propValue = val;
                    return;
                }
                if (typeString == "KSize")
                {
                    valueType = typeof(KSize);
                    KSize val = new KSize();
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        // Width and height are parsed as unsigned values, so a negative number
                        // throws.
                        val.w = Convert.ToUInt32(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.h = Convert.ToUInt32(str);
                    propValue = val;
                    return;
                }
                if (typeString == "KPosition")
                {
                    valueType = typeof(KPosition);
                    KPosition val = new KPosition();
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        val.x = Convert.ToInt32(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.y = Convert.ToInt32(str);
                    propValue = val;
                    return;
                }

                if (typeString == "KRgb")
                {
                    valueType = typeof(KRgb);
                    KRgb val = new KRgb();
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        // Each colour channel is parsed as a byte in the range 0 to 255.
                        val.red = Convert.ToByte(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        val.green = Convert.ToByte(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.blue = Convert.ToByte(str);
                    propValue = val;
                    return;
                }
                if (typeString == "KStyleLG")
                {
                    valueType = typeof(KStyleLG);
                    KStyleLG val = new KStyleLG();
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        // Style and colour are both parsed as bytes.
                        val.style = Convert.ToByte(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.color = Convert.ToByte(str);
                    propValue = val;
                    return;
                }
                if (typeString == "KSizeLG")
                {
                    valueType = typeof(KSizeLG);
                    KSizeLG val = new KSizeLG();
                    pos = str.IndexOf(',', 0);
                    if (pos > 0)
                    {
                        // Width and length are parsed as bytes here, so text above 255 cannot be
                        // read back.
                        val.width = Convert.ToByte(str.Substring(0, pos));
                        str = str.Substring(pos + 1);
                    }
                    else return;
                    val.length = Convert.ToByte(str);
                    propValue = val;
                    return;
                }

            }


        }

        public string Name
        {
            get { return propName; }
        }
        public object Value
        {
            // For KEnum properties this is a boxed byte, not a KEnum.
            get { return propValue; }
        }
        public object Index
        {
            // Null unless the indexed constructor was used or the setter found an underscore in
            // the name; after parsing it is a boxed Int32.
            get { return propIndex; }
        }
        #endregion
    }



}
