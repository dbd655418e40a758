// Plain stand-in for the Windows shell's COM collection FolderItems (Shell32): the items of a
// Folder, enumerable.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Shell32
{
    public class FolderItems : IEnumerable
    {
        private readonly List<FolderItem> _items;

        internal FolderItems(IEnumerable<FolderItem> items)
        {
            _items = items.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
