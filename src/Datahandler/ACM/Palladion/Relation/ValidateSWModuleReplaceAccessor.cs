using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using torneTec.Application.DataAccessHelpers;
using torneTec.EIF.Datahandler.ACM.Palladion.Relation;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Helpers.MapperAccessor;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Tools;
using torneTec.EIF.GUI.Definitions.Interfaces;
using torneTec.EIF.GUI.Definitions;

namespace torneTec.EIF.Datahandler.ACM.Palladion.Relation
{
    /// <summary>
    /// Decorating relation accessor that asks the user before an existing software module is replaced.
    /// </summary>
    public class ValidateSWModuleReplaceAccessor : DecoratorRelationAccessor
    {

        /// <summary>
        /// Kernel-level access, used only to read the entity type name.
        /// </summary>
        private Access dataKernel;

        /// <summary>
        /// Access through which all other module properties are read.
        /// </summary>
        private Access dataManagement;

        /// <summary>
        /// The argument schema
        /// </summary>
        private Type[][] ArgumentSchema = new Type[][]
        {
                 new Type[] { typeof(Container),
                               typeof(IRelationAccessor) }
        };
        /// <summary>
        /// The Handle
        /// </summary>
        private Container Handle;

        private IDataAccessor<string> datName;

        private IDataAccessor<string> datVersion;

        private IDataAccessor<string> datValue;

        private IDataAccessor<string> datEntityTypeName;

        private IDataAccessor<bool> datIsAddOnCode;

        private IDataAccessor<ulong> datAddress;

        private IDataAccessor<ulong> datLength;

        private IDataAccessor<uint> datFlags;

        private IFMessagesReplace iMessagesReplace;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateSWModuleReplaceAccessor" /> class.
        /// </summary>
        /// <param name="kernel">The kernel.</param>
        /// <param name="dataManagement">The data management.</param>
        /// <param name="args">The args.</param>
        public ValidateSWModuleReplaceAccessor(Access kernel, Access dataManagement, IList args)
        {
            this.dataKernel = kernel;

            this.dataManagement = dataManagement;

            // Zero means args matched the first and only schema entry: a Container followed by the
            // relation accessor to decorate.
            int n = ArgumentParser.CheckArgumentSchema(args, ArgumentSchema);

            if (n == 0)
            {
                this.Handle = (Container)args[0];
                this.Decorated = (IRelationAccessor)args[1];
            }
            else
            {
                // Any other argument shape is rejected, so the accessor is never built without a
                // decorated accessor.
                throw new NotSupportedException();
            }

            // Runs after Decorated is set; the data accessors must exist before Add is called.
            InitMembers();
        }

        private void InitMembers()
        {
            this.datName = dataManagement.DataAspect.GetDataAccessor<string>("Name");

            this.datVersion = dataManagement.DataAspect.GetDataAccessor<string>("Version");

            this.datValue = dataManagement.DataAspect.GetDataAccessor<string>("Value");

            // Entity type name comes from the kernel access, unlike the other properties, which
            // come from data management.
            this.datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");

            this.datIsAddOnCode = dataManagement.DataAspect.GetDataAccessor<bool>("IsAddOnCode");

            this.datAddress = dataManagement.DataAspect.GetDataAccessor<ulong>("Address");

            this.datLength = dataManagement.DataAspect.GetDataAccessor<ulong>("Length");

            this.datFlags = dataManagement.DataAspect.GetDataAccessor<uint>("Flags");

            torneTec.EIF.Tools.Object objMessageFilter = torneTec.EIF.Tools.Object.CreateObject<torneTec.EIF.Tools.Object>("torneTec.EIF.ApplRoot");

            // The dialog shown in Add is reached through the application root's interface.
            this.iMessagesReplace = torneTec.EIF.Tools.Object.GetInterface<IFMessagesReplace>(objMessageFilter);
        }

        /// <summary>
        /// Returns the root level of nodes, that can be used to access all existing data node instances.
        /// </summary>
        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return this.Decorated.TopNodes; }
        }

        /// <summary>
        /// Returns the children of the node t in the order given by the sequence.
        /// </summary>
        /// <param name="t">The parent node whose children should be returned.</param>
        /// <returns>
        /// The <see cref="IEnumerable{IObjectBase}"/>.
        /// </returns>
        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.Decorated.Children(t);
        }

        /// <summary>
        /// Adds the specified nodes.
        /// </summary>
        /// <param name="eN">The enumerbale nodes.</param>
        /// <param name="parent">The new parent node.</param>
        /// <param name="follower">The new follower sibling.</param>
        /// <returns>a result</returns>
        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            // The dialog appears only when an old node and the new parent are both software
            // modules without add-on code; every other add goes straight through.
            if(ValidateInformation(eN, parent))
            {
                string uiMessageReplace = "Do you want to replace the existing Software Module\n";

                // The message names the node of eN that matched, which need not be the first one.
                IObjectBase objOld = eN.First(obj => ValidateInformation(new[] { obj }, parent));

                uiMessageReplace += "'" + datName.GetValue(objOld).ToString() + "' version " + datVersion.GetValue(objOld).ToString() + " with\n";

                uiMessageReplace += "'" + datName.GetValue(parent).ToString() + "' version " + datVersion.GetValue(parent).ToString() + " ?";

                this.iMessagesReplace.ShowMe(uiMessageReplace);

                // Busy-waits on the calling thread until the dialog reports closed; nothing here
                // bounds the wait.
                do { } while (!this.iMessagesReplace.ClosedMe());

                // Only Cancel blocks the add; any other close result lets it continue.
                if(this.iMessagesReplace.GetDialogClosedResult() == DialogResult.Cancel)
                {
                    return Result.Error;
                }
            }

            // Reached when no confirmation was needed or the user accepted.
            return Decorated.Add(eN, parent, follower);
        }

        /// <summary>
        /// Validates the Information. Returns true if one of the old objects and the new object are both software modules without Add-On code.
        /// </summary>
        /// <param name="objold">The old Software Module.</param>
        /// <param name="objnew">The new Software Module.</param>
        /// <returns>bool</returns>
        private bool ValidateInformation(IEnumerable<IObjectBase> objold, IObjectBase objnew)
        {
            // A null list or a null new object never triggers a confirmation.
            if (objold == null)
            {
                return false;
            }

            if (objnew == null)
            {
                return false;
            }

            foreach (var obj in objold)
            {
                // A null entry stops the scan at once, even if a later entry would match.
                if (obj == null)
                {
                    return false;
                }

                string entitytypenameold = this.datEntityTypeName.GetValue(obj);
                // Read inside the loop, so the new object's type is fetched once per old node.
                string entitytypenamenew = this.datEntityTypeName.GetValue(objnew);

                switch (entitytypenameold)
                {
                    case "torneTec_EIF_SWModule":

                        if (entitytypenamenew != "torneTec_EIF_SWModule")
                        {
                            break;
                        }
                        else
                        {
                            // Both objects must have IsAddOnCode false; if either has add-on code,
                            // the scan moves on to the next old node.
                            if (this.datIsAddOnCode.GetValue(objnew) == false && this.datIsAddOnCode.GetValue(obj) == false)
                            {
                                return true;
                            }
                            else
                            {
                                break;
                            }
                        }

                    default:

                        break;
                }
            }

            // Reached when the list is empty or no old node matched.
            return false;
        }
    }
}
