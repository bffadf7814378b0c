/*
 * Compile-time limits and defaults shared by the cmdlets; being const, they can appear inside
 * attributes such as ValidateLength and ValidateRange.
 */
namespace PSAdmin
{
    public static partial class Constants
    {
        public const int MaxLengthString = 255;
        public const int MaxPortRange = 65535;
        public const uint MaxRangeUInt32 = uint.MaxValue;
        public const uint MaxVDIGuests = 500u;
        public const uint MaxPreCreatedVDIGuests = 20u;
        public const uint MaxDurationMins = 525600u;
        public const uint MaxLicKeyLimit = 999999u;
        public const uint DefaultVDIPoolID = 1u;
    }
}
