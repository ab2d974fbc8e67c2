// Stand-in for VkNet (not served): only the members the Social app calls.
namespace VkNet.Enums.Filters
{
    /// <summary>VK access-right flags; combine with | and send as ToUInt64().</summary>
    public sealed class Settings
    {
        public static readonly Settings Photos = new Settings(4);
        public static readonly Settings Wall = new Settings(8192);
        public static readonly Settings Documents = new Settings(131072);
        public static readonly Settings Groups = new Settings(262144);

        private readonly ulong _value;

        private Settings(ulong value)
        {
            _value = value;
        }

        public static Settings operator |(Settings left, Settings right)
        {
            return new Settings(left._value | right._value);
        }

        public ulong ToUInt64()
        {
            return _value;
        }
    }
}
