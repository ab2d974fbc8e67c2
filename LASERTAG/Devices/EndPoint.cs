namespace LASERTAG.Devices
{
    /// <summary>
    /// Устройство перед USB базой
    /// </summary>
    public class EndPoint
    {
        /// <summary>
        /// Values equal the generation part of fwVersionGenAndMajorAndMinor; for example, 4.0205 is
        /// generation 4, version 2.05.
        /// </summary>
        public enum DeviceGeneration { dg_004 = 4, dg_008 = 8 }

        public byte ID { get; set; }
        public DeviceGeneration generation { get; set; }
        /// <summary>
        /// Поколение + major/100 + minor/10000: 8.0168 - поколение 8, версия 1.68
        /// </summary>
        public double fwVersionGenAndMajorAndMinor { get; set; }
        public DeviceType DeviceType { get; set; }
    }
}
