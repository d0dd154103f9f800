/*
 * Settings entry holding a key name and whether that key is enabled.
 */
namespace LockdownSetting
{
    public class PredefinedKeyListData
    {
        public bool enabled { get; set; }

        public string keyName { get; set; } = "";

        public PredefinedKeyListData()
        {
        }
    }
}
