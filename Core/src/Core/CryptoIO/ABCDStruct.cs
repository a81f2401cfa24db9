/*
 * Bundles four unsigned 32-bit words, A to D, as an internal value type copied on assignment.
 */
using System;

namespace Core.CryptoIO
{
    struct ABCDStruct
    {
        public UInt32 A;
        public UInt32 B;
        public UInt32 C;
        public UInt32 D;
    }
}
