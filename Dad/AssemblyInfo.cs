// Lets the tests reach the engine's internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DadQuest.Tests")]
