using System.Reflection;

[assembly: AssemblyVersion(_Internal.Version)]
[assembly: AssemblyFileVersion(_Internal.Version)]
[assembly: AssemblyInformationalVersion(_Internal.VersionName)]
