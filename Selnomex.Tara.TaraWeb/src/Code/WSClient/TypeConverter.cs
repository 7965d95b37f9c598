/*
 * Copies objects between two parallel sets of types that share names but live in different
 * namespaces and assemblies. The constructor records each side's namespace prefix and assembly
 * from one sample type; Out maps objects from the in side to the out side, and In maps them back.
 * Conversion recursively creates the mapped type and copies public instance fields by name, and
 * arrays are mapped element by element.
 */
using System;
using System.Reflection;
using System.Xml;

namespace Selnomex.Tara.TaraWeb.Code.WSClient
{
    public class TypeConverter
    {
        string inNamespace, outNamespace;
        string inAssembly, outAssembly;

        public TypeConverter(Type inType, Type outType)
        {
            inAssembly = inType.Assembly.FullName;
            // The prefix keeps its trailing dot: for X.Ws.LoginContextDTO the prefix is "X.Ws.".
            inNamespace = inType.FullName.Substring(0, inType.FullName.Length - inType.Name.Length);
            outAssembly = outType.Assembly.FullName;
            outNamespace = outType.FullName.Substring(0, outType.FullName.Length - outType.Name.Length);
        }

        private object Convert(object o, string fromNamespace, string fromAssembly, string toNamespace, string toAssembly)
        {
            if (o != null)
            {
                // XmlElement values are returned untouched.
                if (o is XmlElement)
                {
                    return o;
                }
                if (o is Array)
                {
                    Array arrayIn = (Array)o;
                    Type outElementType = MapType(arrayIn.GetType().GetElementType(), fromNamespace, fromAssembly, toNamespace, toAssembly);
                    // When the element type has no counterpart, the same array is returned and its
                    // elements are not converted.
                    if (outElementType == null)
                    {
                        return arrayIn;
                    }
                    Array arrayOut = Array.CreateInstance(outElementType, arrayIn.Length);
                    for (int i = 0; i < arrayIn.Length; i++)
                    {
                        arrayOut.SetValue(Convert(arrayIn.GetValue(i), fromNamespace, fromAssembly, toNamespace, toAssembly), i);
                    }
                    return arrayOut;
                }
                else
                {
                    Type inType = o.GetType();
                    Type outType = MapType(inType, fromNamespace, fromAssembly, toNamespace, toAssembly);
                    // Types outside the source namespace, or with no matching type in the target
                    // assembly, come back as the same object.
                    if (outType == null)
                    {
                        return o;
                    }
                    object retVal = Activator.CreateInstance(outType);
                    // Only public instance fields are copied. Properties and non-public fields
                    // keep whatever the parameterless constructor, which Activator.CreateInstance
                    // requires, gives them.
                    FieldInfo[] inFields = inType.GetFields(BindingFlags.Public | BindingFlags.Instance);
                    foreach (FieldInfo inField in inFields)
                    {
                        FieldInfo outField = outType.GetField(inField.Name);
                        object objIn = inField.GetValue(o);
                        outField.SetValue(retVal, Convert(objIn, fromNamespace, fromAssembly, toNamespace, toAssembly));
                    }
                    return retVal;
                }
            }
            return null;
        }

        private Type MapType(Type fromType, string fromNamespace, string fromAssembly, string toNamespace, string toAssembly)
        {
            string fromFullName = fromType.FullName;
            if (fromFullName.StartsWith(fromNamespace))
            {
                // Example: with prefixes "X.Ws." and "X.Dto.", X.Ws.WorkgroupDTO becomes
                // X.Dto.WorkgroupDTO, loaded by assembly-qualified name; Type.GetType yields null
                // if no such type exists.
                string toFullName = toNamespace + fromType.FullName.Substring(fromNamespace.Length);
                return Type.GetType(toFullName + "," + toAssembly);
            }
            return null;
        }

        public object In(object o)
        {
            return Convert(o, outNamespace, outAssembly, inNamespace, inAssembly);
        }

        public object Out(object o)
        {
            return Convert(o, inNamespace, inAssembly, outNamespace, outAssembly);
        }
    }
}
