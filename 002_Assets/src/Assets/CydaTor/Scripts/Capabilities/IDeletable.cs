/// <summary>
/// A contract for objects that carry a read-write ReadyForDeletion flag and can remove whichever of
/// their items are marked ready for deletion.
/// </summary>
public interface IDeletable
{
    bool ReadyForDeletion
    {
        get;
        set;
    }

    void RemoveItemsReadyForDeletion();
}
