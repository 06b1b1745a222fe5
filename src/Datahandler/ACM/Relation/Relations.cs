using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datahandler.ACM.Relation
{
    /// <summary>
    /// This class unites all filters needed
    /// </summary>
    [RelationAccessor("torneTec_EIF_Datahandler_ACM_ValidateObject")]
    public class Relations
    {
        /// <summary>
        /// This relation accessor validates the objects before they are added.
        /// </summary>
        /// <param name="initInfo">The init info.</param>
        /// <param name="args">The args.</param>
        /// <returns>the relation accessor</returns>
        [RelationAccessorProvider("torneTec_EIF_Datahandler_ACM_ValidateObject")]
        public static IRelationAccessor ValidateObjectRelation(IInitializationInfo initInfo, System.Collections.IList args)
        {
            return new ValidateObjectAccessor(initInfo.BaseAccess, initInfo.Access, args);
        }
    }
}
