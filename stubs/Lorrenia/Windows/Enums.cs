// Stand-in for the maker's ORM (Lorrenia.Windows): entity modes, load modes, save results and the
// marker interfaces of editable and deletable entities.
using System;

namespace Lorrenia.Windows
{
    /// <summary>
    /// How an entity or a collection of entities is used.
    /// </summary>
    public enum EEntityMode
    {
        Normal,
        Readonly,
        EditSingle,
        EditMany,
        ViewModel,
        OnlyVirtual,
        Single,
    }

    /// <summary>
    /// When an aggregated collection is loaded: with its owner (AtOnce) or on demand (Lazy).
    /// </summary>
    public enum ELoadMode
    {
        Lazy,
        AtOnce,
        LazyLoad = Lazy,
    }

    /// <summary>
    /// Outcome of a save; only Succeeded counts as success.
    /// </summary>
    public enum ESaveResult
    {
        Succeeded,
        FailedWhenInserting,
        FailedWhenUpdating,
        FailedWhenDeleting,
        FailedOnLoading,
        OperationGranted,
    }

    public interface IEditableEntity
    {
    }

    public interface IDeletableEntity
    {
    }

    /// <summary>
    /// Reads the result tuple of a save.
    /// </summary>
    public static partial class HSaveResult
    {
        public static bool Check(this Tuple<ESaveResult, Exception, IDeletableEntity> result)
        {
            return result != null && result.Item1 == ESaveResult.Succeeded;
        }
    }
}
