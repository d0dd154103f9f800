/*
 * Read-only list entry pairing a label with an executable path and an image path, both expanded by
 * Utils.ExpandFilePath once at construction.
 */
namespace LockdownSetting
{
    public class OptionItem
    {
        public string ExePath
        {
            get
            {
                return _exePath;
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
        }

        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
        }

        private string _exePath = "";
        private string _text = "";
        private string _imagePath = "";

        /// <summary>
        /// Text is stored as given; only the two paths are expanded, so their getters return the
        /// expanded form.
        /// </summary>
        public OptionItem(string exePath, string text, string imagePath)
        {
            _exePath = Utils.ExpandFilePath(exePath);
            _text = text;
            _imagePath = Utils.ExpandFilePath(imagePath);
        }
    }
}
