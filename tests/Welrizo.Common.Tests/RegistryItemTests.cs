/*
 * Writes a DWORD item and a string item under a fresh key, then reads them back through a new
 * list. It then checks that setting one to null and saving removes that value while the other
 * stays.
 */
using System;
using Microsoft.Win32;
using Welrizo.Common.Win32;
using Xunit;

namespace Welrizo.Common.Tests
{
    /// <summary>
    /// Runs against Mono's registry, which the test command moves to a temporary folder.
    /// </summary>
    public class RegistryItemTests
    {
        [Fact]
        public void ValuesAreSavedLoadedAndDeletedByNull()
        {
            // A new GUID for each run keeps values from earlier runs out of the key.
            string keyName = @"SOFTWARE\Welrizo\Tests\" + Guid.NewGuid().ToString("N");
            RegistryItemList saved = CreateItems(keyName);
            saved[0].Value = 2048;
            saved[1].Value = "a,b";
            saved.SaveAll();

            RegistryItemList loaded = CreateItems(keyName);
            loaded.LoadAll();
            Assert.Equal(2048, loaded[0].Value);
            Assert.Equal("a,b", loaded[1].Value);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
            {
                // The DWord kind given to the item is the kind stored in the registry.
                Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("Number"));
            }

            // Null marks the value for deletion on the next SaveAll, and the string item is left
            // as it was.
            loaded[0].Value = null;
            loaded.SaveAll();
            RegistryItemList reloaded = CreateItems(keyName);
            reloaded.LoadAll();
            Assert.Null(reloaded[0].Value);
            Assert.Equal("a,b", reloaded[1].Value);
        }

        private static RegistryItemList CreateItems(string keyName)
        {
            return new RegistryItemList
            {
                new RegistryItem("Number", Registry.LocalMachine, keyName, "Number", RegistryValueKind.DWord),
                new RegistryItem("Text", Registry.LocalMachine, keyName, "Text", RegistryValueKind.String)
            };
        }
    }
}
