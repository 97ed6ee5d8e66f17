using ZenlavoUtils.TIniFile;

namespace MsgFile
{
    /// <summary>
    /// The texts of the chosen language, read from its message file (one section named after the
    /// language). A key the file lacks comes back as the key itself.
    /// </summary>
    class MsgMgr
    {
        static TIni _messages;
        static string _language = "";

        public static void load(string file, string language)
        {
            _messages = new TIni(file);
            _messages.BufferLen = int.MaxValue;
            _language = language;
        }

        public static string getMsg(string key)
        {
            if (_messages == null)
                return key;
            return _messages.ReadString(_language, key, key).Replace("\\n", "\n");
        }

        /// <summary>
        /// The parameter takes the place of the text's %s.
        /// </summary>
        public static string getMsg(string key, string param)
        {
            return getMsg(key).Replace("%s", param);
        }
    }
}
