/*
 * Tests each job by asking the host for its relation by name, with the same two plug-in assemblies
 * that Program loads. xUnit builds a new instance for each test, so each test gets a fresh Host,
 * tree and library. The constructor then replaces the host's ApplRoot with an Answer, which
 * records replace questions and answers them from its Result field instead of showing a message
 * box. Tests make library objects with CreateObject, add them to the tree directly or through a
 * plug-in relation, and check the tree and the result messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Application.DataAccessHelpers;
using torneTec.EIF.GUI.Definitions.Interfaces;
using torneTec.EIF.Tools;
using TorneTec.Hbc.Data;
using Xunit;

/// <summary>Each job, asked for by its name as the host does, with the real plug-in assemblies.</summary>
public class JobTests
{
    private readonly Host host = new Host(
        typeof(torneTec.EIF.GUIHandler.ACM.Relation.Relations).Assembly,
        typeof(torneTec.EIF.Datahandler.ACM.Palladion.Relation.Relations).Assembly);

    private readonly Answer answer = new Answer();

    public JobTests()
    {
        // Field initializers run before this body, so the Host constructor has already registered
        // its ApplRoot, and this call replaces it in the static registry.
        torneTec.EIF.Tools.Object.Register("torneTec.EIF.ApplRoot", this.answer);
    }

    /// <summary>
    /// Each get asks the host again, but the host hands back the one tree it holds under this name,
    /// so every get sees the same nodes.
    /// </summary>
    private IRelationAccessor Tree
    {
        get { return this.Relation("torneTec_EIF_Servicehandler"); }
    }

    [Fact]
    public void LibraryObjectsInsertPutsTheTSystemAndItsModulesIntoTheConfiguration()
    {
        IRelationAccessor insert = this.Relation("torneTec_EIF_GUIHandler_ACM_LibraryObjects_Insert", new Container("Test", ""));
        IObjectBase system = this.host.CreateObject("torneTec_EIF_TSystem", "Sys", null, false);
        IObjectBase engine = this.Module("Engine", "1.0", false);
        IObjectBase gearbox = this.Module("Gearbox", "2.0", false);
        IObjectBase diag = this.Module("Diag", "1.0", true);

        // No TSystem is in the configuration yet, so a module is refused.
        Assert.Equal("TSystem/SWModule is not yet added or invalid.", Message(insert.CanAdd(new[] { engine })));
        Assert.False(insert.Add(new[] { engine }, null, null).Succeeded);
        Assert.True(insert.Add(new[] { system }, null, null).Succeeded);
        // The tree holds a new object with the library object's properties, not the library object
        // itself.
        IObjectBase systemCopy = Assert.Single(this.Tree.TopNodes);
        Assert.NotSame(system, systemCopy);
        Assert.Equal("Sys", Name(systemCopy));
        Assert.Equal("Entity is already added.", Message(insert.CanAdd(new[] { system })));

        // Engine and Diag end up under the system copy in that order, while Gearbox, added last,
        // lands under Engine's copy.
        foreach (IObjectBase module in new[] { engine, diag, gearbox })
        {
            Assert.True(insert.Add(new[] { module }, null, null).Succeeded);
        }
        List<IObjectBase> underSystem = this.Tree.Children(systemCopy).ToList();
        Assert.Equal(new[] { "Engine", "Diag" }, underSystem.Select(Name));
        Assert.Equal("Gearbox", Name(Assert.Single(this.Tree.Children(underSystem[0]))));
        Assert.Equal("Entity is already added.", Message(insert.CanAdd(new[] { engine })));
        // A dsECU is refused with its own message rather than the not-yet-added one.
        Assert.Equal("Entity is not supported.", Message(insert.CanAdd(new[] { this.host.CreateObject("torneTec_EIF_dsECU", "X", null, false) })));
    }

    [Fact]
    public void LibraryObjectsInsertNeedsAContainer()
    {
        // A string where the Container belongs makes the lookup throw.
        Assert.Throws<NotSupportedException>(() => this.Relation("torneTec_EIF_GUIHandler_ACM_LibraryObjects_Insert", "no container"));
    }

    [Fact]
    public void ValidateSWModuleReplaceAsksBeforeAModuleWithoutAddOnCodeIsReplaced()
    {
        IRelationAccessor replace = this.Relation("torneTec_EIF_GUIHandler_ACM_ValidateSWModuleReplace", new Container("Test", ""), this.Tree);
        IObjectBase engine = this.Module("Engine", "1.0", false);
        IObjectBase gearbox = this.Module("Gearbox", "2.0", false);

        // With Cancel, the Add fails after asking one question and leaves the tree unchanged.
        this.answer.Result = DialogResult.Cancel;
        Assert.False(replace.Add(new[] { engine }, gearbox, null).Succeeded);
        // The question names the added module first and the parent second.
        Assert.Equal("Do you want to replace the existing Software Module\n'Engine' version 1.0 with\n'Gearbox' version 2.0 ?", Assert.Single(this.answer.Questions));
        Assert.Empty(this.Tree.Children(gearbox));

        this.answer.Result = DialogResult.OK;
        Assert.True(replace.Add(new[] { engine }, gearbox, null).Succeeded);
        Assert.Same(engine, Assert.Single(this.Tree.Children(gearbox)));

        IObjectBase diag = this.Module("Diag", "1.0", true);
        // Diag has add-on code, so no question is asked and the count stays at two.
        Assert.True(replace.Add(new[] { diag }, gearbox, null).Succeeded);
        Assert.Equal(2, this.answer.Questions.Count);

        this.answer.Result = DialogResult.Cancel;
        // Brake has no add-on code, so its question is the third one, and Cancel fails the whole
        // Add.
        Assert.False(replace.Add(new[] { diag, this.Module("Brake", "3.0", false) }, gearbox, null).Succeeded);
        Assert.Equal("Do you want to replace the existing Software Module\n'Brake' version 3.0 with\n'Gearbox' version 2.0 ?", this.answer.Questions[2]);
    }

    [Fact]
    public void GuiHandlerShowsTheConfiguration()
    {
        IObjectBase system = this.host.CreateObject("torneTec_EIF_TSystem", "Sys", null, false);
        this.Tree.Add(new[] { system }, null, null);
        // The GUI handler's top nodes match the tree after a direct add to the tree.
        Assert.Equal(new[] { system }, this.Relation("torneTec_EIF_GUIHandler_ACM").TopNodes);
    }

    [Fact]
    public void DeleteInvertedTakesTheNodeFromUnderItsParent()
    {
        IObjectBase system = this.host.CreateObject("torneTec_EIF_TSystem", "Sys", null, false);
        IObjectBase engine = this.Module("Engine", "1.0", false);
        this.Tree.Add(new[] { system }, null, null);
        this.Tree.Add(new[] { engine }, system, null);

        // The inverted call takes the child as eN and its current parent as parent.
        Assert.True(this.Relation("torneTec_EIF_GUIHandler_ACM_Delete_Inverted").Add(new[] { engine }, system, null).Succeeded);
        Assert.Empty(this.Tree.Children(system));
    }

    [Fact]
    public void InvertedBaseAsksBeforeTheReplaceAndRefusesTheSameAddAgain()
    {
        IRelationAccessor inverted = this.Relation("torneTec_EIF_GUIHandler_ACM_Inverted_Base");
        IObjectBase engine = this.Module("Engine", "1.0", false);
        IObjectBase gearbox = this.Module("Gearbox", "2.0", false);
        this.Tree.Add(new[] { engine }, null, null);

        Assert.True(inverted.Add(new[] { engine }, gearbox, null).Succeeded);
        Assert.Single(this.answer.Questions);
        // The inverted Add puts gearbox under engine, asking one question first.
        Assert.Same(gearbox, Assert.Single(this.Tree.Children(engine)));

        // The same Add again is refused before any question is asked, so the count stays at one.
        Assert.Equal("Entity already exists in parent.", Message(inverted.Add(new[] { engine }, gearbox, null)));
        Assert.Single(this.answer.Questions);
    }

    [Fact]
    public void InvertedDsEcuAddsAModuleOnlyUnderADsEcu()
    {
        IRelationAccessor inverted = this.Relation("torneTec_EIF_GUIHandler_ACM_Inverted_dsECU");
        IObjectBase engine = this.Module("Engine", "1.0", false);
        IObjectBase system = this.host.CreateObject("torneTec_EIF_TSystem", "Sys", null, false);
        IObjectBase ecu = this.host.CreateObject("torneTec_EIF_dsECU", "ECU", null, false);

        Assert.Equal("Parent is not a dsECU.", Message(inverted.Add(new[] { engine }, system, null)));
        // A null parent has no entity type name, so it fails the same check as the TSystem.
        Assert.Equal("Parent is not a dsECU.", Message(inverted.Add(new[] { engine }, null, null)));
        Assert.True(inverted.Add(new[] { engine }, ecu, null).Succeeded);
        Assert.Same(ecu, Assert.Single(this.Tree.Children(engine)));
        Assert.Empty(this.answer.Questions);

        // Only the objects relation's nodes are validated: a TSystem is not.
        Assert.True(inverted.Add(new[] { system }, engine, null).Succeeded);
    }

    [Fact]
    public void ValidateObjectNeedsItsArgumentSchema()
    {
        // Two arguments cannot match the four-type schema, so CheckArgumentSchema gives -1 and the
        // constructor throws.
        Assert.Throws<NotSupportedException>(() => this.Relation("torneTec_EIF_Datahandler_ACM_ValidateObject", new Container("Test", ""), this.Tree));
    }

    private static string Message(IResult result)
    {
        // MessageInformation stays null unless the result had a message set.
        return ((Result)result).MessageInformation;
    }

    private static string Name(IObjectBase obj)
    {
        // Reads the bag directly, so the node must be an ObjectBase with a Name, or this throws.
        return (string)((ObjectBase)obj).Properties["Name"];
    }

    /// <summary>
    /// Every lookup goes through the module access, and args reach any provider that takes two
    /// parameters.
    /// </summary>
    private IRelationAccessor Relation(string name, params object[] args)
    {
        return this.host.Access.DataAspect.GetRelationAccessor(name, args);
    }

    private IObjectBase Module(string name, string version, bool isAddOnCode)
    {
        // Only adds a SWModule to the host's object list, without putting it in the tree.
        return this.host.CreateObject("torneTec_EIF_SWModule", name, version, isAddOnCode);
    }

    /// <summary>The test's own application root: records each question and answers as set.</summary>
    private class Answer : torneTec.EIF.Tools.Object, IFMessagesReplace
    {
        /// <summary>
        /// Holds each question in the order it was asked.
        /// </summary>
        public readonly List<string> Questions = new List<string>();

        /// <summary>
        /// Defaults to OK, so tests that never set it accept every replace.
        /// </summary>
        public DialogResult Result = DialogResult.OK;

        public void ShowMe(string message)
        {
            this.Questions.Add(message);
        }

        public bool ClosedMe()
        {
            // ShowMe does not block, so the dialog counts as closed at once.
            return true;
        }

        public DialogResult GetDialogClosedResult()
        {
            return this.Result;
        }
    }
}
