/*
 * Holds one FDAT entry in four private fields: a name, a point name, and a tool number and a base
 * number. Each field is read and written through a matching property, with no checks.
 */
namespace BelneVel.Measurement.Methods.MethodUpdatePoints
{
	/// <summary>
	/// Summary description for FDATInfo.
	/// </summary>
	public class FDATInfo
	{
		private string FDATName;
		private string PointName;
		private int ToolNum;
		private int BaseNum;
		public FDATInfo()
		{

		}
		public string Name
		{
			get{return FDATName;}
			set{this.FDATName = value;}
		}
		public string Point
		{
			get{return PointName;}
			set{this.PointName = value;}
		}
		public int Tool
		{
			get{return ToolNum;}
			set{this.ToolNum = value;}
		}
		public int Base
		{
			get{return BaseNum;}
			set{this.BaseNum = value;}
		}
	}
}
