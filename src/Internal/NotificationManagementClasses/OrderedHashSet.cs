namespace torneTec.Veos.Components.ModelController.Internal.NotificationManagementClasses;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using NotificationManagement;

/// <summary>
/// This class represents a hash set (list which prevents duplicate elements)
/// which also stores the order in which items have been added even if some of its
/// items have been removed and readded.
/// This differs to the C#-.NET HashSet implementation as it does not change the order of items
/// if an item is removed and readded to the collection. However its default usage does not
/// provide all the features of a hash set.
/// </summary>
internal class OrderedHashSet<T> : KeyedCollection<T, T>
{
    /// <inheritdoc />
    protected override T GetKeyForItem(T item)
    {
        // Each item is its own key, so adding an equal item throws and lookup and removal go by
        // the item itself.
        return item;
    }
}
