using System;
using System.Resources;
using System.Xml.Serialization;

using BelneVel.KRCModel.Robot;

namespace BelneVel.Measurement.MeasurementPointData
{
	/// <summary>
	/// A Point has 6 double-values (3 Direction, 3 Rotation).
	/// </summary>
	public class Point
	{		
		/// <summary>
		/// Six public fields rather than properties so XmlSerializer writes each one as an element;
		/// renaming a field changes the stored XML.
		/// </summary>
		public	double x;	// X 
		public	double y;	// Y 
		public	double z;	// Z 
		public	double a;	// A 
		public	double b;	// B 
		public	double c;	// C 

		/// <summary>
		/// Init all values will 0.
		/// </summary>
		public Point() 
		{
			x=	0;
			y =	0;
			z=	0; 
			a=	0;
			b =	0;
			c =	0;	
		}
	}

	/// <summary>
	/// Methods will contain the 4 possible Points as WorldCoordinates.
	/// It also has a name for showing it i.e. in DataGridView
	/// and a indicator if data is valid
	/// valid now corresponds to whether the measurement has been already done,
	/// hence it does not need to check anymore if points are -1, -1, -1
	/// </summary>
	public class MeasurementMethod
	{
		public string Name;
		public bool	Valid;
		public int NumPoints;
		public Point[] Points;

		/// <summary>
		/// Always allocates four zeroed points even when a method uses fewer; NumPoints says how
		/// many of them count.
		/// </summary>
		public MeasurementMethod()
		{
			Name = "";
			Valid = false;
			NumPoints = 0;

			// Fixed at four because the most points any procedure shown here records is four, as
			// in the indirect base and root point methods.
			Points = new Point[4];
			for (int i=0; i<4; i++)
			{
				Points[i] = new Point();
			}
		}
	}	
   
	public class ToolData
	{
		public int Index;
		//2 methods per index
		[System.Xml.Serialization.XmlElement(IsNullable=false)]public MeasurementMethod Method1;
		public MeasurementMethod Method2;		
	}	
	public class BaseData
	{
		public int Index;
		[System.Xml.Serialization.XmlElement(IsNullable=false)]public MeasurementMethod Method;
	}	
	public class MachineData
	{
		public int Index;
		/// <summary>
		/// Same layout as ToolData: two measurement methods per machine index, the first omitted
		/// from the XML while null.
		/// </summary>
		[System.Xml.Serialization.XmlElement(IsNullable=false)]public MeasurementMethod Method1;
		public MeasurementMethod Method2;
	}
	
	
	/// <summary>
	/// Top Class for serialization!
	/// </summary>
	public class MeasurementPoints
	{		
		[XmlArray("Tools"), XmlArrayItem(typeof(ToolData), ElementName="Tool")]
		public ToolData[]	Tool;
		[XmlArray("Bases"), XmlArrayItem(typeof(BaseData), ElementName="Base")]
		public BaseData[] Base;		
		[XmlArray("Machines"), XmlArrayItem(typeof(MachineData), ElementName="Machine")]
		public MachineData[] Machine;

		/// <summary>
		/// Init all Tools, Bases an Machines.
		/// </summary>
		public MeasurementPoints()
		{
			// Array length used only when no robot model exists, that is when running standalone.
			const byte MAX_TOOLS_BASES_MACHINES =	16;

			// Reads the static robot reference at construction time, so the array sizes follow
			// whatever controller is connected then.
			IRobot robot = Measurement.Robot;
			int nMaxTool, nMaxBase, nMaxMachines;
			if (robot != null)
			{
				// Array sizes come from the controller's KRL limits, so stored data lines up with
				// the controller's own numbering of tools, bases and machines.
				nMaxTool = robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);
				nMaxBase = robot.KRLVariables["MAX_BASE"].ConvertToInt32(true);
				nMaxMachines = robot.KRLVariables["MAX_MACHINES"].ConvertToInt32(true);
			}
			else
			{
				nMaxTool = MAX_TOOLS_BASES_MACHINES;
				nMaxBase = MAX_TOOLS_BASES_MACHINES;
				nMaxMachines = MAX_TOOLS_BASES_MACHINES;
			}

			// A size of zero gives an empty array and the fill loops below do nothing.
			Tool = new ToolData[nMaxTool];
			Base = new BaseData[nMaxBase];
			Machine = new MachineData[nMaxMachines];
			
			int i;
			for (i=0; i < nMaxTool; i++)
			{
				Tool[i] = new ToolData();										
				// Index is one-based to match controller numbering, so Tool[0] holds tool 1; the
				// Method fields stay null until a measurement fills them.
				Tool[i].Index = i+1;
			}			
			for (i=0; i < nMaxBase; i++)
			{
				Base[i] = new BaseData();						
				Base[i].Index = i+1;
			}						
			for (i=0; i < nMaxMachines; i++)
			{
				Machine[i] = new MachineData();
				Machine[i].Index = i+1;
			}		
		}
	}

}	// namespace BelneVel.Measurement.MeasurementPointData
