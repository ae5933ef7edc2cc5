/*
 * A string key with an untyped value; the empty constructor leaves both null.
 */
namespace VelnoTra.Settings
{
    public class KeyPair
    {
        public string Key { get; set; }

        public object Value { get; set; }

        public KeyPair()
        { }

        public KeyPair(string key, object value)
        {
            Key = key;
            Value = value;
        }
    }
}
