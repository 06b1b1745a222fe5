/*
 * Decides whether a dragged library object may be inserted into the configuration tree, and
 * inserts it through the drag-drop relation. Only TSystem and SWModule entities are accepted. The
 * constructor takes a Container from the arguments, puts both Access instances into it, and then
 * fetches the relation and data accessors. CanAdd rejects entities that are already present and
 * asks the drag-over relation whether the insert is allowed. Add repeats that check, picks the
 * same SWModule target that CanAdd validated, and delegates the insert to the drag-drop relation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;

using torneTec.EIF.Tools;

namespace torneTec.EIF.GUIHandler.ACM.Relation
{
    /// <summary>
    /// The LibraryObjectsInsertAccessor class.
    /// </summary>
    public class LibraryObjectsInsertAccessor : TorneTec.Hbc.Data.Helpers.RelationAccessor.RelationAccessorBase
    {
        private Access dataKernel;
        private Access dataManagement;
        /// <summary>
        /// Container taken from the constructor arguments; it is filled with both Access instances
        /// before it is handed to the status and object-copy relations.
        /// </summary>
        private Container Handle;

        private IRelationAccessor systemEntities;
        private IRelationAccessor swModuleEntities;
        private IRelationAccessor relStatusToOrigCfgEntInverse;
        private IRelationAccessor relConfigurationEntitiesToStatus;
        private IRelationAccessor relDragOver;
        private IRelationAccessor relDragDrop;
        private IRelationAccessor relObjCopy;

        private IDataAccessor<string> datEntityTypeName;
        private IDataAccessor<bool> datIsAddOnCode;

        /// <summary>
        /// A single accepted argument layout: exactly one Container, which is schema index 0.
        /// </summary>
        private Type[][] ArgumentSchema = new Type[][] { new Type[] { typeof(Container) } };

        /// <summary>
        /// Initializes a new instance of the <see cref="LibraryObjectsInsertAccessor"/> class.
        /// </summary>
        /// <param name="kernel">The data kernel.</param>
        /// <param name="dataManagement">The data management.</param>
        /// <param name="args">The args.</param>
        public LibraryObjectsInsertAccessor(Access kernel, Access dataManagement, IList args)
        {
            this.dataKernel = kernel;
            this.dataManagement = dataManagement;
            // A value of 0 means the args matched the only schema; every other value ends in
            // NotSupportedException.
            int schemaType = ArgumentParser.CheckArgumentSchema(args, this.ArgumentSchema);
            if (schemaType == 0)
            {
                this.Handle = (Container)args[0];
            }
            else
            {
                throw new NotSupportedException();
            }

            // Must run after Handle is assigned, because InitMembers writes into it and passes it
            // on.
            this.InitMembers();
        }

        private void InitMembers()
        {
            // Registered before the relations below are fetched, so
            // relConfigurationEntitiesToStatus and relObjCopy receive a container that already
            // holds both Access instances.
            this.Handle.Add(typeof(Access), this.dataManagement);
            this.Handle.Add("DataKernel", typeof(Access), this.dataKernel);

            //Get accessors
            this.datEntityTypeName = this.dataManagement.DataAspect.GetDataAccessor<string>("EntityTypeName",
                                                                                            new object[] { });
            this.datIsAddOnCode = this.dataManagement.DataAspect.GetDataAccessor<bool>("IsAddOnCode", new object[] { });
            this.systemEntities = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_TSystemEntities",
                                                                                 new object[] { });
            this.swModuleEntities = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_SWModuleEntities",
                                                                                   new object[] { });
            this.relStatusToOrigCfgEntInverse =
                this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrigInverse", new object[] { });
            this.relConfigurationEntitiesToStatus = this.dataManagement.DataAspect.GetRelationAccessor(
                "torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status", new object[] { this.Handle });
            this.relDragOver =
                this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_Dragover", new object[] { });
            this.relDragDrop =
                this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_Dragdrop", new object[] { });
            this.relObjCopy = this.dataManagement.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Datahandler_Configuration_Object_Copy", new object[] { this.Handle });
        }

        #region IRelationAccessor Members

        public override IEnumerable<IObjectBase> TopNodes
        {
            // This accessor exposes no tree of its own; it is used only through CanAdd and Add.
            get { return Enumerable.Empty<IObjectBase>(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return Enumerable.Empty<IObjectBase>();
        }

        /// <summary>
        /// Checks only the first object: a TSystem may not already have an original configuration
        /// entity, and an SWModule needs a target node in the tree.
        /// </summary>
        public override IResult CanAdd(IEnumerable<IObjectBase> eN)
        {
            // Starts as a failure; each rejection sets a message on it and returns it, and an
            // accepted insert returns the shared Result.Success instead.
            Result result = new Result(false);

            // Only the first element is examined; an empty sequence makes First throw.
            IObjectBase add = eN.First();
            // Deferred query: it is evaluated only in the TSystem branch.
            IEnumerable<IObjectBase> origCfgEntTopNodes = this.systemEntities.TopNodes.Where(
                o => relStatusToOrigCfgEntInverse.Children(o).FirstOrDefault() != null);
            //If the object is a TSystem, check if there is already such object instance present
            if (this.datEntityTypeName.GetValue(add) == "torneTec_EIF_TSystem")
            {
                //If the found object of orignal cfg entities is the base of selected object, return false
                IObjectBase origCfgEntity = origCfgEntTopNodes.Where(o => o == add).FirstOrDefault();
                if (origCfgEntity != null)
                {
                    result.SetMessageInformation("Entity is already added.");
                    return result;
                }
                //If TSystem can't be dragged on to the tree, return false
                if (!this.relDragOver.CanAdd(add, null, null).Succeeded)
                {
                    // Reached when drag-over refuses a TSystem with no parent and no follower,
                    // that is, as a new top-level entry.
                    result.SetMessageInformation("Add error in base relation.");
                    return result;
                }
                return Result.Success;
            }
            else if (this.datEntityTypeName.GetValue(add) == "torneTec_EIF_SWModule")
            {
                //If object already present in the tree, return false
                IObjectBase SWModuleObj = this.swModuleEntities.TopNodes.Where(
                   o => this.relStatusToOrigCfgEntInverse.Children(o).FirstOrDefault() != null && o == add).FirstOrDefault();
                if (SWModuleObj != null)
                {
                    result.SetMessageInformation("Entity is already added.");
                    return result;
                }
                //Find the TSystem that has a configuration status
                IObjectBase parent = this.systemEntities.TopNodes.Where(
                   o => this.relConfigurationEntitiesToStatus.Children(o).FirstOrDefault() != null).FirstOrDefault();
                //If the selected object is no add-on code, look for another such module
                //already in the tree and use its copy as target
                if (!this.datIsAddOnCode.GetValue(add))
                {
                    // For example, if module M is not add-on code and another non-add-on module N
                    // is already in the tree with copy C, the drag-over target becomes C instead
                    // of the TSystem. Add-on modules always target the TSystem.
                    IObjectBase objToCopy = this.swModuleEntities.TopNodes.Where(
                        o => this.relStatusToOrigCfgEntInverse.Children(o).FirstOrDefault() != null &&
                             o != add && !this.datIsAddOnCode.GetValue(o)).FirstOrDefault();
                    // If N has no copy child, parent becomes null even when a TSystem was found,
                    // so the check below rejects the insert.
                    if (objToCopy != null)
                    {
                        //If found, initialize the target object for DragOver event
                        parent = this.relObjCopy.Children(objToCopy).FirstOrDefault();
                    }
                }
                // Null when no TSystem has a status, or when the chosen module has no copy.
                if (parent == null)
                {
                    result.SetMessageInformation("TSystem/SWModule is not yet added or invalid.");
                    return result;
                }
                //Check if base relation can be added to valid target object in the tree
                if (!this.relDragOver.CanAdd(add, parent, null).Succeeded)
                {
                    result.SetMessageInformation("Add error in base relation.");
                    return result;
                }
                return Result.Success;
            }
            // Any entity type name other than the two handled above.
            result.SetMessageInformation("Entity is not supported.");
            return result;
        }

        /// <summary>
        /// Inserts the first object only after CanAdd accepts it; for SWModules the caller's parent
        /// is replaced.
        /// </summary>
        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            if (!this.CanAdd(eN).Succeeded)
            {
                // The message from CanAdd is dropped here; callers get only the generic error.
                return Result.Error;
            }
            IObjectBase add = eN.First();
            if (this.datEntityTypeName.GetValue(add) == "torneTec_EIF_SWModule")
            {
                // Recomputes the target with the same rule as CanAdd, so the insert goes where
                // drag-over was validated, whatever parent the caller passed.
                parent = this.systemEntities.TopNodes.Where(
                    o => this.relConfigurationEntitiesToStatus.Children(o).FirstOrDefault() != null).FirstOrDefault();
                if (!this.datIsAddOnCode.GetValue(add))
                {
                    IObjectBase objToCopy = this.swModuleEntities.TopNodes.Where(
                        o => this.relStatusToOrigCfgEntInverse.Children(o).FirstOrDefault() != null &&
                             o != add && !this.datIsAddOnCode.GetValue(o)).FirstOrDefault();
                    if (objToCopy != null)
                    {
                        parent = this.relObjCopy.Children(objToCopy).FirstOrDefault();
                    }
                }
                if (parent == null)
                {
                    // Mirrors the null-target rejection in CanAdd.
                    return Result.Error;
                }
            }
            // For a TSystem, the caller's parent and follower are passed through unchanged; only
            // the first object is inserted.
            return this.relDragDrop.Add(add, parent, follower);
        }

        #endregion

    }
}
