/*
 * Maps a pointer size in bytes to a platform: 4 gives x86, 8 gives x64, and anything else gives
 * Unknown.
 */
using System;

namespace Selnomex.Tara.BusinessServices.FileConversion
{
    public static class SystemType
    {
        public enum Type
        {
            x86,
            x64,
            Unknown,
        }

        public static Type GetSystemType(int size)
        {
            switch (size)
            {
                case 4: return Type.x86;
                case 8: return Type.x64;
            }
            return Type.Unknown;
        }
    }
}
