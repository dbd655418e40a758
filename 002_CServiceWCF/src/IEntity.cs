using Lorrenia.Windows;

namespace C_Service_WCF
{
    /// <summary>
    /// Interface designing is just for the hireachy structure. 
    /// Always use interface type if possible to improve the running performence.
    /// </summary>
    public interface IEntity : IEditableEntity
    {
        /// <summary>
        /// Read-only here, so the identity is fixed once the entity is loaded.
        /// </summary>
        int Id { get; }
    }
}
