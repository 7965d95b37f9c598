/*
 * Plain holder pairing a type and a key name with a contents object, which starts as a new empty
 * object.
 */
using System;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class ObjectArray
    {
        public Type ObjectType;
        public string KeyName;
        public object KeyObjectContents;

        public ObjectArray()
        {
            KeyObjectContents = new object();
        }
    }
}
