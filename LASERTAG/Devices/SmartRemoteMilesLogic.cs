/*
 * Packs a player, team and damage code into a three-byte shot packet and unpacks one again. The
 * 13-bit value is shifted left two bits and then written with the two bytes of its lower half
 * swapped; parsing undoes these steps in reverse order.
 */
namespace LASERTAG.Devices
{
    public static class SmartRemoteMilesLogic
    {
        /// <summary>
        /// Swaps the two bytes within each 16-bit half, so 0x00AABBCC becomes 0xAA00CCBB.
        /// </summary>
        private static uint Rev16(uint value)
        {
            return ((value & 0x00FF00FF) << 8) | ((value & 0xFF00FF00) >> 8);
        }

        private static byte[] ShotFromRaw(ushort raw16)
        {
            // Clamped input is at most 13 bits, so the shifted value fits in 16 bits and the third
            // byte is 0.
            var tmp = Rev16((uint)raw16 << 2);
            return new[]
            {
                (byte)(tmp & 0xFF),
                (byte)((tmp >> 8) & 0xFF),
                (byte)((tmp >> 16) & 0xFF),
            };
        }

        /// <summary>bits: player 7, team 2, damage 4</summary>
        public static byte[] BuildShotPacket(int playerId, int teamIndex, int damageCodeIndex)
        {
            if (playerId < 0) { playerId = 0; }
            if (playerId > 127) { playerId = 127; }
            if (teamIndex < 0) { teamIndex = 0; }
            if (teamIndex > 3) { teamIndex = 3; }
            if (damageCodeIndex < 0) { damageCodeIndex = 0; }
            if (damageCodeIndex > 15) { damageCodeIndex = 15; }
            // For player 1, team 2 and damage 3: 3 | 32 | 64 = 0x63, shifted to 0x18C, which
            // yields the packet [0x01, 0x8C, 0x00].
            ushort raw = (ushort)((damageCodeIndex & 0xF) | ((teamIndex & 0x3) << 4) | ((playerId & 0x7F) << 6));
            return ShotFromRaw(raw);
        }

        /// <summary>Parses a received shot packet.</summary>
        public static bool TryParseReceivedShot(byte[] payload, out int playerId, out int teamIndex, out int damageCodeIndex)
        {
            playerId = 0;
            teamIndex = 0;
            damageCodeIndex = 0;
            // Outputs stay zero when the method returns false.
            if (payload == null || payload.Length != 3)
            {
                return false;
            }
            uint w0 = (uint)payload[0] | ((uint)payload[1] << 8) | ((uint)payload[2] << 16);
            var tmp = Rev16(w0);
            // The ushort cast drops the bits that came from the third byte.
            ushort raw = (ushort)(tmp >> 2);
            damageCodeIndex = raw & 0xF;
            teamIndex = (raw >> 4) & 0x3;
            playerId = (raw >> 6) & 0x7F;
            return true;
        }
    }
}
