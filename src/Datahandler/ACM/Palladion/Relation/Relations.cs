using torneTec.EIF.Tools;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datahandler.ACM.Palladion.Relation
{
    /// <summary>
    /// This class unites all filters needed
    /// </summary>
    [RelationAccessor("torneTec_EIF_GUIHandler_ACM_ValidateSWModuleReplace")]
    public class Relations
    {
        /// <summary>
        /// This relation accessor asks for confirmation before a software module is replaced.
        /// </summary>
        /// <param name="initInfo">The init info.</param>
        /// <param name="args">The args.</param>
        /// <returns>the relation accessor</returns>
        [RelationAccessorProvider("torneTec_EIF_GUIHandler_ACM_ValidateSWModuleReplace")]
        public static IRelationAccessor ValidateSWModuleReplaceRelation(IInitializationInfo initInfo, System.Collections.IList args)
        {
            // The kernel access becomes dataKernel and the module's own access becomes
            // dataManagement; args must match the accessor's schema or its constructor throws.
            return new ValidateSWModuleReplaceAccessor(initInfo.BaseAccess, initInfo.Access, args);
        }
    }
}
