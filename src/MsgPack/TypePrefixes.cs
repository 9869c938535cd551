/*
 * Declares MessagePack type prefix bytes and a kind enum for compiler variables.
 */
using System;
using MsgPack.Compiler;
using MsgPack;

namespace MsgPack
{
    public enum TypePrefixes : byte
    {
        /// <summary>
        /// Fix types carry their data in the bits shown as X: a byte matching 0XXXXXXX is itself a
        /// positive integer and 111XXXXX a negative one, while for FixRaw, FixArray and FixMap the
        /// low bits give the length or element count.
        /// </summary>
        PositiveFixNum = 0x00,      /* 0XXXXXXX */
        NegativeFixNum = 0xE0,      /* 111XXXXX */
        Nil = 0xC0,         /* 11000000 */
        False = 0XC2,       /* 11000010 */
        True = 0xC3,            /* 11000011 */
        Float = 0xCA,           /* 11001010 */
        Double = 0xCB,          /* 11001011 */
        UInt8 = 0xCC,           /* 11001100 */
        UInt16 = 0xCD,          /* 11001101 */
        UInt32 = 0xCE,          /* 11001110 */
        UInt64 = 0xCF,          /* 11001111 */
        Int8 = 0xD0,            /* 11010000 */
        Int16 = 0xD1,           /* 11010001 */
        Int32 = 0xD2,           /* 11010010 */
        Int64 = 0xD3,           /* 11010011 */
        /// <summary>
        /// Raw16 and Raw32 are followed by a 16- or 32-bit big-endian length, then that many raw
        /// bytes.
        /// </summary>
        Raw16 = 0xDA,           /* 11011010 */
        Raw32 = 0xDB,           /* 11011011 */
        Array16 = 0xDC,         /* 11011100 */
        Array32 = 0xDD,         /* 11011101 */
        Map16 = 0xDE,           /* 11011110 */
        Map32 = 0xDF,           /* 11011111 */
        FixRaw = 0xA0,          /* 101XXXXX */
        FixArray = 0x90,        /* 1001XXXX */
        FixMap = 0x80,          /* 1000XXXX */
    }
}

namespace MsgPack.Compiler
{
    public enum VariableType
    {
        Local,
        Arg
    }
}
