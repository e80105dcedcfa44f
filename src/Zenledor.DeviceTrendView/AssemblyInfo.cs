using System;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: CLSCompliant(true)]
[assembly: AssemblyDefaultAlias("EvdeNix.dll")]
[assembly: AssemblyDescription("EvdeNix .Net AddOn für .NET - Version 1.1.6.0")]
[assembly: AssemblyVersion("1.1.6.0")]
[assembly: AssemblyFileVersion("1.1.6.0")]
