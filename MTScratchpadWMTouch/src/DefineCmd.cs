/*
 * Describes a command as four header bytes followed by a variable-length data byte array.
 */
using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public struct DefineCmd
    {
        public Byte WR;
        public Byte Subcmd;
        public Byte reserve1;
        public Byte reserve2;
        
        public Byte[] data;
    }
}
