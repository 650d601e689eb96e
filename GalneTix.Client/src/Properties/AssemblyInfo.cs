using System.Runtime.CompilerServices;

// The tests call the client's internal helpers (UIUtils).
[assembly: InternalsVisibleTo("GalneTix.Tests")]
