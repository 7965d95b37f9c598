using System.Runtime.CompilerServices;

// The tests reach the internal file parameter mapping.
[assembly: InternalsVisibleTo("Tara.Tests")]
