using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("SyviVel.Tests")]
[assembly: InternalsVisibleTo("SyviVelDocumenti.Tests")]
