// Stand-in for the CAD host program, which can't be had here: it loads Subassembly.dll from its
// own folder, creates the class Subassembly.<first argument> and calls each method named by the
// later arguments, in order, with no arguments. Nothing more.
namespace Host
{
	using System;
	using System.IO;
	using System.Reflection;
	
	static class Program
	{
		static void Main(string[] args)
		{
			string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			Assembly subassemblies = Assembly.LoadFrom(Path.Combine(folder, "Subassembly.dll"));
			Type type = subassemblies.GetType("Subassembly." + args[0], true);
			object subassembly = Activator.CreateInstance(type);
			for (int i = 1; i < args.Length; i++)
				type.GetMethod(args[i]).Invoke(subassembly, null);
		}
	}
}
