using System.Reflection;
using System.Runtime.CompilerServices;


[assembly: AssemblyVersion("3.20.1.14")]
