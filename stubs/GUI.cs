// Plain stand-in for the host application's GUI definitions and its application root, which asks
// the replace question in a Windows Forms OK/Cancel box.
using System;
using System.Windows.Forms;
using torneTec.EIF.GUI.Definitions.Interfaces;

namespace torneTec.EIF.GUI.Definitions
{
    [Flags]
    public enum ValidationFlags
    {
        ObjectAlreadyExistingInParent = 1,
        ParentIsDsECU = 2,
    }

    /// <summary>The application root, registered under torneTec.EIF.ApplRoot when the host starts.</summary>
    public class ApplRoot : torneTec.EIF.Tools.Object, IFMessagesReplace
    {
        private bool closed;
        private DialogResult result;

        public void ShowMe(string message)
        {
            this.closed = false;
            this.result = MessageBox.Show(message, "Replace", MessageBoxButtons.OKCancel);
            this.closed = true;
        }

        public bool ClosedMe()
        {
            return this.closed;
        }

        public DialogResult GetDialogClosedResult()
        {
            return this.result;
        }
    }
}

namespace torneTec.EIF.GUI.Definitions.Interfaces
{
    public interface IFMessagesReplace
    {
        void ShowMe(string message);

        bool ClosedMe();

        DialogResult GetDialogClosedResult();
    }
}
