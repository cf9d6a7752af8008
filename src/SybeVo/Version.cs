namespace SybeVo
{
    /// <summary>
    /// A version as the version files give it in JSON.
    /// </summary>
    public class Version
    {
        public int major;
        public int minor;
        public int revision;
    }
}
