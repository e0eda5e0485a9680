using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ThirdPartyTools
{
    /// <summary>
    /// Enum helpers: member lists, Description text and parsing.
    /// </summary>
    public static class EnumTool
    {
        /// <summary>All members of T in Enum.GetValues order (ascending value).</summary>
        public static List<T> EnumToList<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

        /// <summary>The member whose Description (or, without one, whose name) equals the text.</summary>
        public static T GetValueFromDescription<T>(this string description)
        {
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if ((attr != null ? attr.Description : field.Name) == description)
                    return (T)field.GetValue(null);
            }
            throw new ArgumentException(string.Format("No {0} has the description \"{1}\".", typeof(T).Name, description));
        }

        /// <summary>Member by name, ignoring case.</summary>
        public static T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>The member's Description text, or its name when it has none.</summary>
        public static string Desc(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr != null ? attr.Description : value.ToString();
        }

        /// <summary>The Description text split on the separator.</summary>
        public static string[] DescArr(this Enum value, char separator)
        {
            return value.Desc().Split(separator);
        }
    }
}
