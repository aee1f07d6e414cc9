using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("SyviVel.Tests")]
[assembly: InternalsVisibleTo("SyviVelDocumenti.Tests")]
[assembly: InternalsVisibleTo("SyviVelSdi.Tests")]
