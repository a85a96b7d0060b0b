/*
 * Keeps an in-memory model of one SW7 device's configuration and writes edits back to the device.
 * The model is parsed from the fixed-layout UDP configuration packet the device reports.
 * updateDevice keeps a copy of that packet as byConfig and unpacks each field from its byte
 * offset. The properties expose those fields; most setters first refuse a read-only object, then
 * refuse fields whose bit in nWroteBits marks them as set from a CFG file. SaveToArray lays the
 * current fields over a copy of byConfig, and Save sends the result with a "SETt" prefix only when
 * it differs. Objects built by the constructors stay read-only; MakeCopy yields the editable
 * object that setters and Save need.
 */
using DACoreClassLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObleDor
{
	/// <summary>
	/// Byte layout shared by updateDevice and SaveToArray: MacAddress reads from 0 and the config
	/// type is at 6. IPv4 addresses take four bytes each at 7, 11, 15, 21, 27, 31, 97 and 103, and
	/// the device name takes 48 bytes at 38. Option words sit at 86, 88, 92, 153 and 598, and the
	/// CFG write mask is 64 bits at 160. The SIP block runs from 192 to 597 and the InformaCast
	/// domain takes 64 bytes at 600. MZC zone data runs from 664 to 765.
	/// </summary>
	public class SW7DeviceInterface
	{
		#region Constants

		/// <summary>
		/// Thrown by setters when the field's bit in nWroteBits says its value came from a CFG
		/// file, so the file value stays in place.
		/// </summary>
		private const string CfgOverwriteMessage = "This property can not be written to this device because this property was read from a CFG file during startup.";
		/// <summary>
		/// Thrown by the guarded setters, by setMzcZone and by Save while bReadOnly is true.
		/// </summary>
		private const string Sw7ReadOnlyMessage = "SW7DeviceInterface is READONLY, must use DeviceInterface.MakeCopy() to create an editable object";

		#endregion

		#region Private Member Variables

		#region Stored data from packets

		/// <summary>
		/// Shared context supplied by the creator. Save sends through its Adapters, findDevice
		/// locks and scans its Devices, and BoardTypeString asks it for board names. The copy
		/// constructor passes the same reference on rather than duplicating it.
		/// </summary>
		internal Info classInfo;
		/// <summary>
		/// Starts true for every constructed object, and only MakeCopy clears it. Each guarded
		/// setter and Save test it before doing anything else.
		/// </summary>
		internal bool bReadOnly = true;
		/// <summary>
		/// Null until updateAudioProfile or the AudioProfile setter supplies one; it is not part of
		/// the configuration packet.
		/// </summary>
		IP7AudioProfile audioProfile;

		/// <summary>
		/// Private copy of the last packet accepted by updateDevice, exactly the length
		/// FindIminSize returned for it. SaveToArray starts from this copy, so bytes it does not
		/// overwrite pass through unchanged. Save compares its output against this copy to skip
		/// unchanged writes.
		/// </summary>
		byte[] byConfig;

		MacAddress mac;
		/// <summary>
		/// Scratch value reused by updateDevice while turning each four-byte address into text;
		/// nothing else reads it.
		/// </summary>
		uint address;
		/// <summary>
		/// Scratch IPAddress used only inside updateDevice to format the value in address.
		/// </summary>
		System.Net.IPAddress ipAddr;

		/// <summary>
		/// Addresses are held as text and parsed back only in SaveToArray. A malformed string set
		/// through a property is therefore accepted here and only fails when Save packs the image.
		/// </summary>
		string sIPaddress;
		string sSubnetmask;
		string sGatewayAddress;
		/// <summary>
		/// Host-order copy of the 16-bit field at offset 19; updateDevice and SaveToArray both pass
		/// it through ntohs.
		/// </summary>
		ushort IPport;
		/// <summary>
		/// Byte 6 of the packet, written back unchanged by SaveToArray unless the field is altered.
		/// </summary>
		uint nConfigType;

		string sPeerAddress;
		ushort PeerPort;
		
		/// <summary>
		/// Four 8-bit lanes, highest first: the bytes at 35, 36, 91 and 95. Version unpacks them in
		/// the same order.
		/// </summary>
		uint dwDeviceVersion;
		bool bDHCP;
		string sDeviceName;
		
		/// <summary>
		/// 16-bit option word at offset 86, taken without byte swapping. The isRelay*,
		/// isSecurityEnabled and isSipDefaultToListen properties each flip one bit of it.
		/// </summary>
		ushort nIntercomOptions;
		ushort nDoorSeconds;
		
		string sDnsAddress1;
		string sDnsAddress2;
		uint nVolume;
		/// <summary>
		/// Backing field for both DebugMulticast and isDebugEnabled.
		/// </summary>
		bool bDebugMulticast;
		string sDebugAddress;
		bool bIGMPv3;
		uint defaultMicrophone;

		string sMusicIpAddress;
		ushort MusicIpPort;
		/// <summary>
		/// Read from a 16-bit field at offset 92 but held as uint. SaveToArray casts it to ushort,
		/// so any bits above 0xFFFF set through NicOptions are lost on save.
		/// </summary>
		uint nNicOptions;
		/// <summary>
		/// Byte 109, read only. SaveToArray never writes it, so the original byte survives in the
		/// copied image.
		/// </summary>
		uint nBoardType;
		uint nAgcMicLevel;
		/// <summary>
		/// Two 16-bit words joined into one value: the low half comes from offset 88 and the high
		/// half from offset 153. SaveToArray splits it back the same way.
		/// </summary>
		uint nIntercomOptionsBlind;
		/// <summary>
		/// 16-bit word at offset 598; its bit 0x0001 is isInformaCastDomainForced.
		/// </summary>
		uint nIntercomOptionsBlind2;

		string sInformaCastDomain;
		uint nFixedRtpPort;

		string sSecurityPassword;
		string sWebPassword;
		string sUserName;
		bool bBeepOnConnection;
		uint BGMusicRate;
		uint nRingVolume;

		/// <summary>
		/// 64-bit mask from offset 160. Each is...WrittenByConfig property tests one bit of it to
		/// decide whether the matching setter throws CfgOverwriteMessage. Only updateDevice assigns
		/// it, and SaveToArray leaves those eight bytes as read.
		/// </summary>
		ulong nWroteBits;

		// sip fields
		ushort nSipOptions;
		string sSipRegistrar;
		ushort nSipRegistrarPort;
		string sSipServer;
		ushort nSipServerPort;
		ushort nSipLocalPort;
		ushort nRtpLocalPort;
		string sSipExtension;
		string sSipPassword;
		string sSipAuthenticationName;
		string sSipOutdialExtension;
		string sSipRegistrar2;
		ushort nSipRegistrarPort2;
		string sSipServer2;
		ushort nSipServerPort2;
		string sSipOpenDoor;
		/// <summary>
		/// The four SIP timing values each occupy one byte (594 to 597); values above 255 are
		/// truncated by the byte cast in SaveToArray.
		/// </summary>
		uint nSipTimeout;
		uint nSipRegisterResendMaxTime;
		uint nSipKeepAlivePeriod;
		uint nSipRegisterRetryTimeout;

		/// <summary>
		/// 16-bit word at offset 762, taken without byte swapping; the doesMzc* and isMzc* option
		/// properties toggle its bits.
		/// </summary>
		ushort nDeviceMZCOptions;
		/// <summary>
		/// Read through ntohs from offset 764 and never written back.
		/// </summary>
		ushort nMZCVersion;
		/// <summary>
		/// Byte 664, just before the zone rows; read only, and SaveToArray leaves it as read.
		/// </summary>
		uint nMzcZoneCount;
		/// <summary>
		/// Byte 761, directly after the eight zone rows.
		/// </summary>
		uint nMzcZonesSpecified;
		/// <summary>
		/// Eight rows of 12 bytes copied from offset 665, so the block ends just before offset 761.
		/// MzcZones can replace the outer array and setMzcZone can replace one row. SaveToArray
		/// copies 12 bytes from each row back into the image.
		/// </summary>
		byte[][] byMzcZones;

		#endregion

		#region Combo Box Fields

		/// <summary>
		/// The four option lists are filled once per object by loadComboBoxDataSources. The
		/// DataSource properties hand out these same List instances, so callers share them with
		/// this object.
		/// </summary>
		List<ComboBoxData> relayTypes = new List<ComboBoxData>();
		List<ComboBoxData> audioInputTypes = new List<ComboBoxData>();
		List<ComboBoxData> backGroundMusicRateTypes = new List<ComboBoxData>();
		List<ComboBoxData> micTypes = new List<ComboBoxData>();

		#endregion

		#endregion

		#region Ctors

        /// <summary>
        /// Rebuilds from the source's byConfig rather than its fields, so the copy reflects the
        /// packet last read, not edits made on the source since. The profile is duplicated through
        /// IP7AudioProfile's own copy constructor, and the combo lists are built fresh. The result
        /// keeps bReadOnly's default of true; MakeCopy is what clears it.
        /// </summary>
        public SW7DeviceInterface(SW7DeviceInterface device)
        {
            // Same Info reference as the source; both objects then share its adapters and device
            // list.
            this.classInfo = device.classInfo;
            this.updateDevice(device.byConfig);
            // A source that never received a profile leaves the copy's profile null as well.
            if (device.audioProfile != null)
            {
                this.audioProfile = new IP7AudioProfile(device.audioProfile);
            }
            this.loadComboBoxDataSources();
        }

        /// <summary>
        /// Parses config immediately. A packet whose length is not what FindIminSize expects throws
        /// here, and no object is produced.
        /// </summary>
        public SW7DeviceInterface(Info classInfo, byte[] config)
        {
            this.classInfo = classInfo;
            this.updateDevice(config);
            this.loadComboBoxDataSources();
        }

        #endregion

        #region DeviceInterface Compatability Methods

        /// <summary>
        /// Replaces the profile with one parsed from packet. There is no bReadOnly check, so this
        /// also works on read-only objects, and the new profile does not inherit any earlier
        /// read-only setting.
        /// </summary>
        public void updateAudioProfile(byte[] packet)
        {
            audioProfile = new IP7AudioProfile(packet);
        }

        /// <summary>
        /// Create a copy of a device, this becomes the ONLY way to get 
        /// an editable version of the device after DeviceInterface 
        /// was changed to SW7DeviceInterface
        /// </summary>
        /// <returns>A full SW7DeviceInterface, read and write status</returns>
        public SW7DeviceInterface MakeCopy()
        {
            // The constructor re-parses this object's byConfig, so pending edits on this object
            // are not carried into the copy.
            SW7DeviceInterface newiface = new SW7DeviceInterface(this);
            // Only present once updateAudioProfile or the AudioProfile setter has run.
            if (newiface.audioProfile != null)
            {
                newiface.audioProfile.bReadOnly = false;
            }
            // The single place bReadOnly becomes false; every other construction path leaves
            // objects read-only.
            newiface.bReadOnly = false;
            return newiface;
        }

        /// <summary>
        /// Packs the current fields and sends them to the device. It returns true without sending
        /// anything when the packed bytes equal the bytes last read. Otherwise it returns whether
        /// the unicast send reported the whole packet's length. It throws on a read-only object, and
        /// also when any address string fails IPAddress.Parse inside SaveToArray.
        /// </summary>
        public bool Save()
        {
            if (bReadOnly)
            {
                throw new System.Exception(Sw7ReadOnlyMessage);
            }

            // SaveToArray parses every stored address string, so a malformed address throws here
            // before the change check and before any send.
            byte[] saveConfig = SaveToArray();

            // dont save if nothing has changed
            if (System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(this.byConfig, saveConfig))
            {
                // Unchanged bytes count as success with nothing sent. Save never replaces
                // byConfig, so the baseline stays the packet from the last updateDevice, and a
                // later Save of the same edits sends again.
                return true;
            }
            else
            {
                // display the changes made for debug logging
                PacketUtils.displayDifferences(classInfo, this.byConfig, saveConfig);
            }

            byte[] packet;

            // Unicast target on port 1459 is the currently stored address. If LocalIpAddress was
            // edited, that is the new address, not the one the device reported.
            System.Net.IPEndPoint target = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(this.sIPaddress),
                1459);

            // Layout: the four ASCII bytes of "SETt" followed by the whole configuration image, in
            // that order.
            packet = new byte[saveConfig.Length + 4];
            System.Buffer.BlockCopy(System.Text.Encoding.ASCII.GetBytes("SETt"), 0, packet, 0, 4);
            System.Buffer.BlockCopy(saveConfig, 0, packet, 4, saveConfig.Length);
            
            // always send on the broadcast address
            System.Net.IPEndPoint target_bcast = new System.Net.IPEndPoint(System.Net.IPAddress.Broadcast, 1459);

            // Send packet on all adapters
            Adapter.SendTo(classInfo.Adapters, packet, packet.Length, target_bcast);
            // Success is judged against the whole 1028-byte packet, header included.
            return Adapter.SendFromBestAdapter(classInfo, packet, target) == packet.Length;
        }


        /// <summary>
        /// Checks the length, keeps a private copy as the new byConfig, then unpacks every modelled
        /// field by fixed offset. IPport, PeerPort and MusicIpPort pass through ntohs; the other
        /// 16-bit values are kept as getUInt16 returns them. Calling it on an existing object
        /// overwrites every field and discards unsaved edits.
        /// </summary>
        public void updateDevice(byte[] config)
        {
            int configSize;

            // FindIminSize returns 0 for packets under 42 bytes, which stops parsing here;
            // otherwise it returns 1024.
            if ((configSize = FindIminSize(config)) == 0)
            {
                throw new System.Exception(string.Format("FindIminSize could not determine configuration size"));
            }

            // A 600-byte packet passes the first check but fails this one with "was 600 bytes
            // rather than expected 1024 bytes". Only 1024-byte packets continue past this point.
            if (configSize != config.Length)
            {
                throw new System.Exception(string.Format("updateDevice: udp packet was {0} bytes rather than expected {1} bytes for this version", config.Length, configSize));
            }

            // Copying means later changes to the caller's buffer do not reach byConfig or the Save
            // comparison.
            byConfig = new byte[configSize];
            System.Buffer.BlockCopy(config, 0, byConfig, 0, configSize);

            nConfigType = config[6];

            mac = new MacAddress(config, 0);
            // Each address field is read as a 32-bit value and rendered as dotted text through
            // IPAddress. The same scratch variables are reused for every address.
            address = PacketUtils.getUInt32(config, 7);
            ipAddr = new System.Net.IPAddress(address);
            sIPaddress = ipAddr.ToString();
            address = PacketUtils.getUInt32(config, 11);
            ipAddr = new System.Net.IPAddress(address);
            sSubnetmask = ipAddr.ToString();
            address = PacketUtils.getUInt32(config, 15);
            ipAddr = new System.Net.IPAddress(address);
            sGatewayAddress = ipAddr.ToString();

            // this is the port the SW7 is listening on to phone about incoming communications on
            IPport = PacketUtils.ntohs(PacketUtils.getUInt16(config, 19));

            address = PacketUtils.getUInt32(config, 21);
            ipAddr = new System.Net.IPAddress(address);
            sPeerAddress = ipAddr.ToString();
            // Peer port at 25, right after the peer address at 21, converted with ntohs like
            // IPport.
            PeerPort = PacketUtils.ntohs(PacketUtils.getUInt16(config, 25));
            
            // combine major[35] minor[36] common[91] patch[95] into one version number
            dwDeviceVersion = (uint)(config[35] << 24) + (uint)(config[36] << 16);
            if (config.Length > 90)
            {
                dwDeviceVersion += (uint)(config[91] << 8);
            }
            if (config.Length > 94)
            {
                dwDeviceVersion += (uint)(config[95]);
            }

            // Any nonzero byte means DHCP; SaveToArray writes back exactly 1 or 0.
            bDHCP = (config[37] != 0);

            // Fixed 48-byte text slot from 38 to 85, turned into a string by
            // PacketUtils.ArrayToString.
            sDeviceName = PacketUtils.ArrayToString(config, 38, 48);
            nIntercomOptions = PacketUtils.getUInt16(config, 86);
            // One byte even though the field is ushort, so the range read here is 0 to 255.
            nDoorSeconds = (ushort)config[90];

            // The DNS addresses sit at 27 and 31, ahead of the name; parse order does not matter
            // because each field has its own offset.
            address = PacketUtils.getUInt32(config, 27);
            ipAddr = new System.Net.IPAddress(address);
            sDnsAddress1 = ipAddr.ToString();
            
            address = PacketUtils.getUInt32(config, 31);
            ipAddr = new System.Net.IPAddress(address);
            sDnsAddress2 = ipAddr.ToString();

            // Byte 94 falls between the NIC option word at 92 and the version patch byte at 95.
            nVolume = config[94];
            bDebugMulticast = (config[96] != 0);

            address = PacketUtils.getUInt32(config, 97);
            ipAddr = new System.Net.IPAddress(address);
            sDebugAddress = ipAddr.ToString();

            bIGMPv3 = (config[101] != 0);
            defaultMicrophone = config[102];

            address = PacketUtils.getUInt32(config, 103);
            ipAddr = new System.Net.IPAddress(address);
            sMusicIpAddress = ipAddr.ToString();
            MusicIpPort = PacketUtils.ntohs(PacketUtils.getUInt16(config, 107));

            // The 16-bit NIC option word sits at 92, between the door byte at 90 and the volume at
            // 94.
            nNicOptions = PacketUtils.getUInt16(config, 92);
            nBoardType = config[109];
            nAgcMicLevel = config[110];
            // Low half of the combined intercom word; the high half is joined in further down.
            nIntercomOptionsBlind = PacketUtils.getUInt16(config, 88);
            nFixedRtpPort = PacketUtils.getUInt16(config, 156);
            
            sUserName = PacketUtils.ArrayToString(config, 119, 16);
            sWebPassword = PacketUtils.ArrayToString(config, 135, 16);
            bBeepOnConnection = (config[151] != 0);
            // Joins the second word above the first. For example, 0x0200 at 88 and 0x0001 at 153
            // give 0x00010200, which reads as doesPttSendBGAudio and isSipAlwaysConnected both
            // true.
            nIntercomOptionsBlind |= (uint)PacketUtils.getUInt16(config, 153) << 16;
            BGMusicRate = config[158];
            nRingVolume = config[159];
            // The whole CFG lock mask is taken here; every setter's lock check later reads this
            // value.
            nWroteBits = PacketUtils.getUInt64(config, 160);
            sSecurityPassword = PacketUtils.ArrayToString(config, 168, 16);

            // In the SIP block, 16-bit values are kept without byte swapping. Strings use fixed
            // slots, 48 bytes for hosts and credentials and 4 for the door code, and the four
            // timing values are single bytes.
            nSipOptions = PacketUtils.getUInt16(config, 192);
            sSipRegistrar = PacketUtils.ArrayToString(config, 194, 48);
            nSipRegistrarPort = PacketUtils.getUInt16(config, 242);
            sSipServer = PacketUtils.ArrayToString(config, 244, 48);
            nSipServerPort = PacketUtils.getUInt16(config, 292);
            nSipLocalPort = PacketUtils.getUInt16(config, 294);
            nRtpLocalPort = PacketUtils.getUInt16(config, 296);
            sSipExtension = PacketUtils.ArrayToString(config, 298, 48);
            sSipPassword = PacketUtils.ArrayToString(config, 346, 48);
            sSipAuthenticationName = PacketUtils.ArrayToString(config, 394, 48);
            sSipOutdialExtension = PacketUtils.ArrayToString(config, 442, 48);
            sSipRegistrar2 = PacketUtils.ArrayToString(config, 490, 48);
            nSipRegistrarPort2 = PacketUtils.getUInt16(config, 538);
            sSipServer2 = PacketUtils.ArrayToString(config, 540, 48);
            nSipServerPort2 = PacketUtils.getUInt16(config, 588);
            sSipOpenDoor = PacketUtils.ArrayToString(config, 590, 4);
            nSipTimeout = config[594];
            nSipRegisterResendMaxTime = config[595];
            nSipKeepAlivePeriod = config[596];
            nSipRegisterRetryTimeout = config[597];
            // Second intercom option word at 598, just after the SIP timing bytes.
            nIntercomOptionsBlind2 = PacketUtils.getUInt16(config, 598);

            // 64-byte slot from 600 to 663, ending right before the MZC zone count at 664.
            sInformaCastDomain = PacketUtils.ArrayToString(config, 600, 64);

            // MZC Zones
            nDeviceMZCOptions = PacketUtils.getUInt16(config, 762);
            // Only this MZC field goes through ntohs; the option word at 762 does not.
            nMZCVersion = PacketUtils.ntohs(PacketUtils.getUInt16(config, 764));
            // Zone count byte at 664 sits directly before the first zone row at 665.
            nMzcZoneCount = config[664];

            if (config.Length < 760)
            {
                // no zone group information available for odd sized packets
                return;
            }           

            // Zones-specified byte at 761 follows the last zone row.
            nMzcZonesSpecified = config[761];
            // A new outer array on every parse, so references obtained earlier from MzcZones keep
            // the old rows.
            byMzcZones = new byte[8][];

            for (int i = 0; i < 8; i++)
            {
                byMzcZones[i] = new byte[12];
                // Group i occupies bytes 665 + 12i through 676 + 12i; group 7 ends at 760, just
                // before the byte at 761.
                System.Buffer.BlockCopy(config, 665 + (i * 12), byMzcZones[i], 0, 12);
            }
        }

        /// <summary>
        /// Builds the outgoing image by copying byConfig and overwriting each editable field at the
        /// offset updateDevice reads it from, so the two methods must keep the same layout. Fields
        /// with no write step here keep their bytes as last read: the version bytes, board type,
        /// MZC zone count, MZC version and the nWroteBits mask. Narrowing casts truncate, so a
        /// Volume of 300 is stored as 44.
        /// </summary>
        internal byte[] SaveToArray()
        {
            // This local shadows the field; this.byConfig is the source image and stays untouched.
            byte[] byConfig = new byte[this.byConfig.Length];
            System.Buffer.BlockCopy(this.byConfig, 0, byConfig, 0, this.byConfig.Length);

            byConfig[6] = (byte)nConfigType;

            // Each address string is parsed again here. A malformed value throws FormatException
            // and a null one throws ArgumentNullException, both aborting Save before anything is
            // sent.
            System.Buffer.BlockCopy(System.Net.IPAddress.Parse(sIPaddress).GetAddressBytes(), 0, byConfig, 7, 4);
            System.Buffer.BlockCopy(System.Net.IPAddress.Parse(sSubnetmask).GetAddressBytes(), 0, byConfig, 11, 4);
            System.Buffer.BlockCopy(System.Net.IPAddress.Parse(sGatewayAddress).GetAddressBytes(), 0, byConfig, 15, 4);
            // Uses the same ntohs conversion that updateDevice applied when reading, so an
            // unedited port goes back as it came.
            PacketUtils.setUInt16(byConfig, 19, PacketUtils.ntohs(IPport));

            System.Buffer.BlockCopy(System.Net.IPAddress.Parse(sPeerAddress).GetAddressBytes(), 0, byConfig, 21, 4);
            PacketUtils.setUInt16(byConfig, 25, PacketUtils.ntohs(PeerPort));
            
            System.Buffer.BlockCopy(System.Net.IPAddress.Parse(sDnsAddress1).GetAddressBytes(), 0, byConfig, 27, 4);
            System.Buffer.BlockCopy(System.Net.IPAddress.Parse(sDnsAddress2).GetAddressBytes(), 0, byConfig, 31, 4);

            // major[35] common[91] minor[36] patch[95]
            
            byConfig[37] = bDHCP ? (byte)1 : (byte)0;
            // SaveString writes the name into the same 48-byte slot it was read from.
            PacketUtils.SaveString(sDeviceName, byConfig, 38, 48);
            PacketUtils.setUInt16(byConfig, 86, nIntercomOptions);
            // Only the low 16 bits go to offset 88; the high half is written at 153 further down.
            PacketUtils.setUInt16(byConfig, 88, (ushort)(nIntercomOptionsBlind & 0x0000ffff));
            byConfig[90] = (byte)nDoorSeconds;
            // The ushort cast keeps only the bits the 16-bit field at 92 can hold.
            PacketUtils.setUInt16(byConfig, 92, (ushort)nNicOptions);
            byConfig[94] = (byte)nVolume;
            byConfig[96] = bDebugMulticast ? (byte)1 : (byte)0;
            System.Buffer.BlockCopy(System.Net.IPAddress.Parse(sDebugAddress).GetAddressBytes(), 0, byConfig, 97, 4);

            byConfig[101] = bIGMPv3 ? (byte)1 : (byte)0;

            byConfig[102] = (byte)defaultMicrophone;
            System.Buffer.BlockCopy(System.Net.IPAddress.Parse(sMusicIpAddress).GetAddressBytes(), 0, byConfig, 103, 4);
            PacketUtils.setUInt16(byConfig, 107, PacketUtils.ntohs(MusicIpPort));
            byConfig[110] = (byte)nAgcMicLevel;
            PacketUtils.setUInt16(byConfig, 156, (ushort)nFixedRtpPort);
            PacketUtils.SaveString(sUserName, byConfig, 119, 16);
            PacketUtils.SaveString(sWebPassword, byConfig, 135, 16);

            byConfig[151] = bBeepOnConnection ? (byte)1 : (byte)0;
            // High half of the combined word goes to 153; for 0x00010200 that is 0x0001 here,
            // after 0x0200 went to 88.
            PacketUtils.setUInt16(byConfig, 153, (ushort)(nIntercomOptionsBlind >> 16));

            byConfig[158] = (byte)BGMusicRate;
            byConfig[159] = (byte)nRingVolume;

            PacketUtils.SaveString(sSecurityPassword, byConfig, 168, 16);

            // sip settings
            PacketUtils.setUInt16(byConfig, 192, nSipOptions);
            PacketUtils.SaveString(sSipRegistrar, byConfig, 194, 48);
            PacketUtils.setUInt16(byConfig, 242, nSipRegistrarPort);
            PacketUtils.SaveString(sSipServer, byConfig, 244, 48);
            PacketUtils.setUInt16(byConfig, 292, nSipServerPort);
            PacketUtils.setUInt16(byConfig, 294, nSipLocalPort);
            PacketUtils.setUInt16(byConfig, 296, nRtpLocalPort);
            PacketUtils.SaveString(sSipExtension, byConfig, 298, 48);
            PacketUtils.SaveString(sSipPassword, byConfig, 346, 48);
            PacketUtils.SaveString(sSipAuthenticationName, byConfig, 394, 48);
            PacketUtils.SaveString(sSipOutdialExtension, byConfig, 442, 48);
            PacketUtils.SaveString(sSipRegistrar2, byConfig, 490, 48);
            PacketUtils.setUInt16(byConfig, 538, nSipRegistrarPort2);
            PacketUtils.SaveString(sSipServer2, byConfig, 540, 48);
            PacketUtils.setUInt16(byConfig, 588, nSipServerPort2);
            PacketUtils.SaveString(sSipOpenDoor, byConfig, 590, 4);
            // Single-byte fields: a value of 256 or more wraps, for example 300 becomes 44.
            byConfig[594] = (byte)nSipTimeout;
            byConfig[595] = (byte)nSipRegisterResendMaxTime;
            byConfig[596] = (byte)nSipKeepAlivePeriod;
            byConfig[597] = (byte)nSipRegisterRetryTimeout;
            PacketUtils.setUInt16(byConfig, 598, (ushort)nIntercomOptionsBlind2);

            PacketUtils.SaveString(sInformaCastDomain, byConfig, 600, 64);

            // Written without ntohs, matching how updateDevice read it.
            PacketUtils.setUInt16(byConfig, 762, nDeviceMZCOptions);

            byConfig[761] = (byte)nMzcZonesSpecified;
            // Every row must hold at least 12 bytes; a shorter row stored through MzcZones makes
            // BlockCopy throw ArgumentException here.
            for (int i = 0; i < 8; i++)
            {
                System.Buffer.BlockCopy(byMzcZones[i], 0, byConfig, 665 + (i * 12), 12);
            }

            return byConfig;
        }

        #endregion
    
        #region Combo Box Methods

        /// <summary>
        /// Called once by each constructor. The loaders only Add, so calling this again on the same
        /// object appends a second copy of every entry.
        /// </summary>
        internal void loadComboBoxDataSources()
        {
            loadRelayTypesComboBoxData();
            loadAudioInputTypesComboBoxData();
            loadBackGroundMusicRateTypesComboBoxData();
            loadMicTypesComboBoxData();
        }

        /// <summary>
        /// Loads the data for the relay type datasource
        /// </summary>
        internal void loadRelayTypesComboBoxData()
        {
            // Each entry pairs a display label with a code value; the relay values are 0, 1, 3 and
            // 4.
            relayTypes.Add(new ComboBoxData("Factory Defaults", 0));
            relayTypes.Add(new ComboBoxData("Door / Relay Output", 1));
            relayTypes.Add(new ComboBoxData("Activate On...", 3));
            relayTypes.Add(new ComboBoxData("Activate On PTT", 4));
        }

        /// <summary>
        /// Loads the data for the audio input types datasource
        /// </summary>
        internal void loadAudioInputTypesComboBoxData()
        {
            // Three entries with code values 0 to 2.
            audioInputTypes.Add(new ComboBoxData("Microphone", 0));
            audioInputTypes.Add(new ComboBoxData("Line in", 1));
            audioInputTypes.Add(new ComboBoxData("Line-In Idle Audio", 2));
        }

        /// <summary>
        /// Loads the data for the background music type datasource
        /// </summary>
        internal void loadBackGroundMusicRateTypesComboBoxData()
        {
            // Labels are the numeric strings shown to the user, paired with code values 0 to 3.
            backGroundMusicRateTypes.Add(new ComboBoxData("8000", 0));
            backGroundMusicRateTypes.Add(new ComboBoxData("11025", 1));
            backGroundMusicRateTypes.Add(new ComboBoxData("16000", 2));
            backGroundMusicRateTypes.Add(new ComboBoxData("22050", 3));
        }

        /// <summary>
        /// Loads the datafor the microphone type datasource
        /// </summary>
        internal void loadMicTypesComboBoxData()
        {
            // The third argument carries the matching NetworkAudio payload type as an int
            // alongside the code value.
            micTypes.Add(new ComboBoxData("PCM", 0, (int)NetworkAudio.AudioPayloadType.PAYLOAD_L16));
            micTypes.Add(new ComboBoxData("uLaw", 1, (int)NetworkAudio.AudioPayloadType.PAYLOAD_ULAW));
        }

        #endregion
        
        #region SW7 Parsing Helper Methods

        /// <summary>
        /// Looks only at the length: it returns 0 for fewer than 42 bytes and the fixed size 1024
        /// otherwise. updateDevice treats 0 as unreadable and any other length mismatch as an
        /// error.
        /// </summary>
        internal static int FindIminSize(byte[] config)
        {
            const int SW7MINSIZE = 42;
            const int SW7MAX_SIZE = 1023 + 1;

            if (config.Length < SW7MINSIZE)
            {
                return 0;
            }

            return SW7MAX_SIZE;
        }

        #endregion

        #region Static Helper Methods

        /// <summary>
        /// Requires a MAC that MacAddress.isValidMac accepts, then a usable size. Because
        /// FindIminSize yields 0 or 1024, the comparison with 117 rejects only packets shorter than
        /// 42 bytes. A packet that passes here can still fail updateDevice's exact 1024-byte check.
        /// </summary>
        public static bool isValidPacket(byte[] packet)
        {
            if (MacAddress.isValidMac(packet) == false)
            {
                return false;
            }

            if (FindIminSize(packet) < 117)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the already known DeviceInterface whose SW7 part has the same MAC as the packet,
        /// or null when none matches.
        /// </summary>
        public static ObleDor.DeviceInterface findDevice(byte[] packet, Info classInfo)
        {
            // Full parse of the packet; it throws for packets that are not 1024 bytes long, and
            // only the Mac of this temporary object is used.
            SW7DeviceInterface sw7device = new SW7DeviceInterface(classInfo, packet);

            // Takes the shared device-list lock so changes by other holders of oLockDevices cannot
            // interleave with the scan.
            lock (classInfo.oLockDevices)
            {
                foreach (ObleDor.DeviceInterface eDevice in classInfo.Devices)
                {
                    // Matches on the MAC's string form. The first SW7 entry with that MAC wins,
                    // and non-SW7 entries are skipped before their SW7 member is touched.
                    if (eDevice.isSW7Device && eDevice.SW7.Mac == sw7device.Mac)
                    {
                        return eDevice;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Writeable Status Properties

        public bool isReadOnly 
        {
            get 
            {
                return bReadOnly;
            }
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// String form of the MacAddress read from offset 0; findDevice compares devices by this
        /// value.
        /// </summary>
        public string Mac
        {
            get
            {
                return mac.ToString();
            }
        }

        /// <summary>
        /// Read-only view of byte 6; SaveToArray still writes the field back.
        /// </summary>
        [System.Obsolete("ConfigType has no use with the SW7")]
        public uint ConfigType
        {
            get
            {
                return nConfigType;
            }
        }

        /// <summary>
        /// Stored as given and written into the 48-byte slot by SaveString at Save time.
        /// </summary>
        public string Name
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                sDeviceName = value;
            }
            get
            {
                return sDeviceName;
            }
        }

        /// <summary>
        /// Setting requires an editable object with isDHCP false, so set isDHCP to false first when
        /// switching to static addressing. The text is not checked until SaveToArray parses it, and
        /// Save also sends its unicast to this value.
        /// </summary>
        public string LocalIpAddress
        {
            get
            {
                return sIPaddress;
            }
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isDHCP)
                {
                    throw new System.Exception(string.Format("SW7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sIPaddress = value;
            }
        }

        /// <summary>
        /// Same guards as LocalIpAddress: editable object and DHCP off.
        /// </summary>
        public string LocalSubnetMask
        {
            get
            {
                return sSubnetmask;
            }
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isDHCP)
                {
                    throw new System.Exception(string.Format("SW7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sSubnetmask = value;
            }
        }

        /// <summary>
        /// Same guards as LocalIpAddress; the value goes to offset 15 on save.
        /// </summary>
        public string LocalGatewayAddress
        {
            get
            {
                return sGatewayAddress;
            }
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isDHCP)
                {
                    throw new System.Exception(string.Format("SW7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sGatewayAddress = value;
            }
        }

        /// <summary>
        /// DNS servers follow the same static-addressing rule as the local address fields.
        /// </summary>
        public string DnsAddress1
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isDHCP)
                {
                    throw new System.Exception(string.Format("SW7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sDnsAddress1 = value;
            }
            get
            {
                return sDnsAddress1;
            }
        }

        /// <summary>
        /// Second DNS server, offset 31, guarded the same way as DnsAddress1.
        /// </summary>
        public string DnsAddress2
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isDHCP)
                {
                    throw new System.Exception(string.Format("SW7DeviceInterface: DHCP is set, only available to SET in static addressing mode"));
                }
                sDnsAddress2 = value;
            }
            get
            {
                return sDnsAddress2;
            }
        }

        /// <summary>
        /// Read-only host-order view of the port at offset 19.
        /// </summary>
        public ushort P2PServerPort
        {
            get
            {
                return IPport;
            }
        }

        /// <summary>
        /// Peer address from offset 21, exposed read-only although SaveToArray writes it back.
        /// </summary>
        public string ServerAddress
        {
            get
            {
                return sPeerAddress;
            }
        }

        public ushort ServerPort
        {
            get
            {
                return PeerPort;
            }
        }

        /// <summary>
        /// Unpacks the four 8-bit lanes of dwDeviceVersion from highest to lowest; SaveToArray
        /// never writes these bytes.
        /// </summary>
        public string Version
        {
            get
            {
                return string.Format("{0}.{1}.{2}.{3}",
                    dwDeviceVersion >> 24,
                    (dwDeviceVersion >> 16) & 0xff,
                    (dwDeviceVersion >> 8) & 0xff,
                    (dwDeviceVersion >> 0) & 0xff);
            }
        }

        /// <summary>
        /// No CFG lock on this flag. Changing it immediately enables or blocks the address and DNS
        /// setters above.
        /// </summary>
        public bool isDHCP
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                bDHCP = value;
            }
            get
            {
                return bDHCP;
            }
        }

        /// <summary>
        /// Replaces the whole 16-bit word, including bits the single-flag properties manage.
        /// </summary>
        public ushort IntercomOptions
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nIntercomOptions = value;
            }
            get
            {
                return nIntercomOptions;
            }
        }

        /// <summary>
        /// Kept as ushort but saved as one byte, so 256 is stored as 0.
        /// </summary>
        public ushort DoorSeconds
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nDoorSeconds = value;
            }
            get
            {
                return nDoorSeconds;
            }
        }

        /// <summary>
        /// Saved as the single byte at 94.
        /// </summary>
        public uint Volume
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nVolume = value;
            }
            get
            {
                return nVolume;
            }
        } // function

        /// <summary>
        /// Both this setter and isDebugEnabled are refused when the CFG multicast bit (0x1) is set.
        /// </summary>
        public bool DebugMulticast
        {
            set
            {
                // note: this is actually a direct write - does not go
                // through firmware debug select code path. use this
                // method to set the debug multicast value rather than
                // the debug enabled value, which is exposed to the gui
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isDebugFlagWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                bDebugMulticast = value;
            }
            get
            {
                return bDebugMulticast;
            }
        } // function

        /// <summary>
        /// Locked by its own CFG bit, 0x2, separate from the multicast flag's bit.
        /// </summary>
        public string DebugAddress
        {
            set
            {
                // note: this is actually a direct write - does not go
                // through firmware debug select code path. use this
                // method to set the debug multicast address rather than
                // the debug enabled value, which is exposed to the gui
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isDebugAddrWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sDebugAddress = value;
            }
            get
            {
                return sDebugAddress;
            }
        }

        /// <summary>
        /// Same field and same lock bit as DebugMulticast, so the two properties always read the
        /// same value.
        /// </summary>
        public bool isDebugEnabled
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isDebugFlagWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                bDebugMulticast = value;
            }
            get
            {
                return bDebugMulticast;
            }
        }

        /// <summary>
        /// Saved as byte 101, either 1 or 0.
        /// </summary>
        public bool useIGMPv3
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                bIGMPv3 = value;
            }
            get
            {
                return bIGMPv3;
            }
        }
        
        /// <summary>
        /// Bit 0x0040 of nNicOptions, locked by the idle-audio volume CFG bit.
        /// </summary>
        public bool isBGAudioEnabled
        {
            set
            {
                UInt16 dwNicOption_BgMusic = 0x0040;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isIdleAudioVolumeWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }

                // Setting or clearing this bit leaves the other option bits as they were.
                if (value == true)
                {
                    nNicOptions |= dwNicOption_BgMusic;
                }
                else   
                {
                    // (ushort)~0x0040 is 0xFFBF; widened for the &=, it also clears bits 16 and up
                    // of nNicOptions, which SaveToArray would drop anyway.
                    nNicOptions &= (ushort)~dwNicOption_BgMusic;
                }
            }
            get
            {
                return (nNicOptions & 0x0040) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0200 of the low half of nIntercomOptionsBlind, so it lands in the word at offset
        /// 88; it has no CFG lock.
        /// </summary>
        public bool doesPttSendBGAudio
        {
            set
            {
                const UInt32 dwIOption_BackgroundMusicPtt = 0x0200;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value == true)
                {
                    nIntercomOptionsBlind |= dwIOption_BackgroundMusicPtt;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwIOption_BackgroundMusicPtt;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x0200) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x2000 of nNicOptions; it has no CFG lock.
        /// </summary>
        public bool isInformaCastEnabled
        {
            set
            {
                UInt16 dwNicOption_InformaCast = 0x2000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (value)
                {
                    nNicOptions |= dwNicOption_InformaCast;
                }
                else
                {
                    nNicOptions &= (ushort)~dwNicOption_InformaCast;
                }
            }
            get
            {
                return (nNicOptions & 0x2000) != 0;
            }        
        }

        /// <summary>
        /// Saved as byte 151, either 1 or 0.
        /// </summary>
        public bool doesInformaCastBeepOnConnection
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                bBeepOnConnection = value;
            }
            get
            {
                return bBeepOnConnection;
            }        
        }

        /// <summary>
        /// Bit 0x0001 of the second intercom word at offset 598.
        /// </summary>
        public bool isInformaCastDomainForced   
        {
            set
            {
                UInt16 dwIOption2_InforamCastIgnoreDomain = 0x0001;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptionsBlind2 |= dwIOption2_InforamCastIgnoreDomain;
                }
                else
                {
                    nIntercomOptionsBlind2 &= (ushort)~dwIOption2_InforamCastIgnoreDomain;
                }
            }
            get
            {
                return (nIntercomOptionsBlind2 & 0x0001) != 0;
            }        
        }

        /// <summary>
        /// Saved into the 64-byte slot at 600; longer text is handled by PacketUtils.SaveString.
        /// </summary>
        public string InformaCastDomain
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                sInformaCastDomain = value;
            }
            get
            {
                return sInformaCastDomain;
            }        
        }

        /// <summary>
        /// Shared list built by loadMicTypesComboBoxData.
        /// </summary>
        public List<ComboBoxData> MicrophoneTypeDataSource
        {
            get
            {
                return micTypes;
            }        
        }

        /// <summary>
        /// Saved as the single byte at 102.
        /// </summary>
        public uint DefaultMicrophone
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                defaultMicrophone = value;
            }
            get
            {
                return defaultMicrophone;
            }        
        }

        /// <summary>
        /// Locked by the idle-audio address CFG bit; saved at offset 103.
        /// </summary>
        public string MusicAddress
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isIdleAudioAddressWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sMusicIpAddress = value;
            }
            get
            {
                return sMusicIpAddress;
            }        
        }

        /// <summary>
        /// Locked by the idle-audio port CFG bit and saved through ntohs at 107.
        /// </summary>
        public ushort MusicPort
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isIdleAudioPortWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                MusicIpPort = value;
            }
            get
            {
                return MusicIpPort;
            }        
        }

        /// <summary>
        /// Raw access to all NIC option bits, bypassing the per-bit CFG locks that isBGAudioEnabled
        /// checks.
        /// </summary>
        public uint NicOptions
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nNicOptions = value;
            }
            get
            {
                return nNicOptions;
            }        
        }

        /// <summary>
        /// Byte 109 as read; there is no setter, and Save keeps the original byte.
        /// </summary>
        public uint BoardType
        {
            get
            {
                return nBoardType;
            }        
        }

        /// <summary>
        /// Name lookup is delegated to the shared Info object.
        /// </summary>
        public string BoardTypeString
        {
            get
            {
                return classInfo.GetBoardName(nBoardType);
            }        
        }

        /// <summary>
        /// Saved as the single byte at 110.
        /// </summary>
        public uint AgcMicLevel
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nAgcMicLevel = value;
            }
            get
            {
                return nAgcMicLevel;
            }        
        }

        /// <summary>
        /// Raw access to all 32 bits, bypassing the CFG locks that the single-bit SIP properties
        /// check. Both halves are saved, to offsets 88 and 153.
        /// </summary>
        public uint IntercomOptionsBlind
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nIntercomOptionsBlind = value;
            }
            get
            {
                return nIntercomOptionsBlind;
            }        
        }

        /// <summary>
        /// Shares its CFG lock bit with RtpLocalPort; saved as 16 bits at 156.
        /// </summary>
        public uint FixedRtpPort
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipRtpPortWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                nFixedRtpPort = value;
            }
            get
            {
                return nFixedRtpPort;
            }        
        }

        /// <summary>
        /// Saved into a 16-byte slot at 119.
        /// </summary>
        public string WebUserName
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isWebUserNameWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sUserName = value;
            }
            get
            {
                return sUserName;
            }        
        }

        /// <summary>
        /// Saved into a 16-byte slot at 135.
        /// </summary>
        public string WebPassword
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isWebPasswordWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sWebPassword = value;
            }
            get
            {
                return sWebPassword;
            }        
        }

        /// <summary>
        /// Refused when the web-password CFG bit is set, the same bit WebPassword checks; saved
        /// into a 16-byte slot at 168.
        /// </summary>
        public string SecurityPassword
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isWebPasswordWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSecurityPassword = value;
            }
            get
            {
                return sSecurityPassword;
            }        
        }

        /// <summary>
        /// Shared list built by loadBackGroundMusicRateTypesComboBoxData.
        /// </summary>
        public List<ComboBoxData> BackGroundMusicRateDataSource
        {
            get
            {
                return backGroundMusicRateTypes;
            }        
        }

        /// <summary>
        /// Saved as the single byte at 158.
        /// </summary>
        public uint BackGroundMusicRate
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                BGMusicRate = value;
            }
            get
            {
                return BGMusicRate;
            }        
        }

        /// <summary>
        /// Raw 16-bit SIP option word at 192, bypassing the per-bit CFG locks of isSipEnabled and
        /// the related properties.
        /// </summary>
        public ushort SipOptions
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nSipOptions = value;
            }
            get
            {
                return nSipOptions;
            }        
        }

        /// <summary>
        /// The SIP host, port and credential setters below share one pattern: the read-only check,
        /// then the field's own CFG bit, then plain assignment with no format or range check.
        /// </summary>
        public string SipRegistrar1
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipRegistrar1WrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipRegistrar = value;
            }
            get
            {
                return sSipRegistrar;
            }        
        }

        /// <summary>
        /// Saved as 16 bits at 242 without byte swapping.
        /// </summary>
        public ushort SipRegistrar1Port
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipRegistrar1PortWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                nSipRegistrarPort = value;
            }
            get
            {
                return nSipRegistrarPort;
            }        
        }

        /// <summary>
        /// Saved into the 48-byte slot at 490.
        /// </summary>
        public string SipRegistrar2
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipRegistrar2WrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipRegistrar2 = value;
            }
            get
            {
                return sSipRegistrar2;
            }        
        }

        public ushort SipRegistrar2Port
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipRegistrar2PortWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                nSipRegistrarPort2 = value;
            }
            get
            {
                return nSipRegistrarPort2;
            }        
        }

        /// <summary>
        /// Saved into the 48-byte slot at 244; locked by its own CFG bit.
        /// </summary>
        public string SipServer1
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipServer1WrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipServer = value;
            }
            get
            {
                return sSipServer;
            }        
        }

        public ushort SipServer1Port
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipServer1PortWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                nSipServerPort = value;
            }
            get
            {
                return nSipServerPort;
            }        
        }

        public string SipServer2
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipServer2WrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipServer2 = value;
            }
            get
            {
                return sSipServer2;
            }        
        }

        public ushort SipServer2Port
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipServer2PortWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                nSipServerPort2 = value;
            }
            get
            {
                return nSipServerPort2;
            }        
        }

        /// <summary>
        /// Saved as 16 bits at 294.
        /// </summary>
        public ushort SipLocalPort
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipLocalPortWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                nSipLocalPort = value;
            }
            get
            {
                return nSipLocalPort;
            }        
        }

        /// <summary>
        /// Same CFG lock bit as FixedRtpPort, so one CFG entry freezes both ports.
        /// </summary>
        public ushort RtpLocalPort
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipRtpPortWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                nRtpLocalPort = value;
            }
            get
            {
                return nRtpLocalPort;
            }        
        }

        public string SipExtension
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipExtensionWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipExtension = value;
            }
            get
            {
                return sSipExtension;
            }        
        }

        public string SipPassword
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipPasswordWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipPassword = value;
            }
            get
            {
                return sSipPassword;
            }        
        }

        public string SipOutdialExtension
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipOutdialExtensionWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipOutdialExtension = value;
            }
            get
            {
                return sSipOutdialExtension;
            }        
        }

        /// <summary>
        /// Four-byte slot at 590.
        /// </summary>
        public string SipOpenDoorCode
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipDoorCodeWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipOpenDoor = value;
            }
            get
            {
                return sSipOpenDoor;
            }        
        }

        /// <summary>
        /// Saved as the single byte at 594.
        /// </summary>
        public uint SipTimeout
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipCallTimeoutWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                nSipTimeout = value;
            }
            get
            {
                return nSipTimeout;
            }        
        }

        /// <summary>
        /// The three timing setters from here have no CFG lock, only the read-only check.
        /// </summary>
        public uint SipRegisterResendMaxTime
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nSipRegisterResendMaxTime = value;
            }
            get
            {
                return nSipRegisterResendMaxTime;
            }        
        }

        public uint SipKeepAlivePeriod
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nSipKeepAlivePeriod = value;
            }
            get
            {
                return nSipKeepAlivePeriod;
            }        
        }

        public uint SipRegisterRetryPeriod
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nSipRegisterRetryTimeout = value;
            }
            get
            {
                return nSipRegisterRetryTimeout;
            }        
        }

        /// <summary>
        /// Saved into the 48-byte slot at 394.
        /// </summary>
        public string SipAuthenticationName
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipAuthenticationWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                sSipAuthenticationName = value;
            }
            get
            {
                return sSipAuthenticationName;
            }        
        }

        /// <summary>
        /// true sets bit 0x0001 of nSipOptions and false clears it; the getter reports that same
        /// bit.
        /// </summary>
        public bool isSipEnabled
        {
            set
            {
                UInt16 dwSopt_SipSuspend = 0x0001;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipEnabledWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }

                if (value)
                {
                    nSipOptions |= dwSopt_SipSuspend;
                }
                else
                {
                    nSipOptions &= (ushort)~dwSopt_SipSuspend;
                }
            }
            get
            {
                return (nSipOptions & 0x0001) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0002 of nSipOptions, with its own CFG lock.
        /// </summary>
        public bool isSipOutDialEnabled
        {
            set
            {
                UInt16 dwSopt_DialOut = 0x0002;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipOutdialWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                if (value)
                {
                    nSipOptions |= dwSopt_DialOut;
                }
                else
                {
                    nSipOptions &= (ushort)~dwSopt_DialOut;
                }
            }
            get
            {
                return (nSipOptions & 0x0002) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0008 of nSipOptions. It is a different word from isSipDefaultToListen's 0x0008,
        /// which lives in nIntercomOptions.
        /// </summary>
        public bool isSipPeerToPeer
        {
            set
            {
                UInt16 dwSopt_PeerToPeer = 0x0008;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipPeerToPeerWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                if (value)
                {
                    nSipOptions |= dwSopt_PeerToPeer;
                }
                else
                {
                    nSipOptions &= (ushort)~dwSopt_PeerToPeer;
                }
            }
            get
            {
                return (nSipOptions & 0x0008) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0004 of nSipOptions, with its own CFG lock.
        /// </summary>
        public bool isSipFullDuplex
        {
            set
            {
                UInt16 dwSopt_FullDuplex = 0x0004;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipFullDuplexWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }

                if (value)
                {
                    nSipOptions |= dwSopt_FullDuplex;
                }
                else
                {
                    nSipOptions &= (ushort)~dwSopt_FullDuplex;
                }
            }
            get
            {
                return (nSipOptions & 0x0004) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0008 of nIntercomOptions at offset 86; it has no CFG lock.
        /// </summary>
        public bool isSipDefaultToListen
        {
            set
            {
                UInt16 dwIOption_SipListen = 0x0008;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptions |= dwIOption_SipListen;
                }
                else
                {
                    nIntercomOptions &= (ushort)~dwIOption_SipListen;
                }
            }
            get
            {
                return (nIntercomOptions & 0x0008) != 0;
            }        
        }

        /// <summary>
        /// 0x00010000 is bit 0x0001 of the high half, so it is saved in the word at offset 153.
        /// </summary>
        public bool isSipAlwaysConnected
        {
            set
            {
                const UInt32 dwIOption2_SipConstantRx = 0x00010000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptionsBlind |= dwIOption2_SipConstantRx;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwIOption2_SipConstantRx;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x00010000) != 0;
            }        
        }

        /// <summary>
        /// 0x00200000 lands as bit 0x0020 of the word at 153.
        /// </summary>
        public bool isSipRegistrarIsProxy
        {
            set
            {
                const UInt32 dwSopt_RegistrarIsProxy = 0x00200000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipRegistrarIsProxyWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }

                if (value)
                {
                    nIntercomOptionsBlind |= dwSopt_RegistrarIsProxy;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwSopt_RegistrarIsProxy;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x00200000) != 0;
            }        
        }

        /// <summary>
        /// 0x01000000 lands as bit 0x0100 of the word at 153.
        /// </summary>
        public bool isSipTcp
        {
            set
            {
                const UInt32 dwSopt_TCP = 0x01000000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipTcpWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }
                if (value)
                {
                    nIntercomOptionsBlind |= dwSopt_TCP;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwSopt_TCP;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x01000000) != 0;
            }        
        }

        /// <summary>
        /// 0x80000000 lands as bit 0x8000 of the word at 153; it has no CFG lock.
        /// </summary>
        public bool isSipFreshCredentials
        {
            set
            {
                const UInt32 dwIOption_SipFreshCredentials = 0x80000000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (value)
                {
                    nIntercomOptionsBlind |= dwIOption_SipFreshCredentials;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwIOption_SipFreshCredentials;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x80000000) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0008 of the low half, so it is saved in the word at 88.
        /// </summary>
        public bool isSipPttEndsCall
        {
            set
            {
                const UInt32 dwSopt_PttEndsCall = 0x00000008;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipPttEndsCallWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }

                if (value)
                {
                    nIntercomOptionsBlind |= dwSopt_PttEndsCall;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwSopt_PttEndsCall;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x00000008) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0010 of the low half, saved in the word at 88.
        /// </summary>
        public bool isSipSensorEndsCall
        {
            set
            {
                const UInt32 dwSopt_SensorEndsCall = 0x00000010;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (isSipSensorEndsCallWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }

                if (value)
                {
                    nIntercomOptionsBlind |= dwSopt_SensorEndsCall;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwSopt_SensorEndsCall;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x00000010) != 0;
            }        
        }

        /// <summary>
        /// Gate used by the MZC setters: they throw unless the board type byte equals
        /// BOARDTYPE_MZC.
        /// </summary>
        public bool isMzcDevice
        {
            get
            {
                return BoardType == (uint)BOARDTYPES.BOARDTYPE_MZC;
            }        
        }

        /// <summary>
        /// 0x02000000 lands as bit 0x0200 of the word at 153. Unlike most MZC setters, this one
        /// does not require isMzcDevice.
        /// </summary>
        public bool isMzcEnabled 
        {
            set
            {
                const UInt32 dwIOption_MzcEnabled = 0x02000000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (value)
                {
                    nIntercomOptionsBlind |= dwIOption_MzcEnabled;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwIOption_MzcEnabled;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x02000000) != 0;
            }        
        }

        /// <summary>
        /// Raw access to the MZC option word; like isMzcEnabled, it does not require isMzcDevice.
        /// </summary>
        public ushort MzcOptions
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                nDeviceMZCOptions = value;
            }
            get
            {
                return nDeviceMZCOptions;
            }        
        }

        /// <summary>
        /// High byte, then low byte, of the ntohs-converted word: 0x0102 shows as "1:2".
        /// </summary>
        public string MzcVersion
        {
            get
            {
                return string.Format("{0}:{1}", (nMZCVersion >> 8) & 0xff, nMZCVersion & 0xff);
            }        
        }

        /// <summary>
        /// Byte 664 as read; there is no setter, and Save keeps the original byte.
        /// </summary>
        public uint MzcZoneCount
        {
            get
            {
                return nMzcZoneCount;
            }        
        }

        /// <summary>
        /// Saved as the single byte at 761; it needs an MZC board and a clear zones-expected CFG
        /// bit.
        /// </summary>
        public uint MzcZonesExpected
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (isZonesExpectedWrittenByConfig)
                {
                    throw new System.Exception(CfgOverwriteMessage);
                }

                nMzcZonesSpecified = value;
            }
            get
            {
                return nMzcZonesSpecified;
            }        
        }

        /// <summary>
        /// Only the number of rows is checked against the current eight. Rows are stored by
        /// reference, so later changes to the caller's arrays show up in the next SaveToArray.
        /// Zone-group CFG bits are not consulted here, unlike in setMzcZone. The getter hands out
        /// the stored array itself.
        /// </summary>
        public byte[][] MzcZones
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }

                if (value.Length != this.byMzcZones.Length)
                {
                    throw new System.Exception(string.Format("New MzcZones array must be {0} bytes long", this.byMzcZones.Length));
                }

                this.byMzcZones = value;
            }
            get
            {
                return byMzcZones;
            }        
        }

        /// <summary>
        /// 0x04000000 lands as bit 0x0400 of the word at 153; it needs an MZC board.
        /// </summary>
        public bool isMzcHandset
        {
            set
            {
                const UInt32 dwIOption_MzcHandset = 0x04000000;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nIntercomOptionsBlind |= dwIOption_MzcHandset;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwIOption_MzcHandset;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x04000000) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0100 of nDeviceMZCOptions; it needs an MZC board.
        /// </summary>
        public bool doesMzcOffHookSetRelayOn
        {
            set
            {
                ushort SW7MZCOPT_OffhookSetRelay = 0x0100;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nDeviceMZCOptions |= SW7MZCOPT_OffhookSetRelay;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~SW7MZCOPT_OffhookSetRelay;
                }
            }
            get
            {
                return (nDeviceMZCOptions & 0x0100) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0400 of nDeviceMZCOptions.
        /// </summary>
        public bool doesMzcOffHookActivatePtt
        {
            set
            {
                ushort SW7MZCOPT_OffhookActivatesPtt = 0x0400;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nDeviceMZCOptions |= SW7MZCOPT_OffhookActivatesPtt;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~SW7MZCOPT_OffhookActivatesPtt;
                }
            }
            get
            {
                return (nDeviceMZCOptions & 0x0400) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0200 of nDeviceMZCOptions.
        /// </summary>
        public bool doesMzcOnHookRestorePreviousZone
        {
            set
            {
                ushort SW7MZCOPT_RestorePreviousOnHookZone = 0x0200;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nDeviceMZCOptions |= SW7MZCOPT_RestorePreviousOnHookZone;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~SW7MZCOPT_RestorePreviousOnHookZone;
                }
            }
            get
            {
                return (nDeviceMZCOptions & 0x0200) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0800 of nDeviceMZCOptions.
        /// </summary>
        public bool doesMzcOffHookMuteActiveZones
        {
            set
            {
                ushort SW7MZCOPT_OffhookMuteActiveZones = 0x0800;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nDeviceMZCOptions |= SW7MZCOPT_OffhookMuteActiveZones;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~SW7MZCOPT_OffhookMuteActiveZones;
                }
            }
            get
            {
                return (nDeviceMZCOptions & 0x0800) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0004 of nDeviceMZCOptions.
        /// </summary>
        public bool isMzcDisablePhoneOffHookActions
        {
            set
            {
                ushort SW7MZCOPT_DisableOffHookActions = 0x0004;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nDeviceMZCOptions |= SW7MZCOPT_DisableOffHookActions;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~SW7MZCOPT_DisableOffHookActions;
                }
            }
            get
            {
                return (nDeviceMZCOptions & 0x0004) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0008 of nDeviceMZCOptions.
        /// </summary>
        public bool isMzcAuxInAudio
        {
            set
            {
                ushort SW7MZCOPT_AuxPageInputZone_17 = 0x0008;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nDeviceMZCOptions |= SW7MZCOPT_AuxPageInputZone_17;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~SW7MZCOPT_AuxPageInputZone_17;
                }
            }
            get
            {
                return (nDeviceMZCOptions & 0x0008) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0010 of nDeviceMZCOptions.
        /// </summary>
        public bool isMzcAuxEnabledIfSensorLow
        {
            set
            {
                ushort SW7MZCOPT_EnableAuxIfSensorLow = 0x0010;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nDeviceMZCOptions |= SW7MZCOPT_EnableAuxIfSensorLow;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~SW7MZCOPT_EnableAuxIfSensorLow;
                }
            }
            get
            {
                return (nDeviceMZCOptions & 0x0010) != 0;
            }        
        }
        
        /// <summary>
        /// Bit 0x0040 of nDeviceMZCOptions.
        /// </summary>
        public bool isMzcAnalogLoopback
        {
            set
            {
                ushort SW7MZCOPT_AnalogLoopback = 0x0040;

                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (!isMzcDevice)
                {
                    throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
                }
                if (value)
                {
                    nDeviceMZCOptions |= SW7MZCOPT_AnalogLoopback;
                }
                else
                {
                    nDeviceMZCOptions &= (ushort)~SW7MZCOPT_AnalogLoopback;
                }
            }
            get
            {
                return (nDeviceMZCOptions & 0x0040) != 0;
            }        
        }

        #endregion

        #region Set/Write Helpers

        /// <summary>
        /// Wraps the stored 12-byte row with the name "ZoneGroup" plus the zero-based index, so row
        /// 0 is "ZoneGroup0". There is no bounds check; an index outside 0 to 7 throws
        /// IndexOutOfRangeException from the array access.
        /// </summary>
        public ZoneGroup getMzcZone(int zoneGroup)
        {
            return new ZoneGroup(string.Format("ZoneGroup{0}", zoneGroup), this.byMzcZones[zoneGroup]);
        }

        /// <summary>
        /// Checks run in order: editable object, MZC board, index range, then that group's CFG bit.
        /// Only after all four pass is the row replaced with newGroup's bytes.
        /// </summary>
        public void setMzcZone(int zoneGroup, ZoneGroup newGroup)
        {
            if (bReadOnly)
            {
                throw new System.Exception(Sw7ReadOnlyMessage);
            }
            if (!isMzcDevice)
            {
                throw new System.Exception(string.Format("Can not set MZC settings on a non-MZC device"));
            }
            // Indexes are zero-based, 0 through 7, matching the eight rows of byMzcZones.
            if (zoneGroup < 0 || zoneGroup > 7)
            {
                throw new System.Exception(string.Format("Index {0} out of bounds, not 1-8", zoneGroup));
            }

            // Index 0 checks the group 1 bit, and so on up to index 7 checking group 8.
            if (FindZoneGroupWrittenFlag(zoneGroup))
            {
                throw new System.Exception(CfgOverwriteMessage);
            }

            byMzcZones[zoneGroup] = newGroup.getByZones();
        }

        /// <summary>
        /// Maps a zero-based group index to that group's CFG lock property.
        /// </summary>
        bool FindZoneGroupWrittenFlag(int zoneGroup)
        {
            switch (zoneGroup)
            {
                // Any index outside 0 to 7 counts as locked.
                default:
                    return true;
                case 0:
                    return isZoneGroup1WrittenByConfig;
                case 1:
                    return isZoneGroup2WrittenByConfig;
                case 2:
                    return isZoneGroup3WrittenByConfig;
                case 3:
                    return isZoneGroup4WrittenByConfig;
                case 4:
                    return isZoneGroup5WrittenByConfig;
                case 5:
                    return isZoneGroup6WrittenByConfig;
                case 6:
                    return isZoneGroup7WrittenByConfig;
                case 7:
                    return isZoneGroup8WrittenByConfig;
            }
        }
        #endregion

        #region Read Only Properties

        /// <summary>
        /// Bit 0x0004 of the low intercom half, saved at 88; 0xfffffffb is that bit's complement.
        /// </summary>
        public bool isAgcDisabled
        {
            set
            {
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }
                if (value)
                {
                    nIntercomOptionsBlind |= 4;
                }
                else
                {
                    nIntercomOptionsBlind &= 0xfffffffb;
                }
            }
            get
            {
                return ((nIntercomOptionsBlind & 0x00000004) != 0);
            }
        }

        /// <summary>
        /// Bit 0x4000 of nNicOptions, exposed read-only here; NicOptions can still change it.
        /// </summary>
        public bool isICC3
        {
            get
            {
                return ((nNicOptions & 0x4000) != 0);
            }        
        }

        /// <summary>
        /// No read-only check; it replaces the profile reference outright.
        /// </summary>
        public IP7AudioProfile AudioProfile
        {
            set
            {
                audioProfile = value;
            }
            get
            {
                return audioProfile;
            }
        } // function

        /// <summary>
        /// Shared list built by loadRelayTypesComboBoxData.
        /// </summary>
        public List<ComboBoxData> RelayTypesDataSource
        {
            get
            {
                return relayTypes;
            }        
        }

        /// <summary>
        /// Bit 0x0010 of nIntercomOptions.
        /// </summary>
        public bool isRelayAvailable
        {
            set
            {
                UInt16 dwIOption_RelayAvail = 0x0010;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptions |= dwIOption_RelayAvail;
                }
                else
                {
                    nIntercomOptions &= (ushort)~dwIOption_RelayAvail;
                }
            }
            get
            {
                return (nIntercomOptions & 0x0010) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0004 of nIntercomOptions.
        /// </summary>
        public bool isRelayInput
        {
            set
            {
                UInt16 dwIOption_RelayInput = 0x0004;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptions |= dwIOption_RelayInput;
                }
                else
                {
                    nIntercomOptions &= (ushort)~dwIOption_RelayInput;
                }
            }
            get
            {
                return (nIntercomOptions & 0x0004) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0020 of nIntercomOptions.
        /// </summary>
        public bool isRelayOnListen
        {
            set
            {
                UInt16 dwIOption_RelayListen = 0x0020;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptions |= dwIOption_RelayListen;
                }
                else
                {
                    nIntercomOptions &= (ushort)~dwIOption_RelayListen;
                }
            }
            get
            {
                return (nIntercomOptions & 0x0020) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0100 of nIntercomOptions.
        /// </summary>
        public bool isRelayOnTalk
        {
            set
            {
                UInt16 dwIOption_RelayTalk = 0x0100;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptions |= dwIOption_RelayTalk;
                }
                else
                {
                    nIntercomOptions &= (ushort)~dwIOption_RelayTalk;
                }
            }
            get
            {
                return (nIntercomOptions & 0x0100) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x0800 of nIntercomOptions.
        /// </summary>
        public bool isRelayOnPTT
        {
            set
            {
                UInt16 dwIOption_RelayPtt = 0x0800;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptions |= dwIOption_RelayPtt;
                }
                else
                {
                    nIntercomOptions &= (ushort)~dwIOption_RelayPtt;
                }
            }
            get
            {
                return (nIntercomOptions & 0x0800) != 0;
            }        
        }

        /// <summary>
        /// 0x00020000 lands as bit 0x0002 of the word at 153.
        /// </summary>
        public bool isRelayFollowsSensor
        {
            set
            {
                const UInt32 dwIOption2_RelayFollowsSensor = 0x00020000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptionsBlind |= dwIOption2_RelayFollowsSensor;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwIOption2_RelayFollowsSensor;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x00020000) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x4000 of nIntercomOptions.
        /// </summary>
        public bool isSecurityEnabled
        {
            set
            {
                UInt16 dwIOption_RemoteSecurity = 0x4000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptions |= dwIOption_RemoteSecurity;
                }
                else
                {
                    nIntercomOptions &= (ushort)~dwIOption_RemoteSecurity;
                }
            }
            get
            {
                return (nIntercomOptions & 0x4000) != 0;
            }        
        }

        /// <summary>
        /// Shared list built by loadAudioInputTypesComboBoxData.
        /// </summary>
        public List<ComboBoxData> AudioInputTypesDataSource
        {
            get
            {
                return audioInputTypes;
            }        
        }

        /// <summary>
        /// Bit 0x0004 of nNicOptions; the getter tests the same bit written as 0x04.
        /// </summary>
        public bool isInputLineIn
        {
            set
            {
                UInt16 dwNicOption_LineInput = 0x0004;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nNicOptions |= dwNicOption_LineInput;
                }
                else
                {
                    nNicOptions &= (ushort)~dwNicOption_LineInput;
                }
            }
            get
            {
                return (nNicOptions & 0x04) != 0;
            }        
        }

        /// <summary>
        /// Bit 0x8000 of the low intercom half, saved at 88.
        /// </summary>
        public bool isInputLineInToSpeaker
        {
            set
            {
                const UInt32 dwIOption2_AudioInToSpeakerEnabled = 0x00008000;
                if (bReadOnly)
                {
                    throw new System.Exception(Sw7ReadOnlyMessage);
                }

                if (value)
                {
                    nIntercomOptionsBlind |= dwIOption2_AudioInToSpeakerEnabled;
                }
                else
                {
                    nIntercomOptionsBlind &= ~dwIOption2_AudioInToSpeakerEnabled;
                }
            }
            get
            {
                return (nIntercomOptionsBlind & 0x00008000) != 0;
            }        
        }

        /// <summary>
        /// Each getter from here tests one bit of the nWroteBits mask read at offset 160. No setter
        /// changes the mask, so these answers change only when updateDevice reads a new packet.
        /// </summary>
        public bool isDebugFlagWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_MULTICAST = 0x00000001;
                return (nWroteBits & SW7CFG_MULTICAST) != 0;
            }        
        }

        /// <summary>
        /// Lock for DebugAddress.
        /// </summary>
        public bool isDebugAddrWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_MULTADDR = 0x00000002;
                return (nWroteBits & SW7CFG_MULTADDR) != 0;
            }        
        }

        /// <summary>
        /// Lock for WebUserName.
        /// </summary>
        public bool isWebUserNameWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_WEBUSER = 0x00000004;
                return (nWroteBits & SW7CFG_WEBUSER) != 0;
            }        
        }

        /// <summary>
        /// Lock for both WebPassword and SecurityPassword.
        /// </summary>
        public bool isWebPasswordWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_WEBPASS = 0x00000008;
                return (nWroteBits & SW7CFG_WEBPASS) != 0;
            }        
        }

        public bool isRelayWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_RELAY = 0x00000010;
                return (nWroteBits & SW7CFG_RELAY) != 0;
            }        
        }

        public bool isBeepOnStartupWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_BEEP_ALERT = 0x00000020;
                return (nWroteBits & SW7CFG_BEEP_ALERT) != 0;
            }        
        }

        /// <summary>
        /// Lock for isSipEnabled.
        /// </summary>
        public bool isSipEnabledWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_SUSPEND = 0x00000040;
                return (nWroteBits & SW7CFG_SIP_SUSPEND) != 0;
            }        
        }

        /// <summary>
        /// Lock for SipRegistrar1.
        /// </summary>
        public bool isSipRegistrar1WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_REGISTRAR = 0x00000080;
                return (nWroteBits & SW7CFG_SIP_REGISTRAR) != 0;
            }        
        }

        public bool isSipRegistrar1PortWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_REG_PORT = 0x00000100;
                return (nWroteBits & SW7CFG_SIP_REG_PORT) != 0;
            }        
        }

        /// <summary>
        /// Lock for SipServer1.
        /// </summary>
        public bool isSipServer1WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_OUTPROXY_IP = 0x00000200;
                return (nWroteBits & SW7CFG_SIP_OUTPROXY_IP) != 0;
            }        
        }

        public bool isSipServer1PortWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_OUTPROXY_PORT = 0x00000400;
                return (nWroteBits & SW7CFG_SIP_OUTPROXY_PORT) != 0;
            }        
        }

        public bool isSipRegistrar2WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_REGISTRAR2 = 0x00000800;
                return (nWroteBits & SW7CFG_SIP_REGISTRAR2) != 0;
            }        
        }

        public bool isSipRegistrar2PortWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_REG_PORT2 = 0x00001000;
                return (nWroteBits & SW7CFG_SIP_REG_PORT2) != 0;
            }        
        }

        public bool isSipServer2WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_OUTPROXY_IP2 = 0x00002000;
                return (nWroteBits & SW7CFG_SIP_OUTPROXY_IP2) != 0;
            }        
        }

        public bool isSipServer2PortWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_OUTPROXY_PORT2 = 0x00004000;
                return (nWroteBits & SW7CFG_SIP_OUTPROXY_PORT2) != 0;
            }        
        }

        /// <summary>
        /// Lock for isSipOutDialEnabled, separate from the outdial-extension bit.
        /// </summary>
        public bool isSipOutdialWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_OUTDIAL = 0x00008000;
                return (nWroteBits & SW7CFG_SIP_OUTDIAL) != 0;
            }        
        }

        public bool isSipFullDuplexWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_FULLDUPLEX = 0x00010000;
                return (nWroteBits & SW7CFG_SIP_FULLDUPLEX) != 0;
            }        
        }

        public bool isSipPeerToPeerWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_PEER2PEER = 0x00020000;
                return (nWroteBits & SW7CFG_SIP_PEER2PEER) != 0;
            }        
        }

        public bool isSipTcpWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_TCP = 0x00040000;
                return (nWroteBits & SW7CFG_SIP_TCP) != 0;
            }        
        }

        /// <summary>
        /// Lock for isSipRegistrarIsProxy.
        /// </summary>
        public bool isSipRegistrarIsProxyWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_REGISTRARISPROXY = 0x00080000;
                return (nWroteBits & SW7CFG_SIP_REGISTRARISPROXY) != 0;
            }        
        }

        public bool isSipHandsetWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_HANDSET = 0x00100000;
                return (nWroteBits & SW7CFG_SIP_HANDSET) != 0;
            }        
        }

        public bool isSipSensorEndsCallWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_SENSOR_ENDS_CALL = 0x00200000;
                return (nWroteBits & SW7CFG_SIP_SENSOR_ENDS_CALL) != 0;
            }        
        }

        /// <summary>
        /// Lock for isSipPttEndsCall.
        /// </summary>
        public bool isSipPttEndsCallWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_PALM_MIC = 0x00400000;
                return (nWroteBits & SW7CFG_SIP_PALM_MIC) != 0;
            }        
        }

        public bool isSipLocalPortWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_UDP_PORT = 0x00800000;
                return (nWroteBits & SW7CFG_SIP_UDP_PORT) != 0;
            }        
        }

        /// <summary>
        /// Lock shared by RtpLocalPort and FixedRtpPort.
        /// </summary>
        public bool isSipRtpPortWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_RTP_PORT = 0x01000000;
                return (nWroteBits & SW7CFG_SIP_RTP_PORT) != 0;
            }        
        }

        public bool isSipExtensionWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_EXTENSION = 0x02000000;
                return (nWroteBits & SW7CFG_SIP_EXTENSION) != 0;
            }        
        }

        public bool isSipPasswordWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_PASSWORD = 0x04000000;
                return (nWroteBits & SW7CFG_SIP_PASSWORD) != 0;
            }        
        }

        public bool isSipAuthenticationWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_AUTHNAME = 0x08000000;
                return (nWroteBits & SW7CFG_SIP_AUTHNAME) != 0;
            }        
        }

        public bool isSipOutdialExtensionWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_DIALEXTENSION = 0x10000000;
                return (nWroteBits & SW7CFG_SIP_DIALEXTENSION) != 0;
            }        
        }

        /// <summary>
        /// Lock for SipOpenDoorCode.
        /// </summary>
        public bool isSipDoorCodeWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_DOORCODE = 0x20000000;
                return (nWroteBits & SW7CFG_SIP_DOORCODE) != 0;
            }        
        }

        /// <summary>
        /// Lock for SipTimeout.
        /// </summary>
        public bool isSipCallTimeoutWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SIP_TIMEOUT = 0x40000000;
                return (nWroteBits & SW7CFG_SIP_TIMEOUT) != 0;
            }        
        }

        /// <summary>
        /// Checked by the MzcZonesExpected setter.
        /// </summary>
        public bool isZonesExpectedWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_SPECIFIEDZONES = 0x00000001;
                return (nWroteBits & SW7CFG_SPECIFIEDZONES) != 0;
            }
        }

        /// <summary>
        /// setMzcZone reaches the eight group bits through FindZoneGroupWrittenFlag; group 1
        /// corresponds to index 0.
        /// </summary>
        public bool isZoneGroup1WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_Z1_CONFIGSET = 0x00000002;
                return (nWroteBits & SW7CFG_Z1_CONFIGSET) != 0;
            }
        }

        public bool isZoneGroup2WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_Z2_CONFIGSET = 0x00000004;
                return (nWroteBits & SW7CFG_Z2_CONFIGSET) != 0;
            }
        }

        public bool isZoneGroup3WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_Z3_CONFIGSET = 0x00000008;
                return (nWroteBits & SW7CFG_Z3_CONFIGSET) != 0;
            }
        }

        public bool isZoneGroup4WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_Z4_CONFIGSET = 0x00000010;
                return (nWroteBits & SW7CFG_Z4_CONFIGSET) != 0;
            }
        }

        public bool isZoneGroup5WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_Z5_CONFIGSET = 0x00000020;
                return (nWroteBits & SW7CFG_Z5_CONFIGSET) != 0;
            }
        }

        public bool isZoneGroup6WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_Z6_CONFIGSET = 0x00000040;
                return (nWroteBits & SW7CFG_Z6_CONFIGSET) != 0;
            }
        }

        public bool isZoneGroup7WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_Z7_CONFIGSET = 0x00000080;
                return (nWroteBits & SW7CFG_Z7_CONFIGSET) != 0;
            }
        }

        public bool isZoneGroup8WrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_Z8_CONFIGSET = 0x00000100;
                return (nWroteBits & SW7CFG_Z8_CONFIGSET) != 0;
            }
        }

        /// <summary>
        /// Checked by MusicAddress; the next two bits are checked by MusicPort and
        /// isBGAudioEnabled.
        /// </summary>
        public bool isIdleAudioAddressWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_IM_IPADDR = 0x00040000;
                return (nWroteBits & SW7CFG_IM_IPADDR) != 0;
            }        
        }

        public bool isIdleAudioPortWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_IM_IPPORT = 0x00080000;
                return (nWroteBits & SW7CFG_IM_IPPORT) != 0;
            }        
        }

        public bool isIdleAudioVolumeWrittenByConfig
        {
            get
            {
                const UInt64 SW7CFG_IM_VOLUME = 0x00100000;
                return (nWroteBits & SW7CFG_IM_VOLUME) != 0;
            }        
        }

        #endregion

    }
}
