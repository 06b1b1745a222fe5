// Plain stand-in for the host application's plug-in registry: the attributes it scans for and
// what it hands a provider.
using System;

namespace TorneTec.Hbc.Data.Management
{
    public interface IInitializationInfo
    {
        Access Access { get; }

        Access BaseAccess { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RelationAccessorAttribute : Attribute
    {
        public RelationAccessorAttribute(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RelationAccessorProviderAttribute : Attribute
    {
        public RelationAccessorProviderAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }
}
