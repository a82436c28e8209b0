using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VALDATO;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The jobs of the main window that need no DVR, through frmLogin and frmMain as Program
	/// joins them, on a database in a temp folder.
	/// </summary>
	[Collection("UI")]
	public class StartJobsTests
	{
		[Fact]
		public void Start_refuses_a_wrong_password_then_opens_the_main_window_for_the_user()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					List<string> shown = new List<string>();
					frmLogin login = new frmLogin();
					Ui.WhenShown<frmLogin>(f =>
					{
						Ui.Get<TextBox>(f, "txtUserName").Text = "admin";
						Ui.Get<TextBox>(f, "txtPassword").Text = "nope";
						Ui.WhenMessageBox(DialogResult.OK, shown);
						Ui.Click(f, "butOK_Click", null);
						Ui.Get<TextBox>(f, "txtPassword").Text = "";
						Ui.Click(f, "butOK_Click", null);
					});
					Assert.Equal(DialogResult.OK, login.ShowDialog());
					Assert.Single(shown);
					Assert.Equal("admin", login.GetUserName());

					frmMain main = new frmMain(login.GetUserName());
					main.Show();
					Assert.True(Ui.Pump(() => Ui.Get<Timer>(main, "timerUDPScan").Enabled, 20000));
					Assert.Equal("Ready....", Ui.Get<StatusBar>(main, "statusBar1").Panels[0].Text);
					main.Close();
				}
			});
		}

		[Fact]
		public void Cancel_at_the_login_ends_the_program()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					frmLogin login = new frmLogin();
					Ui.WhenShown<frmLogin>(f => Ui.Get<Button>(f, "butCancel").PerformClick());
					Assert.Equal(DialogResult.Cancel, login.ShowDialog());
				}
			});
		}
	}
}
