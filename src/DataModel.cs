/*
 * A base for JSON models built on LitJson: instances serialize themselves, and ParseJson builds a
 * T from a string.
 */
using LitJson;
using System;

public class DataModel<T> where T : new()
{
    public DataModel(){}

	public virtual string ToJson ()
	{
		return LitJson.JsonMapper.ToJson (this);
	}

	public virtual LitJson.JsonData ToObject ()
	{
		return LitJson.JsonMapper.ToObject (ToJson ());
	}

	public static T ParseJson(string data, bool isCreate)
	{
		if (StringHelper.IsBlank (data))
        {
			// With isCreate, a reference type gets a new T() and a value type gets its default;
			// without it, the caller gets default(T), which is null for classes.
			return isCreate ? (default(T) == null ? new T () : default(T)) : default(T);
		}
		T temp;
		try {
			temp = LitJson.JsonMapper.ToObject<T >(data);
		} catch (Exception ex) {
			RaceDebug.LogWarning(ex);
			temp = isCreate ? (default(T) == null ? new T () : default(T)) : default(T);
		}
		return temp;
	}

	public static T ParseJson(string data) {
		return ParseJson(data, false);
	}
}
