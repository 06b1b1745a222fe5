// Plain stand-in for the host application's helpers: argument schemas, relation accessor bases and
// the data accessor that reads an object's property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TorneTec.Hbc.Data.Helpers.Misc
{
    public static class ArgumentParser
    {
        /// <summary>The index of the first schema whose types the args match one by one, else -1.</summary>
        public static int CheckArgumentSchema(IList args, Type[][] schema)
        {
            for (int i = 0; i < schema.Length; i++)
            {
                if (args != null && args.Count == schema[i].Length
                    && schema[i].Select((type, n) => type.IsInstanceOfType(args[n])).All(match => match))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}

namespace TorneTec.Hbc.Data.Helpers.MapperAccessor
{
    /// <summary>Reads the property of its name; the type's default where it is unset.</summary>
    public class PropertyAccessor<T> : IDataAccessor<T>
    {
        private readonly string name;

        public PropertyAccessor(string name)
        {
            this.name = name;
        }

        public T GetValue(IObjectBase obj)
        {
            ObjectBase bag = obj as ObjectBase;
            object value;
            return bag != null && bag.Properties.TryGetValue(this.name, out value) ? (T)value : default(T);
        }
    }
}

namespace TorneTec.Hbc.Data.Helpers.RelationAccessor
{
    /// <summary>A relation that allows no add unless it says how.</summary>
    public abstract class RelationAccessorBase : IRelationAccessor
    {
        public abstract IEnumerable<IObjectBase> TopNodes { get; }

        public abstract IEnumerable<IObjectBase> Children(IObjectBase t);

        public virtual IResult CanAdd(IEnumerable<IObjectBase> eN)
        {
            return this.CanAdd(eN, null, null);
        }

        public virtual IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            return Result.Error;
        }

        public virtual IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            return Result.Error;
        }
    }

    /// <summary>Hands every member on to the relation it decorates.</summary>
    public class DecoratorRelationAccessor : IRelationAccessor
    {
        public IRelationAccessor Decorated { get; set; }

        public virtual IEnumerable<IObjectBase> TopNodes
        {
            get { return this.Decorated.TopNodes; }
        }

        public virtual IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.Decorated.Children(t);
        }

        public virtual IResult CanAdd(IEnumerable<IObjectBase> eN)
        {
            return this.Decorated.CanAdd(eN);
        }

        public virtual IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            return this.Decorated.CanAdd(eN, parent, follower);
        }

        public virtual IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            return this.Decorated.Add(eN, parent, follower);
        }
    }
}

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    using TorneTec.Hbc.Data;

    /// <summary>The one-node forms of a relation's CanAdd and Add.</summary>
    public static class RelationAccessorExtensions
    {
        public static IResult CanAdd(this IRelationAccessor relation, IObjectBase node, IObjectBase parent, IObjectBase follower)
        {
            return relation.CanAdd(new[] { node }, parent, follower);
        }

        public static IResult Add(this IRelationAccessor relation, IObjectBase node, IObjectBase parent, IObjectBase follower)
        {
            return relation.Add(new[] { node }, parent, follower);
        }
    }
}
