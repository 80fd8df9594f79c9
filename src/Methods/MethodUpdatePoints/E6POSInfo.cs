using System;
using System.Globalization;
namespace BelneVel.Measurement.Methods.MethodUpdatePoints
{
	/// <summary>
	/// Summary description for E6POSInfo.
	/// </summary>
	public class E6POSInfo
	{
		public string Name;
		public int S;
		public int T;
		public float[] XYZABC = new float[6];
		public float[] E1to6 = new float[6];
		/// <summary>
		/// Order matches the output order of GetStringValue; i steps through this array in step
		/// with the fields.
		/// </summary>
		public static readonly string[] E6POSKeywords={"X",
						  "Y",
						  "Z",
						  "A",
						  "B",
						  "C",
						  "S",
						  "T",
						  "E1",
						  "E2",
						  "E3",
						  "E4",
						  "E5",
						  "E6"};

		public E6POSInfo()
		{

		}
		/// <summary>
		/// Builds "X 1.5,Y 0.0,...,T 2,E1 0.0,...,E6 0.0" with no braces, with a decimal point in
		/// any culture. Zeros are written as "0.0". On an exception it reports through
		/// MessageHelper and returns null.
		/// </summary>
		public string GetStringValue()
		{
			string returnVal="";
			int j;
			int i=0;
			try
			{
				for(j=0;j<6;j++)
				{
					if(XYZABC[j]==0)
						returnVal=returnVal+E6POSKeywords[i++] + " " + XYZABC[j].ToString("F1", CultureInfo.InvariantCulture)+ ",";
					else
						returnVal=returnVal+E6POSKeywords[i++] + " " + XYZABC[j].ToString(CultureInfo.InvariantCulture)+ ",";
				}
				//output S and T
				returnVal=returnVal+E6POSKeywords[i++] + " " + S.ToString()+ ",";
				returnVal=returnVal+E6POSKeywords[i++] + " " + T.ToString()+ ",";
				for(j=0;j<6;j++)
				{
					if(E1to6[j]==0)
						returnVal=returnVal+E6POSKeywords[i++] + " " + E1to6[j].ToString("F1", CultureInfo.InvariantCulture);
					else
						returnVal=returnVal+E6POSKeywords[i++] + " " + E1to6[j].ToString(CultureInfo.InvariantCulture);
					if(j<5)
						returnVal=returnVal+",";
				}
				return returnVal;
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
				return null;
			}
		}
	}
}
