using System.Runtime.CompilerServices;

// The tests set the SCIM settings and reach the mapping back to the TaraWS DTOs.
[assembly: InternalsVisibleTo("Tara.Tests")]
