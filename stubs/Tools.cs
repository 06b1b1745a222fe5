// Plain stand-in for the host application's tools: the parameter container and the objects
// registered under a progId.
using System;
using System.Collections.Generic;

namespace torneTec.EIF.Tools
{
    /// <summary>Keeps the latest value under a name, the type's name where none is given.</summary>
    public class Container
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Container(string name, string description)
        {
        }

        public void Add(Type type, object value)
        {
            this.Add(type.Name, type, value);
        }

        public void Add(string name, Type type, object value)
        {
            this.values[name] = value;
        }
    }

    public class Object
    {
        private static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

        /// <summary>The host's call that makes obj the object of progId.</summary>
        public static void Register(string progId, Object obj)
        {
            Registered[progId] = obj;
        }

        public static T CreateObject<T>(string progId) where T : Object
        {
            return (T)Registered[progId];
        }

        public static T GetInterface<T>(Object obj)
        {
            return (T)(object)obj;
        }
    }
}
