// Stand-in for the LitJson fork the game uses: [JsonIgnore] skips a member both when writing and when reading.
using System;

namespace LitJson
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute
    {
    }
}
