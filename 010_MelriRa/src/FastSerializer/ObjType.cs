/*
 * Byte-backed type codes counting up from nullType at zero, so inserting or reordering members
 * shifts the value of every later code.
 */
using System;

namespace FastSerializer
{
    // Object types
    internal enum ObjType : byte
    {
        nullType = 0,
        boolType,
        byteType,
        uint16Type,
        uint32Type,
        uint64Type,
        sbyteType,
        int16Type,
        int32Type,
        int64Type,
        charType,
        stringType,
        singleType,
        doubleType,
        decimalType,
        dateTimeType,
        byteArrayType,
        charArrayType,
        otherType
    }
}
