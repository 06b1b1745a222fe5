// Plain stand-in for the host application's own relations, in memory: the configuration tree, the
// drop from the library into it, the entity lists and the inverted views.
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data.Helpers.MapperAccessor;

namespace TorneTec.Hbc.Data.Helpers.RelationAccessor
{
    /// <summary>The configuration tree: parent -> ordered children; a null parent is the top.</summary>
    public class TreeRelation : RelationAccessorBase
    {
        private readonly List<IObjectBase> top = new List<IObjectBase>();
        private readonly Dictionary<IObjectBase, List<IObjectBase>> children = new Dictionary<IObjectBase, List<IObjectBase>>();

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return this.top.ToList(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.List(t).ToList();
        }

        public bool Contains(IObjectBase node)
        {
            return this.top.Contains(node) || this.children.Values.Any(list => list.Contains(node));
        }

        /// <summary>Inserts eN under parent before follower, or last.</summary>
        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            List<IObjectBase> list = this.List(parent);
            foreach (IObjectBase node in eN)
            {
                int index = list.IndexOf(follower);
                list.Insert(index < 0 ? list.Count : index, node);
            }
            return Result.Success;
        }

        public void Remove(IObjectBase node, IObjectBase parent)
        {
            this.List(parent).Remove(node);
        }

        private List<IObjectBase> List(IObjectBase parent)
        {
            List<IObjectBase> list;
            if (parent == null)
            {
                return this.top;
            }
            if (!this.children.TryGetValue(parent, out list))
            {
                this.children[parent] = list = new List<IObjectBase>();
            }
            return list;
        }
    }

    /// <summary>Each object to its one value.</summary>
    public class MapRelation : RelationAccessorBase
    {
        private readonly Dictionary<IObjectBase, IObjectBase> map = new Dictionary<IObjectBase, IObjectBase>();

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return this.map.Keys.ToList(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            IObjectBase value;
            return t != null && this.map.TryGetValue(t, out value) ? new[] { value } : new IObjectBase[0];
        }

        public void Set(IObjectBase key, IObjectBase value)
        {
            this.map[key] = value;
        }
    }

    /// <summary>A drop from the library into the configuration tree: each object is copied into it.</summary>
    public class DropRelation : RelationAccessorBase
    {
        public readonly MapRelation Copies = new MapRelation();
        public readonly MapRelation CopyStatus = new MapRelation();
        public readonly MapRelation OriginalStatus = new MapRelation();
        private readonly TreeRelation tree;
        private readonly List<IObjectBase> objects;

        public DropRelation(TreeRelation tree, List<IObjectBase> objects)
        {
            this.tree = tree;
            this.objects = objects;
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return this.tree.TopNodes; }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.tree.Children(t);
        }

        public override IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            return new Result(parent == null || this.tree.Contains(parent));
        }

        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            if (!this.CanAdd(eN, parent, follower).Succeeded)
            {
                return Result.Error;
            }
            foreach (ObjectBase original in eN)
            {
                ObjectBase copy = new ObjectBase();
                foreach (KeyValuePair<string, object> property in original.Properties)
                {
                    copy.Properties[property.Key] = property.Value;
                }
                this.objects.Add(copy);
                this.tree.Add(new[] { copy }, parent, follower);
                ObjectBase status = new ObjectBase();
                this.Copies.Set(original, copy);
                this.CopyStatus.Set(copy, status);
                this.OriginalStatus.Set(original, status);
            }
            return Result.Success;
        }
    }

    /// <summary>All objects of one entity type, as top nodes.</summary>
    public class EntityRelation : RelationAccessorBase
    {
        private readonly IDataAccessor<string> entityTypeName = new PropertyAccessor<string>("EntityTypeName");
        private readonly List<IObjectBase> objects;
        private readonly string typeName;

        public EntityRelation(List<IObjectBase> objects, string typeName)
        {
            this.objects = objects;
            this.typeName = typeName;
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return this.objects.Where(o => this.entityTypeName.GetValue(o) == this.typeName).ToList(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return new IObjectBase[0];
        }
    }

    /// <summary>The decorated relation turned round.</summary>
    public class InvertedRelation : DecoratorRelationAccessor
    {
        /// <summary>The nodes whose children hold t.</summary>
        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            List<IObjectBase> nodes = new List<IObjectBase>();
            Queue<IObjectBase> queue = new Queue<IObjectBase>(this.Decorated.TopNodes);
            while (queue.Count > 0)
            {
                IObjectBase node = queue.Dequeue();
                if (!nodes.Contains(node))
                {
                    nodes.Add(node);
                    foreach (IObjectBase child in this.Decorated.Children(node))
                    {
                        queue.Enqueue(child);
                    }
                }
            }
            return nodes.Where(n => this.Decorated.Children(n).Contains(t)).ToList();
        }

        /// <summary>Adds parent under each node of eN in the decorated relation.</summary>
        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            foreach (IObjectBase node in eN.ToList())
            {
                IResult result = this.Decorated.Add(new[] { parent }, node, follower);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            return Result.Success;
        }
    }

    /// <summary>The tree turned round, whose Add removes parent from under each node of eN.</summary>
    public class DeleteInvertedRelation : InvertedRelation
    {
        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            foreach (IObjectBase node in eN.ToList())
            {
                ((TreeRelation)this.Decorated).Remove(parent, node);
            }
            return Result.Success;
        }
    }
}
