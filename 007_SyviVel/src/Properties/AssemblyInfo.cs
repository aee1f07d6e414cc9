using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("SyviVel.Tests")]
