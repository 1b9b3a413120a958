#region Using directives

using System;
using System.Reflection;
using System.Runtime.InteropServices;

#endregion

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("SolutionExplorer")]
[assembly: AssemblyDescription("Xml Maker Solution Explorer")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Xml Maker")]
[assembly: AssemblyProduct("SelreFen")]
[assembly: AssemblyCopyright("Copyright 2006-2008 DRADETO Software")]
[assembly: AssemblyTrademark("Xml Maker")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("de4efd47-2d36-44c6-97fe-6ba3a98d46c7")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("1.0.0.8186")]
