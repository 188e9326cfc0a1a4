// Stand-in for the CAD host's proxy template, which can't be had here. The subassembly's type
// initialiser replaces the placeholders and compiles it into the proxy DLL; each method prints
// its own name, then the class name, the XAML file name and the version as substituted.
namespace Autodesk.SubassemblyComposer.CivilRuntime
{
	using System;
	
	public class %SubassemblyClassName_Proxy%
	{
		public void Draw()
		{
			Print("Draw");
		}
		
		public void GetLogicalNames()
		{
			Print("GetLogicalNames");
		}
		
		public void GetInputParameters()
		{
			Print("GetInputParameters");
		}
		
		public void GetOutputParameters()
		{
			Print("GetOutputParameters");
		}
		
		static void Print(string method)
		{
			Console.WriteLine(method + " %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%");
		}
	}
}
