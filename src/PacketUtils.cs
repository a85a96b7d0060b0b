/*
 * Static helpers read and write little-endian integers and zero-terminated ASCII text in packet
 * byte arrays; a 16-bit byte swap and a byte-by-byte diff logger sit alongside them. None checks
 * bounds, so an index or length past the end of an array throws.
 */
using System;
using System.Linq;
using System.Text;

namespace ObleDor
    {
    public class PacketUtils
        {
        #region "Host/Nbo operations"

        // Get 16 bits from sourece (little endian)
        public static ushort getUInt16(byte[] data, int index)
        {
            // Low byte first: {0x34, 0x12} gives 0x1234.
            return (UInt16)((data[index]) + (data[index + 1] << 8));
        }

        // Get 32 bits from sourece (little endian)
        public static uint getUInt32(byte[] data, int index)
        {
            return (UInt32)((data[index]) + (data[index + 1] << 8) + (data[index + 2] << 16) + (data[index + 3] << 24));
        }

        // Get 64 bits from sourece (little endian)
        public static UInt64 getUInt64(byte[] data, int index)
            {
            // The first four bytes form the low half: 01 00 00 00 02 00 00 00 gives
            // 0x0000000200000001.
            return (UInt64)getUInt32(data, index) + 
                   ((UInt64)getUInt32(data, index + 4) << 32);
            }
    
        /// <summary>
        /// Counts bytes before the first zero, capped at max: "AB" then 0 gives 2; with no zero in
        /// range it returns max.
        /// </summary>
        public static int getStringLen(byte[] data, int start, int max)
            {
            int i;
    
            for(i = start; i < start+max; i++)
                {
                if(data[i] == (byte)0)
                    break;
                }

            return (i-start);
            }
        #endregion

        // Set 16 bits to target
        public static void setUInt16(byte[] data, int index, UInt16 value)
        {
            // Inverse of getUInt16: 0x1234 stores 0x34 then 0x12.
            data[index] = (byte)(value & 0xff);
            data[index + 1] = (byte)((value >> 8) & 0xff);
        }

        // Set 32 bits to target
        public static void setUInt32(byte[] data, int index, UInt32 value)
        {
            data[index] = (byte)((value) & 0xff);
            data[index + 1] = (byte)((value >> 8) & 0xff);
            data[index + 2] = (byte)((value >> 16) & 0xff);
            data[index + 3] = (byte)((value >> 24) & 0xff);
        }

        // Set 64 bits to target
        public static void setUInt64(byte[] data, int index, UInt64 value)
            {
            data[index] = (byte)((value) & 0xff);
            data[index + 1] = (byte)((value >> 8) & 0xff);
            data[index + 2] = (byte)((value >> 16) & 0xff);
            data[index + 3] = (byte)((value >> 24) & 0xff);
            data[index + 4] = (byte)((value >> 32) & 0xff);
            data[index + 5] = (byte)((value >> 40) & 0xff);
            data[index + 6] = (byte)((value >> 48) & 0xff);
            data[index + 7] = (byte)((value >> 56) & 0xff);
            }


        public static UInt16 ntohs(UInt16 val)
        {
            // Swaps the two bytes: 0x1234 becomes 0x3412.
            return (UInt16)((val >> 8) + ((val & 0xff) << 8));
        }

        /// <summary>
        /// Reads up to maxLength bytes, stopping at the first zero; ASCII decoding turns bytes over
        /// 127 into '?'.
        /// </summary>
        public static string ArrayToString(byte[] src, int startLoc, int maxLength)
            {
            int strLen = getStringLen(src, startLoc, maxLength);

            byte[] temp = new byte[strLen];

            Buffer.BlockCopy(src, startLoc, temp, 0, strLen);

            return System.Text.Encoding.ASCII.GetString(temp, 0, strLen);
            }

        internal static void SaveString(string src, byte[] dest, int startLoc, int maxLength)
            {
            // Truncates to maxLength. A string of exactly maxLength fills the field with no
            // trailing zero, and bytes after the terminator are left as they were.
            int minLen = Math.Min(maxLength, src.Length);

            Buffer.BlockCopy(System.Text.Encoding.ASCII.GetBytes(src), 0, dest, startLoc, minLen);

            if (maxLength > minLen) // place trailing zero if room
                dest[startLoc + minLen] = 0;
            }



        internal static void SaveRestOfString(string src, int skipCount, byte[] dest, int startLoc, int maxLength)
            {
            // Writes the text after the first skipCount characters; when nothing remains, only a
            // zero is written at startLoc, provided maxLength is above 0.
            if (src.Length > skipCount)
                SaveString(src.Substring(skipCount), dest, startLoc, maxLength);
            else
                SaveString("", dest, startLoc, maxLength);
            }

        /// <summary>
        /// Throws on differing lengths, otherwise logs each differing index with both bytes in hex;
        /// equal arrays log nothing.
        /// </summary>
        internal static void displayDifferences(Info classInfo, byte[] initial, byte[] newSave)
            {
            if (initial.Length != newSave.Length)
                throw new Exception(
                    string.Format("Initial len ({0}) != new len ({1})", initial.Length, newSave.Length));

            for (int i = 0; i < initial.Length; i++)
                {
                if (initial[i] != newSave[i])
                    {
                    classInfo.OutputDebug("{0}: 0x{1:x2} != 0x{2:x2}",i, initial[i], newSave[i]);
                    }
                }

            }
        }
    }
