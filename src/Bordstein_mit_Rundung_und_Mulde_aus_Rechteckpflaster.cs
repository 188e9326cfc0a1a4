/*
 * Builds a proxy assembly at runtime from a template text file, loads it, and forwards four
 * parameterless calls to one instance of a type inside it through reflection. The static
 * constructor rebuilds the proxy DLL beside this assembly when the DLL is absent or older than the
 * template. It then loads the DLL, caches the method handles, and creates the shared instance.
 * Every instance of this class forwards to that same static proxy object, so the forwarding
 * methods work only after the static constructor has succeeded.
 */
namespace Subassembly
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;
	
	///<summary>
	///A class that exports methods from the 'Bordstein_mit_Rundung_und_Mulde_aus_Rechteckpflaster' subassembly.
	///</summary>
	internal class Bordstein_mit_Rundung_und_Mulde_aus_Rechteckpflaster
	{
		/// <summary>
		/// Set once by InitializeMethods and shared by every instance of this class.
		/// </summary>
		private static object _subassemblyProxy = null;
		private static MethodInfo _DrawMethod = null;
		private static MethodInfo _GetLogicalNamesMethod = null;
		private static MethodInfo _GetInputParametersMethod = null;
		private static MethodInfo _GetOutputParametersMethod = null;
		
		/// <summary>
		/// Runs once per AppDomain. When the proxy DLL exists but the template does not, the
		/// existing proxy is loaded without compiling.
		/// </summary>
		static Bordstein_mit_Rundung_und_Mulde_aus_Rechteckpflaster()
		{
			//Create SubassemblyProxy
			string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string subassemblyProxyFilePath = Path.Combine(assemblyFolder, "4f02e3837af44c16bf83a2acffb01c77_Proxy.dll");
			string toolsFolder = Path.GetDirectoryName(Application.ExecutablePath);
			string templatePath = Path.Combine(toolsFolder, "ProxyDllTemplate.tpl");
			// If the DLL is missing, the template must exist, because it is read below.
			bool needToCompileProxy = false;
			if (!File.Exists(subassemblyProxyFilePath))
			{
				needToCompileProxy = true;
			}
			else if(File.Exists(templatePath))
			{
				DateTime proxyDllTime = File.GetLastWriteTime(subassemblyProxyFilePath);
				DateTime proxyDllTemplateTime = File.GetLastWriteTime(templatePath);
				// For example, a DLL written before the template was last saved gets rebuilt. An
				// equal or newer DLL is reused.
				if (proxyDllTime < proxyDllTemplateTime)
				{
					needToCompileProxy = true;
				}
			}
			
			if (needToCompileProxy)
			{
				string proxyTemplate = File.ReadAllText(templatePath);
				// Fills the template's placeholder tokens to produce the C# source for the proxy
				// type.
				string proxySource = proxyTemplate.Replace("%SubassemblyClassName_Proxy%", "Bordstein_mit_Rundung_und_Mulde_aus_Rechteckpflaster");
				proxySource = proxySource.Replace("%XamlFileName_Proxy%", "4f02e3837af44c16bf83a2acffb01c77");
				proxySource = proxySource.Replace("%Version_Proxy%", "10.5.604.0");
				string[] references = new string[]{"System.Windows.Forms.dll", "Microsoft.CSharp.dll", "System.dll"};
				
				//remove old dll proxy (if any)
				if (File.Exists(subassemblyProxyFilePath))
					File.Delete(subassemblyProxyFilePath);
				
				//Compile. 
				CompileCodes(proxySource, references, subassemblyProxyFilePath);
			}
			
			// Runs whether or not compilation happened, so it always loads the file found at this
			// path.
			InitializeMethods(subassemblyProxyFilePath);
		}
		
		static void InitializeMethods(string dllFile)
		{
			// Any failure here (missing or corrupt file, missing type, constructor error) stops the
			// type from initialising, with the real cause as the inner exception.
			try {
				Assembly assembly = Assembly.LoadFrom(dllFile);
				Type type = assembly.GetType("Autodesk.SubassemblyComposer.CivilRuntime.Bordstein_mit_Rundung_und_Mulde_aus_Rechteckpflaster", true);
				// GetMethod returns null when no public method has that name. The matching
				// forwarding call then fails at Invoke instead of here.
				_DrawMethod = type.GetMethod("Draw");
				_GetLogicalNamesMethod = type.GetMethod("GetLogicalNames");
				_GetInputParametersMethod = type.GetMethod("GetInputParameters");
				_GetOutputParametersMethod = type.GetMethod("GetOutputParameters");
				_subassemblyProxy = Activator.CreateInstance(type);
			}
			catch(Exception e){ throw new System.ApplicationException("Failed to load the proxy " + dllFile, e); }
		}
		
		static void CompileCodes (string sourceCodes, string[] assembliesReferenced, string outputDLLPath)
		{
			// The third argument asks the compiler to include debug information.
			System.CodeDom.Compiler.CompilerParameters cp = new System.CodeDom.Compiler.CompilerParameters(assembliesReferenced, outputDLLPath, true);
			cp.GenerateExecutable = false;
			
			using(Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider())
			{
				System.CodeDom.Compiler.CompilerResults cr = provider.CompileAssemblyFromSource(cp, sourceCodes);
				// Only errors abort the build. Warnings are ignored, and all error messages are
				// joined into one exception message.
				if (cr.Errors.HasErrors)
				{
					string errors = "";
					foreach (System.CodeDom.Compiler.CompilerError error in cr.Errors)
						errors += Environment.NewLine + error.ToString();
					throw new System.ApplicationException("Failed to compile assembly from source!" + errors);
				}
			}	
		}
		
		public void Draw()
		{
			// Passes no arguments and discards any return value. An exception thrown inside the
			// proxy arrives wrapped in a TargetInvocationException.
			_DrawMethod.Invoke(_subassemblyProxy, null);
		}
		
		public void GetLogicalNames()
		{
			_GetLogicalNamesMethod.Invoke(_subassemblyProxy, null);
		}
		
		public void GetOutputParameters()
		{
			_GetOutputParametersMethod.Invoke(_subassemblyProxy, null);
		}
		
		public void GetInputParameters()
		{
			_GetInputParametersMethod.Invoke(_subassemblyProxy, null);
		}
	}
}
