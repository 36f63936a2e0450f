/*
 * Loads or saves each item in list order; an exception from one item stops the rest.
 */
using System.Collections.Generic;
namespace Welrizo.Common.Win32
{
    public class RegistryItemList : List<RegistryItem>
    {
        public void LoadAll()
        {
            foreach (var item in this) item.Load();
        }
        public void SaveAll()
        {
            foreach (var item in this) item.Save();
        }
    }
}
