// Stand-in for the operator panel that hosts the measurement plug-in: starts its window with the
// menu key given as the first command-line argument.
using System;
using System.Windows.Forms;

namespace StartProgram
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.Run(new MainWindow(args.Length > 0 ? args[0] : ""));
		}
	}
}
