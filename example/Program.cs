// The start: does the host's part. Inserts a library object for each argument
// Type:Name[:Version[:AddOn]] into the configuration, then prints the configuration tree.
using System;
using System.Collections.Generic;
using torneTec.Application.DataAccessHelpers;
using torneTec.EIF.Tools;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.MapperAccessor;

public static class Program
{
    public static void Main(string[] args)
    {
        Host host = new Host(
            typeof(torneTec.EIF.GUIHandler.ACM.Relation.Relations).Assembly,
            typeof(torneTec.EIF.Datahandler.ACM.Palladion.Relation.Relations).Assembly);
        // The insert relation is asked for by name through the module access, with a Container as
        // its only argument; the tests show that lookup throws NotSupportedException without one.
        IRelationAccessor insert = host.Access.DataAspect.GetRelationAccessor(
            "torneTec_EIF_GUIHandler_ACM_LibraryObjects_Insert", new Container("Example", ""));
        // Keyed by "Type:Name", so "SWModule:Engine:1.0" followed by "SWModule:Engine:2.0" reuses
        // the object made for the first, and the later version and add-on parts go unused.
        Dictionary<string, IObjectBase> library = new Dictionary<string, IObjectBase>();
        foreach (string arg in args)
        {
            // The library holds one object of a type and name: naming it again inserts it again.
            string[] part = arg.Split(':');
            string key = part[0] + ":" + part[1];
            IObjectBase obj;
            if (!library.TryGetValue(key, out obj))
            {
                // The type gets the "torneTec_EIF_" prefix, and the add-on flag is set only when a
                // fourth part is exactly "AddOn".
                library[key] = obj = host.CreateObject(
                    "torneTec_EIF_" + part[0], part[1], part.Length > 2 ? part[2] : null, part.Length > 3 && part[3] == "AddOn");
            }
            IResult canAdd = insert.CanAdd(new[] { obj });
            // Add runs only after CanAdd succeeded; if CanAdd succeeds and Add then fails, the
            // line below prints CanAdd's message, which may be empty.
            bool added = canAdd.Succeeded && insert.Add(new[] { obj }, null, null).Succeeded;
            Console.WriteLine(arg + ": " + (added ? "added" : ((Result)canAdd).MessageInformation));
        }
        Console.WriteLine("Configuration:");
        Print(host.Access.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_ACM"), null, "  ");
    }

    private static void Print(IRelationAccessor tree, IObjectBase parent, string indent)
    {
        foreach (IObjectBase node in parent == null ? tree.TopNodes : tree.Children(parent))
        {
            // A null Version adds nothing and TrimEnd drops the space left before it, so a
            // "torneTec_EIF_TSystem" named Sys prints as "TSystem Sys".
            Console.WriteLine((indent + Property(node, "EntityTypeName").Replace("torneTec_EIF_", "") + " "
                + Property(node, "Name") + " " + Property(node, "Version")).TrimEnd());
            Print(tree, node, indent + "  ");
        }
    }

    private static string Property(IObjectBase node, string name)
    {
        return new PropertyAccessor<string>(name).GetValue(node);
    }
}
