namespace DACoreClassLibrary
{
    /// <summary>
    /// Network audio settings shared by the device families.
    /// </summary>
    public class NetworkAudio
    {
        /// <summary>
        /// Payload type of the audio a microphone sends: PCM (L16) or uLaw.
        /// </summary>
        public enum AudioPayloadType
        {
            PAYLOAD_L16 = 0,
            PAYLOAD_ULAW = 7
        };
    }

    /// <summary>
    /// Board types a device reports, as in Info's board-name table.
    /// </summary>
    public enum BOARDTYPES
    {
        BOARDTYPE_MZC = 15
    };
}
