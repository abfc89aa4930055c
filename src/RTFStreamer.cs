/*
 * Wraps an RTF string for custom serialization: GetObjectData writes it under the name "RTF", and
 * the deserialization constructor reads it back.
 */
using System;
using System.Runtime.Serialization;

namespace DataReports
{
    [Serializable]
    public class RTFStreamer : ISerializable
    {
        private string _rtf;

        public RTFStreamer() { }
        public RTFStreamer(SerializationInfo info, StreamingContext context)
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                // Entries are scanned by name, and the first string entry named "RTF" is used; if
                // there is none, the text stays null.
                if (entry.Name == "RTF" && entry.Value is string)
                {
                    _rtf = (string)entry.Value;
                    break;
                }
            }
        }
        internal string RTF
        {
            get { return _rtf; }
            set { _rtf = value; }

        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RTF", _rtf);
        }
    }
}
