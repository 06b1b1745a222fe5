using torneTec.EIF.GUI.Definitions;
using torneTec.EIF.GUI.Definitions.Interfaces;
using torneTec.EIF.Tools;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.GUIHandler.ACM.Relation
{
    /// <summary>
    /// This class unites all filters needed
    /// </summary>
    [RelationAccessor("torneTec_EIF_GUIHandler_ACM_LibraryObjects_Insert")]
    [RelationAccessor("torneTec_EIF_GUIHandler_ACM")]
    [RelationAccessor("torneTec_EIF_GUIHandler_ACM_Delete_Inverted")]
    [RelationAccessor("torneTec_EIF_GUIHandler_ACM_Inverted_Base")]
    [RelationAccessor("torneTec_EIF_GUIHandler_ACM_Inverted_dsECU")]
    public class Relations
    {
        /// <summary>
        /// This relation accessor should be used to ensure that gui handlers are all gui handlers could be used to return instances.
        /// </summary>
        /// <param name="initInfo">The init info.</param>
        /// <returns>the relation accessor</returns>
        [RelationAccessorProvider("torneTec_EIF_GUIHandler_ACM")]
        public static IRelationAccessor GuiHandler(IInitializationInfo initInfo)
        {
            // Every provider here starts from a container holding the module access and, under
            // "DataKernel", the base access.
            torneTec.EIF.Tools.Container dynParams = new torneTec.EIF.Tools.Container("torneTec_EIF_GUIHandler_Base_Provider", "");
            dynParams.Add(typeof(Access), initInfo.Access);
            dynParams.Add("DataKernel", typeof(Access), initInfo.BaseAccess);
            IRelationAccessor visibilityHandler = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_GUIHandler_Objects_Visible",
                dynParams);
            // The visibility accessor must be in the container before the service handler is
            // requested, since it is passed in through dynParams.
            dynParams.Add("torneTec_EIF_Objects_Visible", typeof(IRelationAccessor), visibilityHandler);
            return initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Servicehandler", dynParams);
        }

        /// <summary>
        /// This relation accessor should be used to ensure that gui handlers could be used to return instances.
        /// </summary>
        /// <param name="initInfo">The init info.</param>
        /// <returns>the relation accessor</returns>
        [RelationAccessorProvider("torneTec_EIF_GUIHandler_ACM_Inverted_Base")]
        public static IRelationAccessor GuiHandlerInvertedBase(IInitializationInfo initInfo, System.Collections.IList args)
        {
            torneTec.EIF.Tools.Container dynParams = new torneTec.EIF.Tools.Container("torneTec_EIF_GUIHandler_Base_Provider", "");
            dynParams.Add(typeof(Access), initInfo.Access);
            dynParams.Add("DataKernel", typeof(Access), initInfo.BaseAccess);

            IRelationAccessor visibilityHandler = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_GUIHandler_Objects_Visible",
                dynParams);
            dynParams.Add("torneTec_EIF_Objects_Visible", typeof(IRelationAccessor), visibilityHandler);
            IRelationAccessor serviceRelationAccessor = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Servicehandler", dynParams);

            // Chain order, innermost first: service handler, then inverted, then replace
            // confirmation, then object validation. The replace dialog therefore runs after
            // ValidateObject hands the add down the chain.
            IRelationAccessor inverted = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Inverted", dynParams, serviceRelationAccessor);

            // Resolved by name to the ValidateSWModuleReplace provider, which unpacks dynParams
            // and inverted as its two arguments.
            IRelationAccessor swmoduleValidateReplacedAccessor = initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_ACM_ValidateSWModuleReplace", dynParams, inverted);

            IRelationAccessor swmoduleValidateAccessor = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Datahandler_ACM_ValidateObject",
                dynParams,
                swmoduleValidateReplacedAccessor,
                initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", dynParams),
                ValidationFlags.ObjectAlreadyExistingInParent);
            return swmoduleValidateAccessor;
        }

        /// <summary>
        /// This relation accessor should be used to ensure that gui handlers are all gui handlers could be used to return instances.
        /// </summary>
        /// <param name="initInfo">The init info.</param>
        /// <returns>the relation accessor</returns>
        [RelationAccessorProvider("torneTec_EIF_GUIHandler_ACM_Inverted_dsECU")]
        public static IRelationAccessor GuiHandlerInvertedDSEcu(IInitializationInfo initInfo, System.Collections.IList args)
        {
            torneTec.EIF.Tools.Container dynParams = new torneTec.EIF.Tools.Container("torneTec_EIF_GUIHandler_Base_Provider", "");
            dynParams.Add(typeof(Access), initInfo.Access);
            dynParams.Add("DataKernel", typeof(Access), initInfo.BaseAccess);

            IRelationAccessor visibilityHandler = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_GUIHandler_Objects_Visible",
                dynParams);
            dynParams.Add("torneTec_EIF_Objects_Visible", typeof(IRelationAccessor), visibilityHandler);
            IRelationAccessor serviceRelationAccessor = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Servicehandler", dynParams);

            IRelationAccessor inverted = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Inverted", dynParams, serviceRelationAccessor);

            // Unlike the base variant, there is no replace confirmation here, and validation uses
            // ParentIsDsECU.
            IRelationAccessor swmoduleValidateAccessor = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Datahandler_ACM_ValidateObject",
                dynParams,
                inverted,
                initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", dynParams),
                ValidationFlags.ParentIsDsECU);
            return swmoduleValidateAccessor;
        }

        /// <summary>
        /// This relation accessor should be used to ensure that gui handlers could be used to return instances.
        /// </summary>
        /// <param name="initInfo">The init info.</param>
        /// <returns>the relation accessor</returns>
        [RelationAccessorProvider("torneTec_EIF_GUIHandler_ACM_Delete_Inverted")]
        public static IRelationAccessor GuiHandlerDelete(IInitializationInfo initInfo)
        {
            torneTec.EIF.Tools.Container dynParams = new torneTec.EIF.Tools.Container("torneTec_EIF_GUIHandler_Base_Provider", "");
            dynParams.Add(typeof(Access), initInfo.Access);
            dynParams.Add("DataKernel", typeof(Access), initInfo.BaseAccess);
            // The delete chain skips the visibility filter and wraps only the delete service
            // handler in the inverted accessor.
            IRelationAccessor serviceDeleteRelationAccessor = initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Servicehandler_Delete_Inverted", dynParams);

            return initInfo.Access.DataAspect.GetRelationAccessor(
                "torneTec_EIF_Inverted", dynParams, serviceDeleteRelationAccessor);
        }

        /// <summary>
        /// This relation accessor should be used to ensure that gui handlers are all gui handlers could be used to return instances.
        /// </summary>
        /// <param name="initInfo">The init info.</param>
        /// <returns>the relation accessor</returns>
        [RelationAccessorProvider("torneTec_EIF_GUIHandler_ACM_LibraryObjects_Insert")]
        public static IRelationAccessor LibraryObjectsInsertRelation(IInitializationInfo initInfo, System.Collections.IList args)
        {
            // The same kernel and module access order as in the replace accessor provider; args
            // are passed through unchanged.
            return new LibraryObjectsInsertAccessor(initInfo.BaseAccess, initInfo.Access, args);
        }
    }
}
