/*
 * Turns an object's public properties into INI text by reflection: one section header followed by
 * one name=value line per property, each line ending in '\n'.
 */
using System;
using System.Collections.Generic;

namespace ObneRex
{
    public static class INISerializer
    {
        /// <summary>
        /// Returns null for a null object. Without a section name, the object's ToString() is used
        /// as the header.
        /// </summary>
        public static string SerializeObject(Object obj, string section = null)
        {
            // Simple ini for classes without fields.
            if(obj != null)
            {
                return buildIniString(getPropertiesInfo(obj), section ?? obj.ToString());
            }
            return null;
        }

        private static Dictionary<string, string> getPropertiesInfo(Object obj)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            foreach (var prop in obj.GetType().GetProperties())
            {
                // A null property value yields nothing after '='. Add throws if two returned
                // properties share a name.
                properties.Add(prop.Name, prop.GetValue(obj, null)?.ToString());
            }
            return properties;
        }

        private static string buildIniString(Dictionary<string, string> props, string section)
        {
            string iniString = string.Empty;
            iniString += $"[{section}]\n";
            foreach (var prop in props)
            {
                iniString += prop.Key+ $"={prop.Value}\n";
            }
            return iniString;
        }

    }
}
