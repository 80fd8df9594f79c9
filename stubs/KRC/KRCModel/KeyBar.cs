// Stands in for the controller model's parameter key bar. Written for this project because the
// real one can't be had here.
using System;

namespace BelneVel.KRCModel.KeyBar
{
	public delegate void IncrementEventHandler(object sender, IncrementEventArgs e);

	/// <summary>
	/// One step of a parameter key: plus or minus.
	/// </summary>
	public class IncrementEventArgs : EventArgs
	{
		private readonly bool plus;

		public IncrementEventArgs(bool plus)
		{
			this.plus = plus;
		}

		public bool Plus
		{
			get { return plus; }
		}
	}

	/// <summary>
	/// A parameter key of the panel: a label, a value and +/- steps.
	/// </summary>
	public class ParamKeyButton
	{
		public ParamKeyButton()
		{
			Text = "";
			Value = "";
			Enabled = true;
		}

		public event IncrementEventHandler Increment;

		public string Text { get; set; }

		public string Value { get; set; }

		public bool Enabled { get; set; }

		/// <summary>
		/// Host side: the operator pressed + (plus) or -.
		/// </summary>
		public void PerformIncrement(bool plus)
		{
			IncrementEventHandler handler = Increment;
			if (handler != null)
			{
				handler(this, new IncrementEventArgs(plus));
			}
		}
	}
}
