using System.Runtime.CompilerServices;

// The shared classes were written to live in each program's own assembly and call one another's
// internal members (for example ShowProgressDialog.addProgressEntry). Built once in this library,
// they stay visible to the programs that use them.
[assembly: InternalsVisibleTo("Z-Hire")]
[assembly: InternalsVisibleTo("Z-Term")]
[assembly: InternalsVisibleTo("FenroNex")]
[assembly: InternalsVisibleTo("ZTerm")]
[assembly: InternalsVisibleTo("SelvaTor.Tests")]
