// Stand-in for the maker's ORM (Lorrenia.Windows.Common): the attributes that map an entity class
// to a table. Table = class name without "Entity", column = property name.
using System;
using Lorrenia.Windows;

namespace Lorrenia.Windows.Common
{
    public enum EPrimeFieldMode
    {
        /// <summary>The database numbers the key.</summary>
        Identity,
        PrimeKeyIdentity = Identity,
        /// <summary>The program sets the key.</summary>
        Manual,
    }

    public enum EDBConstraint
    {
        Unique,
        UNIQUE = Unique,
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class DatabaseTableAttribute : Attribute
    {
        public DatabaseTableAttribute() { }

        /// <summary>
        /// The connection settings name picks the data provider through
        /// CommonDataProviderFactory.CreateDataProvider; null means the default settings.
        /// </summary>
        public DatabaseTableAttribute(string tableName, string connectionSettingsName, string connectionString, string providerName)
        {
            this.TableName = tableName;
            this.ConnectionSettingsName = connectionSettingsName;
            this.ConnectionString = connectionString;
            this.ProviderName = providerName;
        }

        public string TableName { get; }
        public string ConnectionSettingsName { get; }
        public string ConnectionString { get; }
        public string ProviderName { get; }
        public string Alias { get; set; }
        /// <summary>
        /// Deleting an entity first deletes the rows of its aggregated collections.
        /// </summary>
        public bool DeleteCascadeInCode { get; set; }
    }

    /// <summary>
    /// Marks the backing field "_Name" of the mapped property Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimeFieldAttribute : Attribute
    {
        public EPrimeFieldMode PrimeFieldMode { get; set; } = EPrimeFieldMode.Identity;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PlainFieldAttribute : Attribute { }

    /// <summary>
    /// An enum column, stored as its number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PlainEnumFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyFieldAttribute : Attribute { }

    /// <summary>
    /// A row version column: read, never written.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RowVersionFieldAttribute : Attribute { }

    /// <summary>
    /// A one-to-many collection of child entities whose foreign key names this entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AggregatedCollectionAttribute : Attribute
    {
        public AggregatedCollectionAttribute(string foreignKeyName, ELoadMode loadMode = ELoadMode.Lazy)
        {
            this.ForeignKeyName = foreignKeyName;
            this.LoadMode = loadMode;
        }

        public string ForeignKeyName { get; }
        public ELoadMode LoadMode { get; set; }
    }

    /// <summary>
    /// The many-to-one parent entity named by a foreign key of this entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AssociatedEntityAttribute : Attribute
    {
        public AssociatedEntityAttribute(string foreignKeyName, ELoadMode loadMode = ELoadMode.Lazy)
        {
            this.ForeignKeyName = foreignKeyName;
            this.LoadMode = loadMode;
        }

        public string ForeignKeyName { get; }
        public ELoadMode LoadMode { get; set; }
    }

    /// <summary>
    /// Turns a violation of the named database constraint into a readable message; {0} is the
    /// display name of the first property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DBConstraintAttribute : Attribute
    {
        public DBConstraintAttribute(EDBConstraint constraint, string constraintName, string messageFormat, params string[] propertyNames)
        {
            this.Constraint = constraint;
            this.ConstraintName = constraintName;
            this.MessageFormat = messageFormat;
            this.PropertyNames = propertyNames;
        }

        public EDBConstraint Constraint { get; }
        public string ConstraintName { get; }
        public string MessageFormat { get; }
        public string[] PropertyNames { get; }
    }
}
