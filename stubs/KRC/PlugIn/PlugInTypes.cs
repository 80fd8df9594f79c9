// Stands in for the operator panel's plug-in interface (placement attribute, display modes and
// the command map entries). Written for this project because the real one can't be had here.
using System;

namespace BelneVel.PlugIn
{
	/// <summary>
	/// Where the panel places a plug-in.
	/// </summary>
	public enum DispPlacement
	{
		EDIT_AREA = 0
	}

	/// <summary>
	/// How much of the display a plug-in claims.
	/// </summary>
	public enum DispMode
	{
		Normal = 0,
		OwnsLeftArea = 1
	}

	/// <summary>
	/// Which command keys the panel shows for a plug-in.
	/// </summary>
	public enum CmdBarMode
	{
		DEFAULT = 0,
		SK_ONLY = 1
	}

	/// <summary>
	/// Tells the panel where and how to show a plug-in class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public class PlugInPlacementAttribute : Attribute
	{
		private readonly DispPlacement placement;

		public PlugInPlacementAttribute(DispPlacement placement)
		{
			this.placement = placement;
			DisplayMode = DispMode.Normal;
			CommandBarMode = CmdBarMode.DEFAULT;
		}

		public DispPlacement Placement
		{
			get { return placement; }
		}

		public DispMode DisplayMode { get; set; }

		public CmdBarMode CommandBarMode { get; set; }
	}

	/// <summary>
	/// One entry of a plug-in's command map: the id a softkey sends and the handler it reaches.
	/// </summary>
	public class CommandItem
	{
		public delegate void CommandDelegate(object[] args);

		private readonly short id;
		private readonly CommandDelegate handler;

		public CommandItem(short id, CommandDelegate handler)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}
			this.id = id;
			this.handler = handler;
		}

		public short Id
		{
			get { return id; }
		}

		public CommandDelegate Handler
		{
			get { return handler; }
		}
	}
}
