using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

/// <summary>
/// Base of the menu data definitions read from the XML files under Resources/Menu/Data.
/// </summary>
public class ObjectDefinition
{
    /// <summary>
    /// Each child of the root becomes a T; its child elements and attributes set T's public fields
    /// of the same name.
    /// </summary>
    public static void LoadXmlIntoList<T>(string xml, List<T> list) where T : new()
    {
        foreach (XElement element in XDocument.Parse(xml).Root.Elements())
        {
            T item = new T();
            foreach (XAttribute attribute in element.Attributes())
            {
                SetField(item, attribute.Name.LocalName, attribute.Value);
            }
            foreach (XElement child in element.Elements())
            {
                SetField(item, child.Name.LocalName, child.Value);
            }
            list.Add(item);
        }
    }

    private static void SetField(object item, string name, string value)
    {
        FieldInfo field = item.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field == null)
        {
            return;
        }

        value = value.Trim();
        if (field.FieldType.IsEnum)
        {
            field.SetValue(item, Enum.Parse(field.FieldType, value, true));
        }
        else
        {
            field.SetValue(item, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
        }
    }
}
