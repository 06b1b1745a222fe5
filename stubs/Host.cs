// Plain stand-in for the host application that loads the plug-ins: it holds the objects, finds the
// [RelationAccessor] classes of the assemblies it is given, and serves its own relations by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using torneTec.EIF.GUI.Definitions;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;

namespace torneTec.Application.DataAccessHelpers
{
    public class Host
    {
        private readonly List<IObjectBase> objects = new List<IObjectBase>();
        private readonly Dictionary<string, MethodInfo> providers = new Dictionary<string, MethodInfo>();
        private readonly Dictionary<string, IRelationAccessor> relations;

        public Host(params Assembly[] plugIns)
        {
            foreach (Type type in plugIns.SelectMany(a => a.GetTypes()).Where(t => t.IsDefined(typeof(RelationAccessorAttribute), false)))
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    foreach (RelationAccessorProviderAttribute provider in method.GetCustomAttributes(typeof(RelationAccessorProviderAttribute), false))
                    {
                        this.providers[provider.Name] = method;
                    }
                }
            }

            this.BaseAccess = new Access(this);
            this.Access = new Access(this);
            TreeRelation tree = new TreeRelation();
            DropRelation drop = new DropRelation(tree, this.objects);
            EntityRelation modules = new EntityRelation(this.objects, "torneTec_EIF_SWModule");
            this.relations = new Dictionary<string, IRelationAccessor>
            {
                { "torneTec_EIF_Servicehandler", tree },
                { "torneTec_EIF_GUIHandler_Objects_Visible", tree },
                { "torneTec_EIF_GUIHandler_Dragover", drop },
                { "torneTec_EIF_GUIHandler_Dragdrop", drop },
                { "torneTec_EIF_Datahandler_Configuration_Object_Copy", drop.Copies },
                { "torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status", drop.CopyStatus },
                { "torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrigInverse", drop.OriginalStatus },
                { "torneTec_EIF_TSystemEntities", new EntityRelation(this.objects, "torneTec_EIF_TSystem") },
                { "torneTec_EIF_SWModuleEntities", modules },
                { "torneTec_EIF_SWModule", modules },
                { "torneTec_EIF_Servicehandler_Delete_Inverted", new DeleteInvertedRelation { Decorated = tree } },
            };
            torneTec.EIF.Tools.Object.Register("torneTec.EIF.ApplRoot", new ApplRoot());
        }

        /// <summary>The module access.</summary>
        public Access Access { get; private set; }

        /// <summary>The kernel access.</summary>
        public Access BaseAccess { get; private set; }

        /// <summary>Makes an object of the library.</summary>
        public ObjectBase CreateObject(string entityTypeName, string name, string version, bool isAddOnCode)
        {
            ObjectBase obj = new ObjectBase();
            obj.Properties["EntityTypeName"] = entityTypeName;
            obj.Properties["Name"] = name;
            obj.Properties["Version"] = version;
            obj.Properties["IsAddOnCode"] = isAddOnCode;
            this.objects.Add(obj);
            return obj;
        }

        /// <summary>A plug-in's relation where one provides the name, else the host's own.</summary>
        public IRelationAccessor GetRelationAccessor(Access access, string name, object[] args)
        {
            MethodInfo method;
            if (this.providers.TryGetValue(name, out method))
            {
                InitializationInfo info = new InitializationInfo { Access = access, BaseAccess = this.BaseAccess };
                object[] parameters = method.GetParameters().Length == 1 ? new object[] { info } : new object[] { info, args };
                try
                {
                    return (IRelationAccessor)method.Invoke(null, parameters);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
            if (name == "torneTec_EIF_Inverted")
            {
                return new InvertedRelation { Decorated = (IRelationAccessor)args[1] };
            }
            return this.relations[name];
        }

        private class InitializationInfo : IInitializationInfo
        {
            public Access Access { get; set; }

            public Access BaseAccess { get; set; }
        }
    }
}
