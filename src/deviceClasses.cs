/*
 * Holds small values that pair a display title with a number, used for board types, list entries
 * and encryption types, plus a named zone group. The zone group packs per-zone speaker and mic
 * flags into bytes, and it reads and writes the very array it was given.
 */
using System;

namespace ObleDor
{
    public class DeviceTypeName
    {
        public DeviceTypeName(UInt32 boardNum, string boardName)
        {
            sTypeName = boardName;
            nBoardType = boardNum;
        }

        public UInt32 BoardNum { get { return nBoardType; } }
        public string BoardName { get { return sTypeName; } }

        private UInt32 nBoardType;
        private string sTypeName;
    }

    public class ComboBoxData
    {
        public ComboBoxData(string title, int index, int value)
        {
            sTitle = title;
            nValue = value;
            nIndex = index;
        }

        /// <summary>
        /// The two-argument form uses the index as the value too, so ("Off", 2) gives Value 2 and
        /// Index 2.
        /// </summary>
        public ComboBoxData(string title, int index)
        {
            sTitle = title;
            nValue = index;
            nIndex = index;
        }

        public override string ToString()
        {
            return sTitle;
        }

        public int Value { get { return nValue; } set { nValue = value; } }
        public int Index { get { return nIndex; } }

        private string sTitle;
        private int nValue;
        private int nIndex;
    }

    public class EncryptionType
    {
        public EncryptionType(string title, int value)
        {
            sEncryptionType = title;
            nValue = value;
        }

        public override string ToString()
        {
            return sEncryptionType;
        }

        public int Value { get { return nValue; } }

        private string sEncryptionType;
        private int nValue;
    }

    public class ZoneGroup
    {
        /// <summary>
        /// Keeps the caller's array itself, not a copy, so the set calls change that array and
        /// getByZones returns it.
        /// </summary>
        public ZoneGroup(string title, Byte[] byGroupBits)
        {
            sName = title;
            byGroup = byGroupBits;
        }

        public override string ToString()
        {
            return sName;
        }

        /// <summary>
        /// Each byte covers four zones, with bits 0 to 3 for speakers and bits 4 to 7 for mics.
        /// Zone 6 uses byte 1 (6 &gt;&gt; 2) and bit 2 (6 &amp; 3), mask 0x04, for its speaker. A
        /// zone number of four times the array length or more throws IndexOutOfRangeException.
        /// </summary>
        public Boolean getSpeaker(int zone)
        {
            int offset = zone & 0x03;
            int bytePosition = zone >> 2;

            return ((byGroup[bytePosition] & (1 << offset)) != 0);
        }

        public void setSpeaker(int zone, Boolean bSpeakerSelected)
        {
            int offset = zone & 0x03;
            int bytePosition = zone >> 2;

            // Setting ORs in the zone's mask and clearing ANDs with its complement, so the other
            // seven flags in that byte are kept.
            if (bSpeakerSelected == true)
            {
                byGroup[bytePosition] |= (byte)(1 << offset);
            }
            else
                byGroup[bytePosition] &= (byte)~(1 << offset);
        }

        public Boolean getMic(int zone)
        {
            // Same layout as getSpeaker shifted up four bits, so zone 6 reads mask 0x40 in byte 1.
            int offset = (zone & 0x03) + 4;
            int bytePosition = zone >> 2;

            return ((byGroup[bytePosition] & (1 << offset)) != 0);
        }

        public void setMic(int zone, Boolean bSpeakerSelected)
        {
            int offset = (zone & 0x03) + 4;
            int bytePosition = zone >> 2;

            if (bSpeakerSelected == true)
            {
                byGroup[bytePosition] |= (byte)(1 << offset);
            }
            else
                byGroup[bytePosition] &= (byte)~(1 << offset);
        }

        internal Byte[] getByZones()
        {
            return byGroup;
        }

        // member data for ZoneGroup
        private string sName;
        private Byte[] byGroup;
    }
}
