using System.ComponentModel;
using System.Windows.Forms;

namespace Wananc
{
	/// <summary>
	/// Tree view that swallows double-click messages so they never reach the base class, which would otherwise
	/// resend the root tree node selection on a mouse double click.
	/// </summary>
	public class FormPrefTreeView : TreeView
	{
		/// <summary>
		/// Win32 message for a left-button double click in the client area.
		/// </summary>
		public const int WM_LBUTTONDBLCLK = 0x0203;

	    /// <summary> 
	    /// Required designer variable.
	    /// </summary>
	    private System.ComponentModel.IContainer components;

	    /// <summary> 
	    /// Clean up any resources being used.
	    /// </summary>
	    protected override void Dispose(bool disposing)
	    {
	        if (disposing)
	        {
	            if (components != null)
	            {
	                components.Dispose();
	            }
	        }
	        base.Dispose(disposing);
	    }
	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	    {
	        this.components = new System.ComponentModel.Container();
	        this.Text = "FormPrefTreeView";
	    }
	#endregion

		public FormPrefTreeView() : base()
		{
		}

		/// <summary>
		/// Only the left double click is dropped. The first click's down and up messages, the
		/// second click's button-up, and right or middle double clicks still reach the base class.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// Squelch handling any double click messages; otherwise, the double click event will get to the base
            // class, which resends any root tree node selection event on the second click of a double click.
                if (m.Msg == WM_LBUTTONDBLCLK)
					return;
			
          base.WndProc(ref m);
		}
	} // End of Class FormPrefTreeView
}
