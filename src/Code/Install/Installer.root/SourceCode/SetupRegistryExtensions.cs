using System;
using Microsoft.Win32;


namespace Installer.Extensions
{
    public class SetupRegistryExtensions
    {
        /// <summary>
        /// Delete's the registry path if exists base.
        /// </summary>
        /// <param name="regPath">The reg path.</param>
        /// <param name="rootkey">The rootkey.</param>
        /// <returns>Always true.</returns>
        public bool DeleteRegPathIfExistsBase(string regPath, string rootkey)
        {
            // Errors such as denied access are swallowed, so true is returned whether or not
            // anything was deleted.
            try
            {
                switch (rootkey)
                {
                    case "HKEY_LOCAL_MACHINE":
                        // DeleteSubKeyTree throws when the key is absent, so existence is checked
                        // first.
                        if (Registry.LocalMachine.OpenSubKey(regPath) != null)
                        {
                            Registry.LocalMachine.DeleteSubKeyTree(regPath);
                        }
                        break;
                    case "HKEY_CURRENT_USER":
                        if (Registry.CurrentUser.OpenSubKey(regPath) != null)
                        {
                            Registry.CurrentUser.DeleteSubKeyTree(regPath);
                        }
                        break;
                    // Any other rootkey text, including null or abbreviations like "HKLM", falls
                    // back to LocalMachine.
                    default:
                        if (Registry.LocalMachine.OpenSubKey(regPath) != null)
                        {
                            Registry.LocalMachine.DeleteSubKeyTree(regPath);
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // Ignore errors
            }
            return true;
        }

        /// <summary>
        /// Delete's the registry path if exists.
        /// </summary>
        /// <param name="regPath">The reg path.</param>
        /// <returns>Always true.</returns>
        public bool DeleteRegPathIfExists(string regPath)
        {
            //default to LOCAL_MACHINE
            return DeleteRegPathIfExistsBase(regPath, "HKEY_LOCAL_MACHINE");
        }

        /// <summary>
        /// Gets the registry value.
        /// </summary>
        /// <param name="registryView">The registry view.</param>
        /// <param name="regPath">The reg path.</param>
        /// <param name="keyValue">The key value.</param>
        /// <returns></returns>
        public string GetRegistryValue(string regPath, string keyValue, string registryView)
        {

            var key = OpenKeyInView(regPath, registryView);
            if (key == null) return string.Empty; // registry path does not exist

            object keyRet = key.GetValue(keyValue);
            if (keyRet == null) return string.Empty;  //value does not exist

            return keyRet.ToString();
        }

        /// <summary>
        /// Open's the key in view.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="registryView">The registry view.</param>
        /// <returns></returns>
        private RegistryKey OpenKeyInView(string key, string registryView)
        {
            RegistryKey localKey = null;
            var view = RegistryView.Default;

            // IsDefined matches only exact, case-sensitive names such as "Registry64",
            // "Registry32" or "Default", so numeric or differently cased text returns null here
            // and the caller gets an empty string.
            if (Enum.IsDefined(typeof(RegistryView), registryView))
            {
                view = (RegistryView)Enum.Parse(typeof(RegistryView), registryView, true);
            }
            else
            {
                return null;
            }

            try
            {
                // Lookups always read the LocalMachine hive; only the 32/64-bit view varies.
                var baseKey =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                        view);

                if (baseKey != null)
                {
                    // Opened read-only; a missing subkey yields null rather than an exception.
                    localKey = baseKey.OpenSubKey(key, false);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return localKey;
        }
    }
}
