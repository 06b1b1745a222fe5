using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using torneTec.EIF.Tools;
using torneTec.EIF.GUI.Definitions;

namespace torneTec.EIF.Datahandler.ACM.Relation
{
    /// <summary>
    /// Decorating relation accessor that refuses to add an object where the validation flags forbid it.
    /// </summary>
    public class ValidateObjectAccessor : DecoratorRelationAccessor
    {
        /// <summary>
        /// The argument schema
        /// </summary>
        private Type[][] ArgumentSchema = new Type[][]
        {
                 new Type[] { typeof(Container),
                               typeof(IRelationAccessor),
                               typeof(IRelationAccessor),
                               typeof(ValidationFlags) }
        };

        /// <summary>
        /// The objects that are validated: the top nodes of this relation.
        /// </summary>
        private IRelationAccessor objects;

        private ValidationFlags flags;

        private IDataAccessor<string> datEntityTypeName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateObjectAccessor" /> class.
        /// </summary>
        /// <param name="kernel">The kernel.</param>
        /// <param name="dataManagement">The data management.</param>
        /// <param name="args">The args: a Container, the relation to decorate, the objects relation and the validation flags.</param>
        public ValidateObjectAccessor(Access kernel, Access dataManagement, IList args)
        {
            int n = ArgumentParser.CheckArgumentSchema(args, ArgumentSchema);

            if (n == 0)
            {
                this.Decorated = (IRelationAccessor)args[1];
                this.objects = (IRelationAccessor)args[2];
                this.flags = (ValidationFlags)args[3];
            }
            else
            {
                throw new NotSupportedException();
            }

            this.datEntityTypeName = kernel.DataAspect.GetDataAccessor<string>("EntityTypeName");
        }

        /// <summary>
        /// Adds the specified nodes, unless one of the validated objects among them breaks a flag.
        /// </summary>
        /// <param name="eN">The enumerbale nodes.</param>
        /// <param name="parent">The new parent node.</param>
        /// <param name="follower">The new follower sibling.</param>
        /// <returns>a result</returns>
        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            Result result = new Result(false);

            foreach (IObjectBase obj in eN.Where(o => this.objects.TopNodes.Contains(o)))
            {
                if ((this.flags & ValidationFlags.ObjectAlreadyExistingInParent) != 0 && this.Decorated.Children(parent).Contains(obj))
                {
                    result.SetMessageInformation("Entity already exists in parent.");
                    return result;
                }

                if ((this.flags & ValidationFlags.ParentIsDsECU) != 0 && this.datEntityTypeName.GetValue(parent) != "torneTec_EIF_dsECU")
                {
                    result.SetMessageInformation("Parent is not a dsECU.");
                    return result;
                }
            }

            return Decorated.Add(eN, parent, follower);
        }
    }
}
