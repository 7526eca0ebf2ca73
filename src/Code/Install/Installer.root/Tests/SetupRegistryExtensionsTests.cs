/*
 * Tests the registry helper against a live registry. Before each test, the constructor writes a
 * Version value under a key in LocalMachine that belongs to the tests. Afterwards, Dispose deletes
 * that whole tree from both LocalMachine and CurrentUser. xUnit builds a fresh instance for every
 * test, so each one starts with the value present and sees nothing left over from the others.
 */
using System;
using Microsoft.Win32;
using Installer.Extensions;
using Xunit;

namespace Installer.Tests
{
    /// <summary>
    /// Runs the jobs against Mono's real registry, under a key of the tests' own.
    /// </summary>
    public class SetupRegistryExtensionsTests : IDisposable
    {
        private const string Root = @"SOFTWARE\InstallerTests";
        private const string Path = Root + @"\App";
        private readonly SetupRegistryExtensions registry = new SetupRegistryExtensions();

        public SetupRegistryExtensionsTests()
        {
            Write(Registry.LocalMachine);
        }

        public void Dispose()
        {
            // Passing false keeps a missing tree from throwing. This matters because most tests
            // never write under CurrentUser, and some have already deleted the LocalMachine copy.
            Registry.LocalMachine.DeleteSubKeyTree(Root, false);
            Registry.CurrentUser.DeleteSubKeyTree(Root, false);
        }

        private static void Write(RegistryKey hive)
        {
            using (var key = hive.CreateSubKey(Path))
            {
                key.SetValue("Version", "1.0");
            }
        }

        private static bool Exists(RegistryKey hive)
        {
            using (var key = hive.OpenSubKey(Path))
            {
                // OpenSubKey answers null for a path that does not exist, so null means the key is
                // absent.
                return key != null;
            }
        }

        [Fact]
        public void GetRegistryValueReadsValueUnderLocalMachine()
        {
            Assert.Equal("1.0", registry.GetRegistryValue(Path, "Version", "Default"));
        }

        [Theory]
        [InlineData(Path, "Version", "NoSuchView")]
        [InlineData(Root + @"\Missing", "Version", "Default")]
        [InlineData(Path, "Missing", "Default")]
        public void GetRegistryValueAnswersEmptyForUnknownViewMissingKeyOrValue(string regPath, string keyValue, string view)
        {
            Assert.Equal(string.Empty, registry.GetRegistryValue(regPath, keyValue, view));
        }

        [Fact]
        public void DeleteRegPathIfExistsDeletesUnderLocalMachine()
        {
            Assert.True(registry.DeleteRegPathIfExists(Path));
            Assert.False(Exists(Registry.LocalMachine));
        }

        [Fact]
        public void DeleteUnderCurrentUserLeavesLocalMachineAlone()
        {
            // The key is written under CurrentUser first so its deletion can be observed. The
            // constructor's LocalMachine copy must still exist afterwards.
            Write(Registry.CurrentUser);
            Assert.True(registry.DeleteRegPathIfExistsBase(Path, "HKEY_CURRENT_USER"));
            Assert.False(Exists(Registry.CurrentUser));
            Assert.True(Exists(Registry.LocalMachine));
        }

        [Fact]
        public void UnknownRootWordDeletesUnderLocalMachine()
        {
            // This expects an unrecognised root word to fall back to LocalMachine.
            Assert.True(registry.DeleteRegPathIfExistsBase(Path, "HKEY_NOWHERE"));
            Assert.False(Exists(Registry.LocalMachine));
        }

        [Fact]
        public void DeletingMissingPathAnswersTrue()
        {
            // A path that was never created still answers true, so the result does not show
            // whether anything was removed.
            Assert.True(registry.DeleteRegPathIfExistsBase(Root + @"\Missing", "HKEY_LOCAL_MACHINE"));
        }
    }
}
