using System;
using Microsoft.Win32;
using Installer.Extensions;

namespace Installer.Example
{
    /// <summary>
    /// Writes a value as an installer would, reads it back, then deletes the path.
    /// Usage: Example.exe [keyPath] [view]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string regPath = args.Length > 0 ? args[0] : @"SOFTWARE\InstallerExample";
            string view = args.Length > 1 ? args[1] : "Default";
            var registry = new SetupRegistryExtensions();

            // CreateSubKey opens the key if it already exists, so a second run overwrites Version
            // rather than failing.
            using (var key = Registry.LocalMachine.CreateSubKey(regPath))
            {
                key.SetValue("Version", "1.0");
            }
            Console.WriteLine("Version = '{0}'", registry.GetRegistryValue(regPath, "Version", view));

            // The read after the delete shows how a missing path is reported: the tests expect an
            // empty string, not null or an exception.
            registry.DeleteRegPathIfExists(regPath);
            Console.WriteLine("After delete: Version = '{0}'", registry.GetRegistryValue(regPath, "Version", view));
        }
    }
}
