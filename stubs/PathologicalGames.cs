// Stand-in for the PathologicalGames plug-in: src/ only names its namespace in using directives and
// calls none of its members, so the namespace is left empty. An empty namespace is seen only inside
// its own compilation, so src/Assembly-CSharp.csproj compiles this file.
namespace PathologicalGames
{
}
