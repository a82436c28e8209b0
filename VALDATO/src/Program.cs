/*
 * Starts the client: it stops if another SYBEVEL process is running, otherwise it shows the login
 * dialog and then runs the main form for the entered user.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;//else Process can't be found

namespace VALDATO
{
  class Program
  {
    public Program()
    {
    }

	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
    static void Main()
    {
      try 
      {
        Process[] SYBEVELArr = Process.GetProcessesByName("SYBEVEL");
        // The count includes this process, so two or more means another instance exists; lookup
        // errors are ignored and startup continues.
        if(SYBEVELArr.Length >= 2)
        {
        MessageBox.Show("Sorry! Only one EDVR Client can be running at any time. The application will be closed!", 
        "Alert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
        }  
      }
      catch
      {}
    
        frmLogin objLogin = new frmLogin();
        if (objLogin.ShowDialog() != DialogResult.Cancel)
        {
	        frmMain objMain = new frmMain(objLogin.GetUserName());
	        Application.Run(objMain);
        }
    }
  }
}
