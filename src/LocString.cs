/*
 * Holds one string per language in public fields. It returns the field whose name equals the
 * active language code, looked up by reflection and cached per code.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
public class LocString
{
    public string en;
    public string ru;

    Dictionary<string, FieldInfo> fieldDict = new Dictionary<string, FieldInfo>();

    public LocString(string en, string ru)
    {
        this.en = en;
        this.ru = ru;
    }

    /// <summary>
    /// Get text in the active language
    /// </summary>
    public string GetText()
    {
        if (fieldDict == null)
        {
            // The cache is rebuilt when it is null, so lookups work however the object was
            // created.
            fieldDict = new Dictionary<string, FieldInfo>();
        }
        if (!fieldDict.ContainsKey(G.LocSystem.language))
        {
            Type t = GetType();
            // Language codes must match field names exactly; for example, "ru" reads the ru field.
            FieldInfo field = t.GetField(G.LocSystem.language);
            fieldDict.Add(G.LocSystem.language, field);
        }

        return fieldDict[G.LocSystem.language].GetValue(this) as string;
    }

    public override string ToString()
    {
        return GetText();
    }
}
