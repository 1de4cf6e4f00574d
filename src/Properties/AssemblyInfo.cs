using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("SignInApp.Tests")]
