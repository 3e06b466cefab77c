// Stand-in for the LitJson fork the game uses: [JsonName("key")] writes and reads a member under that key.
using System;

namespace LitJson
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonNameAttribute : Attribute
    {
        public string Name { get; private set; }

        public JsonNameAttribute(string name)
        {
            Name = name;
        }
    }
}
