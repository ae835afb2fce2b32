using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// Reads the forms' private controls and fields, calls their handlers, and answers the
	// dialogs they open, as a user would.
	public static class Ui
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		// A field of the object (or, given a Type, a static one), declared there or in a base class.
		static FieldInfo Field(object target, string name)
		{
			for (Type type = target as Type ?? target.GetType(); type != null; type = type.BaseType)
				if (type.GetField(name, All) != null)
					return type.GetField(name, All);
			throw new MissingFieldException(name);
		}

		public static T Get<T>(object target, string name)
		{
			return (T)Field(target, name).GetValue(target is Type ? null : target);
		}

		public static void Set(object target, string name, object value)
		{
			Field(target, name).SetValue(target is Type ? null : target, value);
		}

		// Calls a method; an event handler called with no arguments gets (null, EventArgs.Empty).
		public static object Call(object target, string name, params object[] args)
		{
			MethodInfo method = (target as Type ?? target.GetType()).GetMethod(name, All);
			if (args.Length == 0 && method.GetParameters().Length == 2)
				args = new object[] { null, EventArgs.Empty };
			try
			{
				return method.Invoke(target is Type ? null : target, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		// Picks a file or folder in an open file or folder dialog and presses its OK button.
		public static void Pick(Form dialog, string path)
		{
			object owner = Get<object>(dialog, "owner");
			if (owner is FileDialog)
			{
				Get<ComboBox>(owner, "fileNameComboBox").Text = path;
				Get<Button>(owner, "openSaveButton").PerformClick();
			}
			else
			{
				// Mono's folder tree can't select paths outside its Desktop/Personal roots, so the
				// path is put where a click on a tree node would put it.
				Set(owner, "selectedPath", path);
				Get<Button>(owner, "okButton").PerformClick();
			}
		}

		/// <summary>
		/// Runs the action; every message box it shows is recorded and answered with the given
		/// result, every other new window is handed to onForm (which should close it).
		/// </summary>
		public static List<string> Answer(Action action, DialogResult answer = DialogResult.OK, Action<Form> onForm = null)
		{
			List<string> messages = new List<string>();
			HashSet<Form> seen = new HashSet<Form>();
			foreach (Form f in Application.OpenForms)
				seen.Add(f);
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in new List<Form>(OpenForms()))
				{
					if (!f.Visible || seen.Contains(f))
						continue;
					seen.Add(f);
					if (f.GetType().Name == "MessageBoxForm")
					{
						messages.Add(Get<string>(f, "msgbox_text"));
						f.DialogResult = answer;
					}
					else if (onForm != null)
						onForm(f);
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
			}
			return messages;
		}

		[DllImport("libX11")]
		static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11")]
		static extern int XIconifyWindow(IntPtr display, IntPtr window, int screen);
		[DllImport("libX11")]
		static extern int XCloseDisplay(IntPtr display);

		// Asks the window manager to minimise the form's window, as its title bar's button does,
		// once the window is on the screen.
		public static void Minimise(Form form)
		{
			for (int i = 0; i < 25; i++)
				Wait();
			object hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd").GetMethod("ObjectFromHandle").Invoke(null, new object[] { form.Handle });
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			XIconifyWindow(display, Get<IntPtr>(hwnd, "whole_window"), 0);
			XCloseDisplay(display);
		}

		// Lets the window system and the other processes work for a moment.
		public static void Wait()
		{
			Application.DoEvents();
			Thread.Sleep(20);
		}

		static IEnumerable<Form> OpenForms()
		{
			foreach (Form f in Application.OpenForms)
				yield return f;
		}
	}
}
