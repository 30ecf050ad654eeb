/*
 * Copies one field of a LitJson object into a typed variable. The field's JSON kind decides which
 * plain value is taken out, and that value is then converted to the variable's type with the
 * invariant culture. ReadLong, ReadInt and ReadString are fixed-type forms that take the key last.
 */
using System;
using System.Globalization;
using LitJson;

/// <summary>
/// Reads a field of a JSON object into a variable. A missing key or a null value leaves the
/// variable unchanged, so it keeps its default.
/// </summary>
public static class JsonDataExtension
{
    public static void Read<T>(this JsonData data, string key, ref T value)
    {
        if (data == null || !data.IsObject || !data.ContainsKey(key) || data[key] == null)
        {
            return;
        }
        JsonData field = data[key];
        object raw;
        switch (field.GetJsonType())
        {
            case JsonType.Int: raw = (int)field; break;
            case JsonType.Long: raw = (long)field; break;
            case JsonType.Double: raw = (double)field; break;
            case JsonType.Boolean: raw = (bool)field; break;
            case JsonType.String: raw = (string)field; break;
            // Arrays and objects come out as their JSON text, a string.
            default: raw = field.ToJson(); break;
        }
        Type type = typeof(T);
        if (type.IsEnum)
        {
            // Enums go through a 64-bit integer, so a JSON 2 gives the enum member whose value is
            // 2.
            value = (T)Enum.ToObject(type, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
        }
        else
        {
            // For example an Int 3 read into a float gives 3f; value is assigned only once the
            // conversion has succeeded.
            value = (T)Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }
    }

    public static void ReadLong(this JsonData data, ref long value, string key)
    {
        data.Read(key, ref value);
    }

    public static void ReadInt(this JsonData data, ref int value, string key)
    {
        data.Read(key, ref value);
    }

    public static void ReadString(this JsonData data, ref string value, string key)
    {
        data.Read(key, ref value);
    }
}
