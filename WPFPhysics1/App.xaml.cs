/*
 * Hands out text ids for bodies and reports unhandled dispatcher exceptions. Ids start at "1" and
 * wrap to "0" after int.MaxValue.
 */
using System.Windows;
using System.Windows.Threading;
using System;
using System.Windows.Controls.Primitives;

namespace WPFPhysics1
{
	public partial class App : Application
	{
		private int currentBodyId = 0;

		public App()
		{
			base.Dispatcher.UnhandledException += Dispatcher_UnhandledException;
		}

		public string nextBodyId()
		{
			if (currentBodyId == int.MaxValue)
			{
				currentBodyId = 0;
			}
			else
			{
				currentBodyId++;
			}
			return currentBodyId.ToString();
		}

		/// <summary>
		/// Lists each message down the inner-exception chain. Handled stays false, so the exception
		/// is still treated as unhandled after the box closes.
		/// </summary>
		private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			Exception ex = e.Exception;
			string text = "";
			while (ex != null)
			{
				text = text + "\n  " + ex.Message;
				ex = ex.InnerException;
			}
			MessageBox.Show(string.Format("An unhandled exception occurred; see Application log for details:{0}", text));
			e.Handled = false;
		}
	}
}
