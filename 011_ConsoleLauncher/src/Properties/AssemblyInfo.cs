using System.Runtime.CompilerServices;

// ConsoleTftpClient is internal; its tests reach it from here.
[assembly: InternalsVisibleTo("ConsoleLauncher.Tests")]
