/*
 * Builds an MD5 hex fingerprint of an object from its public properties, skipping those marked
 * with IgnoreHashAttribute. The one-argument HashFromObject collects those property names, sorted
 * by name, and passes them to the two-argument overload. That overload appends text for each
 * non-null value: value types and strings add their ToString text, enumerables add one hash per
 * entry, and other objects add their own recursive hash. HashFromString then hashes the combined
 * text once more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;
using System.Xml.Serialization;

namespace MeetingBooster.Api
{
    public class HashGenerator
    {
        public static string HashFromObject(object obj)
        {
            string[] properties = HashGenerator.GetAllPropertiesFromType(obj.GetType());

            return HashGenerator.HashFromObject(obj, properties);
        }


        public static string[] GetAllPropertiesFromType(Type type)
        {
            List<string> properties = new List<string>();
            PropertyInfo[] props = type.GetProperties();
            foreach (PropertyInfo pi in props)
            {
                // A property carrying IgnoreHashAttribute is left out of every hash built from
                // this list.
                if (pi.GetCustomAttributes(typeof(IgnoreHashAttribute), true).Length == 0)
                    properties.Add(pi.Name);
            }
            // Sort list, so order doesn't matter
            properties.Sort();
            return properties.ToArray();

        }
        public static bool HasProperties(Type type, IEnumerable<string> properties)
        {
            string[] allprops = GetAllPropertiesFromType(type);
            // True only when every requested name is a hashable property; Intersect drops
            // duplicates, so a request of {"Title","Title"} counts 1 against 2 and returns false.
            return properties.Intersect(allprops).Count() == properties.Count();
        }

        public static string HashFromObject(object obj, string[] properties)
        {
            string combinedhash = "";

            Type t = obj.GetType();

            foreach (string propertyname in properties)
            {
                // Each name must be a public property of the object's runtime type, not just its
                // declared type.
                PropertyInfo prop = t.GetProperty(propertyname);
                object value = prop.GetValue(obj);
                // A null value contributes nothing to the combined text.
                if (value != null)
                {
                    Type propType = prop.PropertyType;
                    if (value is ValueType || value is string)
                    {
                        // Text is appended with no separator between properties.
                        combinedhash += value.ToString();
                    }
                    //Check for IEnumerable
                    else if (propType.GetInterface("IEnumerable") != null)
                    {
                        foreach (object entryobj in (value as System.Collections.IEnumerable))
                        {
                            // Each entry adds its own hex hash, so the result depends on the
                            // collection's enumeration order.
                            string entryhash = (entryobj is ValueType || entryobj is string) ? HashFromString(entryobj.ToString()) : HashFromObject(entryobj);
                            combinedhash += entryhash;
                        }
                    }
                    else
                    {
                        combinedhash += HashFromObject(value);
                    }
                }
            }

            // Hashing the combined text keeps the result at 32 hex characters, however many
            // properties were appended.
            return HashFromString(combinedhash);
        }

        public static string HashFromString(string str)
        {

            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(str);
            byte[] hash = md5.ComputeHash(inputBytes);

            // convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // "x2" writes two hex digits per byte, so the 16-byte MD5 digest becomes 32
                // characters.
                sb.Append(hash[i].ToString("x2").ToLower());
            }

            return sb.ToString();
        }

    }

    public class IgnoreHashAttribute : Attribute
    {
        public IgnoreHashAttribute()
        {

        }
    }

}
