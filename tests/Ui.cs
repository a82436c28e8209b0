using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VALDATO;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// Drives the program's real forms from a test: a UI thread, message pumping, modal dialogs
	/// answered when they open, and the private handlers a click reaches.
	/// </summary>
	public static class Ui
	{
		private static bool m_bChild = false;

		/// <summary>
		/// The child process of Run: runs one UI test (class, method) and exits 0 when it passes.
		/// </summary>
		public static int Main(string[] args)
		{
			m_bChild = true;
			try
			{
				Type t = typeof(Ui).Assembly.GetType(args[0]);
				t.GetMethod(args[1]).Invoke(Activator.CreateInstance(t), null);
				return 0;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex is TargetInvocationException ? ex.InnerException : ex);
				return 1;
			}
		}

		/// <summary>
		/// Runs a UI test in its own process started from the test folder, since the program
		/// looks for its files (stateGif, Cursors, WebSite.ini) beside the start path; there the
		/// body runs on an STA thread.
		/// </summary>
		public static void Run(Type test, Action body, [CallerMemberName] string method = null)
		{
			if (!m_bChild)
			{
				// A job that fails twice fails the test: once may be the timing of a busy
				// machine.
				string first = RunChild(test, method, out bool bPassed);
				if (!bPassed)
				{
					string second = RunChild(test, method, out bPassed);
					Assert.True(bPassed, first + "\n--- and again:\n" + second);
				}
				return;
			}

			Exception failure = null;
			Thread t = new Thread(() =>
			{
				try
				{
					body();
				}
				catch (Exception ex)
				{
					failure = ex;
				}
			});
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			Assert.True(t.Join(270000), "the UI test did not finish");
			if (failure != null)
			{
				throw new Exception(failure.Message, failure);
			}
		}

		private static string RunChild(Type test, string method, out bool bPassed)
		{
			string exe = new Uri(typeof(Ui).Assembly.CodeBase).LocalPath;
			ProcessStartInfo psi = new ProcessStartInfo("mono", "--debug \"" + exe + "\" " + test.FullName + " " + method);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.WorkingDirectory = Path.GetDirectoryName(exe);
			Process p = Process.Start(psi);
			// The output is read while waiting, so that a child that hangs is still killed.
			System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
			System.Threading.Tasks.Task<string> errors = p.StandardError.ReadToEndAsync();
			if (!p.WaitForExit(280000))
			{
				p.Kill();
				p.WaitForExit();
			}
			bPassed = p.ExitCode == 0;
			return output.Result + errors.Result;
		}

		/// <summary>Pumps messages until cond holds or the time is out; gives cond.</summary>
		public static bool Pump(Func<bool> cond, int timeoutMs)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!cond())
			{
				if (DateTime.Now > end)
				{
					return false;
				}
				Application.DoEvents();
				Thread.Sleep(15);
			}
			return true;
		}

		public static void Pump(int ms)
		{
			Pump(() => false, ms);
		}

		public static Form[] OpenForms()
		{
			Form[] forms = new Form[Application.OpenForms.Count];
			for (int i = 0; i < forms.Length; i++)
			{
				forms[i] = Application.OpenForms[i];
			}
			return forms;
		}

		/// <summary>
		/// Answers the next visible form that match accepts, once it is open (a modal dialog or a
		/// message box opened by the code that runs next).
		/// </summary>
		public static void WhenShown(Func<Form, bool> match, Action<Form> answer)
		{
			Thread watcher = new Thread(() =>
			{
				DateTime end = DateTime.Now.AddSeconds(60);
				while (DateTime.Now < end)
				{
					foreach (Form f in OpenForms())
					{
						if (f.Visible && f.IsHandleCreated && match(f))
						{
							f.BeginInvoke((MethodInvoker)(() => answer(f)));
							return;
						}
					}
					Thread.Sleep(50);
				}
			});
			watcher.IsBackground = true;
			watcher.Start();
		}

		public static void WhenShown<T>(Action<T> answer) where T : Form
		{
			WhenShown(f => f is T, f => answer((T)f));
		}

		/// <summary>Answers the next message box with result, keeping its text in texts.</summary>
		public static void WhenMessageBox(DialogResult result, System.Collections.Generic.List<string> texts)
		{
			WhenShown(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				if (texts != null)
				{
					string text = f.Text;
					foreach (FieldInfo fi in f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
					{
						if (fi.FieldType == typeof(string))
						{
							text += "|" + fi.GetValue(f);
						}
					}
					texts.Add(text);
				}
				f.DialogResult = result;
			});
		}

		/// <summary>
		/// Answers the next file dialog (Mono's own form of a SaveFileDialog or OpenFileDialog)
		/// with the given path, as a user types it and clicks Save or Open.
		/// </summary>
		public static void WhenFileDialog(string path)
		{
			WhenShown(f => f.GetType().Name == "DialogForm", f =>
			{
				FileDialog fd = (FileDialog)Get(f, "owner");
				Get<ComboBox>(fd, "fileNameComboBox").Text = path;
				Get<Button>(fd, "openSaveButton").PerformClick();
			});
		}

		[System.Runtime.InteropServices.DllImport("libX11")]
		private static extern IntPtr XOpenDisplay(IntPtr name);

		[System.Runtime.InteropServices.DllImport("libX11")]
		private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

		[System.Runtime.InteropServices.DllImport("libX11")]
		private static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, IntPtr[] data, int count);

		[System.Runtime.InteropServices.DllImport("libX11")]
		private static extern int XCloseDisplay(IntPtr display);

		/// <summary>
		/// Minimises a form as a window manager does (the EWMH state _NET_WM_STATE_HIDDEN on its
		/// X window, which Mono reads as Minimized and answers with SizeChanged); a bare Xvfb has
		/// no window manager to carry out WindowState = Minimized.
		/// </summary>
		public static void Minimize(Form f)
		{
			object hwnd = typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd").GetMethod("ObjectFromHandle",
				BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[] { f.Handle });
			IntPtr window = (IntPtr)Get(hwnd, "whole_window");
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			XChangeProperty(display, window, XInternAtom(display, "_NET_WM_STATE", false), (IntPtr)4, 32, 0,
				new IntPtr[] { XInternAtom(display, "_NET_WM_STATE_HIDDEN", false) }, 1);
			XCloseDisplay(display);
		}

		public static object Get(object o, string name)
		{
			Type t = o.GetType();
			while (t != null)
			{
				FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (fi != null)
				{
					return fi.GetValue(o);
				}
				t = t.BaseType;
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static T Get<T>(object o, string name)
		{
			return (T)Get(o, name);
		}

		public static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
		}

		/// <summary>Calls a private method (a handler as a click reaches it).</summary>
		public static object Call(object o, string method, params object[] args)
		{
			MethodInfo mi = o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				return mi.Invoke(o, args);
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}

		/// <summary>A click on a button or menu item: its Click handler with EventArgs.Empty.</summary>
		public static void Click(object form, string handler, object sender)
		{
			Call(form, handler, sender, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A working folder with the program's settings database (made from SYBEVEL.sql) and
	/// WebSite.ini, made the current directory as the program expects, and the scan pointed at
	/// this machine.
	/// </summary>
	public class AppFolder : IDisposable
	{
		private string m_strOldDir;
		public string Dir;

		public AppFolder()
		{
			m_strOldDir = Directory.GetCurrentDirectory();
			Dir = Path.Combine(Path.GetTempPath(), "sybevel" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			File.Copy(Path.Combine(bin, "SYBEVEL.sql"), Path.Combine(Dir, "SYBEVEL.sql"));
			File.Copy(Path.Combine(bin, "WebSite.ini"), Path.Combine(Dir, "WebSite.ini"));
			Directory.SetCurrentDirectory(Dir);
			Environment.SetEnvironmentVariable("SYBEVEL_SCAN_ADDRESS", "127.0.0.1");
		}

		/// <summary>
		/// Program.Main's start: frmLogin answered with the user and password, then frmMain for
		/// the user who logged in, shown and loaded. Null when the login was cancelled.
		/// </summary>
		public frmMain Start(string user, string password)
		{
			frmLogin login = new frmLogin();
			Ui.WhenShown<frmLogin>(f =>
			{
				Ui.Get<TextBox>(f, "txtUserName").Text = user;
				Ui.Get<TextBox>(f, "txtPassword").Text = password;
				Ui.Click(f, "butOK_Click", null);
			});
			if (login.ShowDialog() == DialogResult.Cancel)
			{
				return null;
			}
			frmMain main = new frmMain(login.GetUserName());
			main.Show();
			Ui.Pump(500);
			return main;
		}

		public void Dispose()
		{
			Directory.SetCurrentDirectory(m_strOldDir);
			try
			{
				Directory.Delete(Dir, true);
			}
			catch (Exception)
			{
			}
		}
	}
}
