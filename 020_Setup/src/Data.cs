namespace Setup
{
    /// <summary>
    /// RegistryEdit.Regist で登録する1件 (値名, 値, 既存値を上書きするか).
    /// </summary>
    public class Data
    {
        /// <summary>
        /// No argument is checked, so a null key or value is stored as given.
        /// </summary>
        public Data(string key, object value, bool isOverwrite)
        {
            Key = key;
            Value = value;
            IsOverwrite = isOverwrite;
        }

        public string Key { get; }
        public object Value { get; }
        public bool IsOverwrite { get; }
    }
}
