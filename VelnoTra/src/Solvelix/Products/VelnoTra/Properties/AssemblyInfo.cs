using System.Runtime.CompilerServices;

// The tests reach the client's internal parts (DemodModeManager, the histogram's tick).
[assembly: InternalsVisibleTo("VelnoTra.Tests")]
