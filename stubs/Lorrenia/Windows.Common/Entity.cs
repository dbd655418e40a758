// Stand-in for the maker's ORM (Lorrenia.Windows.Common): the entity base classes. An entity maps
// its attributed properties to the columns of its table, loads itself by key or by query
// parameters, tracks its changes against a backup copy, validates itself and saves itself with its
// aggregated collections.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Lorrenia.Data;

namespace Lorrenia.Windows.Common
{
    /// <summary>
    /// What an entity knows of the collection that holds it.
    /// </summary>
    public interface IEntityCollection
    {
        object Container { get; }
    }

    internal interface IEntityCollectionCore : IEntityCollection
    {
        IDictionary<string, object> LoadParameters { get; }
        void SetContainer(object container);
        Task LoadCoreAsync(bool sync);
        bool HaveAnyErrors { get; }
        bool AreAnyChanged { get; }
        Task SaveItemsAsync(bool sync, SaveContext context);
    }

    /// <summary>
    /// Where a save stands, so a failure names its stage and entity.
    /// </summary>
    internal class SaveContext
    {
        public ESaveResult Stage = ESaveResult.FailedWhenInserting;
        public IDeletableEntity Entity;
    }

    public abstract class ReadonlyEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The collection holding this entity; its Container is the owning entity, if any.
        /// </summary>
        public IEntityCollection Container { get; internal set; }
    }

    public class Entity : ReadonlyEntity, IDeletableEntity, IDataErrorInfo
    {
        private static readonly string[] StateProperties = { nameof(IsSelfChanged), nameof(AreAnyChanged), nameof(HasSelfError), nameof(HasError) };
        private readonly List<ValidationBase> _Validations = new List<ValidationBase>();
        private object _BottomPKValue;
        private short _OrderNo;

        public Entity()
        {
            this.Metadata = EntityMetadata.Of(this.GetType());
            this.PropertyChanged += this.Entity_PropertyChanged;
        }

        internal EntityMetadata Metadata { get; }

        public virtual short OrderNo
        {
            get => this._OrderNo;
            set { if (this._OrderNo != value) { this._OrderNo = value; OnPropertyChanged(nameof(OrderNo)); } }
        }

        public EEntityMode EntityMode { get; private set; }
        public bool IsNew { get; private set; } = true;
        public bool IsLoading { get; private set; }

        /// <summary>
        /// A copy holding the values as last loaded or saved; null while the entity is new.
        /// </summary>
        public object BackupEntity { get; private set; }

        /// <summary>
        /// WHERE column = value for loading this entity; when empty, the key is used.
        /// </summary>
        public IDictionary<string, object> QueryParameters { get; } = new Dictionary<string, object>();

        #region Initialization
        /// <summary>
        /// Sets the mode and makes this entity the owner of its aggregated collections.
        /// </summary>
        public virtual void Initialize(EEntityMode entityMode)
        {
            this.EntityMode = entityMode;
            foreach (IEntityCollectionCore collection in this.LoadedCollections())
                collection.SetContainer(this);
        }

        /// <summary>
        /// bottomPKValue: the key value that LoadAsync loads.
        /// </summary>
        public virtual void Initialize(EEntityMode entityMode, object bottomPKValue = null)
        {
            this.Initialize(entityMode);
            this._BottomPKValue = bottomPKValue;
        }
        #endregion

        #region State
        public bool IsSelfChanged
        {
            get
            {
                if (this.IsNew || this.BackupEntity == null)
                    return true;
                return this.Metadata.Columns.Where(c => !c.IsRowVersion).Any(c => !Equals(c.GetValue(this), c.GetValue(this.BackupEntity)));
            }
        }

        public bool AreAnyChanged => this.IsSelfChanged || this.LoadedCollections().Any(c => c.AreAnyChanged);

        public bool HasSelfError => this._Validations.Any(v => this.ValidationError(v) != null);

        public bool HasError => this.HasSelfError || this.LoadedCollections().Any(c => c.HaveAnyErrors);

        private IEnumerable<IEntityCollectionCore> LoadedCollections()
        {
            return this.Metadata.AggregatedCollectionInfos.Select(i => i.Item2.GetValue(this) as IEntityCollectionCore).Where(c => c != null);
        }

        /// <summary>
        /// Raises the state properties after a mapped property changed.
        /// </summary>
        protected virtual void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!this.IsLoading && this.Metadata.Column(e.PropertyName) != null)
            {
                foreach (string name in StateProperties)
                    this.OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Lets a subclass veto a change; this base never vetoes.
        /// </summary>
        protected bool OnPropertyChanging<T>(T oldValue, T newValue, string propertyName)
        {
            return true;
        }

        /// <summary>
        /// Restores the values as last loaded or saved.
        /// </summary>
        public void Revert()
        {
            if (this.BackupEntity == null)
                return;
            foreach (ColumnInfo column in this.Metadata.Columns.Where(c => c.Property.CanWrite))
                column.Property.SetValue(this, column.GetValue(this.BackupEntity));
        }

        internal void AcceptChanges()
        {
            Entity backup = (Entity)Activator.CreateInstance(this.GetType());
            foreach (ColumnInfo column in this.Metadata.Columns)
                column.SetValue(backup, column.GetValue(this));
            backup.IsNew = false;
            this.BackupEntity = backup;
        }
        #endregion

        #region Validation
        protected void AddValidation(ValidationBase validation)
        {
            this._Validations.Add(validation);
        }

        protected void AddDelegateValidation<T>(Func<T, string> validator, string propertyName)
        {
            this._Validations.Add(new DelegateValidation<T>(validator, propertyName));
        }

        private string ValidationError(ValidationBase validation)
        {
            object value = this.GetType().GetProperty(validation.PropertyName)?.GetValue(this);
            return validation.Validate(this, value, this.Metadata.DisplayNameOf(validation.PropertyName));
        }

        string IDataErrorInfo.Error
        {
            get
            {
                string[] errors = this._Validations.Select(this.ValidationError).Where(e => e != null).ToArray();
                return errors.Length == 0 ? null : string.Join(Environment.NewLine, errors);
            }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                string[] errors = this._Validations.Where(v => v.PropertyName == columnName).Select(this.ValidationError).Where(e => e != null).ToArray();
                return errors.Length == 0 ? null : string.Join(Environment.NewLine, errors);
            }
        }
        #endregion

        #region Loading
        /// <summary>
        /// Loads this entity by its query parameters or else by its key; throws
        /// InvalidOperationException ("Sequence contains no elements") when no row matches.
        /// includeAggregatedCollections also loads the lazy aggregated collections.
        /// </summary>
        public async Task LoadAsync(bool includeAggregatedCollections)
        {
            IDictionary<string, object> parameters = this.QueryParameters;
            if (parameters.Count == 0)
            {
                parameters = new Dictionary<string, object> { { this.Metadata.Prime.Name, this._BottomPKValue ?? this.Metadata.Prime.GetValue(this) } };
            }
            List<Dictionary<string, object>> rows = await this.Metadata.QueryAsync(
                this.Metadata.BuildSelect(EntityMetadata.BuildWhere(parameters), null), EntityMetadata.BuildParameters(parameters), false);
            this.Fill(rows.First());
            await this.LoadAggregatedCollectionsAsync(false, includeAggregatedCollections);
        }

        internal void Fill(Dictionary<string, object> row)
        {
            this.IsLoading = true;
            try
            {
                foreach (ColumnInfo column in this.Metadata.Columns)
                {
                    if (row.TryGetValue(column.Name, out object value))
                        column.SetValue(this, value);
                }
                this.IsNew = false;
                this.AcceptChanges();
            }
            finally
            {
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Loads the aggregated collections whose load mode is AtOnce (or all of them).
        /// </summary>
        internal async Task LoadAggregatedCollectionsAsync(bool sync, bool all)
        {
            foreach (Tuple<AggregatedCollectionAttribute, PropertyInfo> info in this.Metadata.AggregatedCollectionInfos)
            {
                if (!all && info.Item1.LoadMode != ELoadMode.AtOnce)
                    continue;
                IEntityCollectionCore collection = info.Item2.GetValue(this) as IEntityCollectionCore;
                if (collection == null)
                {
                    collection = (IEntityCollectionCore)Activator.CreateInstance(info.Item2.PropertyType);
                    info.Item2.SetValue(this, collection);
                }
                collection.LoadParameters[info.Item1.ForeignKeyName] = this.Metadata.Prime.GetValue(this);
                collection.SetContainer(this);
                await collection.LoadCoreAsync(sync);
            }
        }

        protected async Task LoadAssociatedEntityLateAsync<T>(object foreignKeyValue, string propertyName) where T : Entity, new()
        {
            T entity = new T();
            entity.Initialize(this.EntityMode, foreignKeyValue);
            await entity.LoadAsync(false);
            this.GetType().GetProperty(propertyName).SetValue(this, entity);
        }

        /// <summary>
        /// Fills the aggregated collection property with the target, loaded with the rows whose
        /// foreign key names this entity, in the target's own sort conditions and load parameters.
        /// </summary>
        protected Task LoadAggregatedCollectionLateAsync<T>(string propertyName, ReadonlyCollection<T> target) where T : Entity, new()
        {
            return this.LoadAggregatedCollectionLate(propertyName, target, false);
        }

        protected void LoadAggregatedCollectionLateSync<T>(string propertyName, ReadonlyCollection<T> target) where T : Entity, new()
        {
            this.LoadAggregatedCollectionLate(propertyName, target, true).GetAwaiter().GetResult();
        }

        private async Task LoadAggregatedCollectionLate<T>(string propertyName, ReadonlyCollection<T> target, bool sync) where T : Entity, new()
        {
            Tuple<AggregatedCollectionAttribute, PropertyInfo> info = this.Metadata.AggregatedCollectionInfos.First(i => i.Item2.Name == propertyName);
            target.LoadParameters[info.Item1.ForeignKeyName] = this.Metadata.Prime.GetValue(this);
            ((IEntityCollectionCore)target).SetContainer(this);
            info.Item2.SetValue(this, target);
            await target.LoadCoreAsync(sync);
        }
        #endregion

        #region Saving
        /// <summary>
        /// Saves this entity and its loaded aggregated collections.
        /// </summary>
        public async Task<Tuple<ESaveResult, Exception, IDeletableEntity>> SaveAsync()
        {
            SaveContext context = new SaveContext();
            try
            {
                await this.SaveTreeAsync(false, context);
                return new Tuple<ESaveResult, Exception, IDeletableEntity>(ESaveResult.Succeeded, null, null);
            }
            catch (Exception ex)
            {
                return new Tuple<ESaveResult, Exception, IDeletableEntity>(context.Stage, ex, context.Entity);
            }
        }

        internal async Task SaveTreeAsync(bool sync, SaveContext context)
        {
            EntityMetadata metadata = this.Metadata;
            context.Entity = this;
            if (this.IsNew)
            {
                context.Stage = ESaveResult.FailedWhenInserting;
                List<ColumnInfo> columns = metadata.Columns.Where(c => !c.IsRowVersion && !(c.IsPrime && metadata.PrimeIsIdentity)).ToList();
                string sql = $"INSERT INTO [{metadata.TableName}] ({string.Join(", ", columns.Select(c => "[" + c.Name + "]"))}) VALUES ({string.Join(", ", columns.Select(c => "@" + c.Name))})";
                IDataParameter[] parameters = columns.Select(c => (IDataParameter)new DataParameter("@" + c.Name, HValue.ToDbValue(c.GetValue(this)))).ToArray();
                if (metadata.PrimeIsIdentity)
                {
                    // The key is read on the same connection, so the batch is split there.
                    object id = await metadata.ScalarAsync(sql + ";" + Environment.NewLine + "SELECT @@IDENTITY", parameters, sync);
                    metadata.Prime.Property.SetValue(this, HValue.ConvertTo(id, metadata.Prime.Property.PropertyType));
                }
                else
                {
                    await metadata.NonQueryAsync(sql, parameters, sync);
                }
                this.IsNew = false;
            }
            else if (this.IsSelfChanged)
            {
                context.Stage = ESaveResult.FailedWhenUpdating;
                List<ColumnInfo> columns = metadata.Columns.Where(c => !c.IsRowVersion && !c.IsPrime).ToList();
                string sql = $"UPDATE [{metadata.TableName}] SET {string.Join(", ", columns.Select(c => $"[{c.Name}] = @{c.Name}"))} WHERE [{metadata.Prime.Name}] = @{metadata.Prime.Name}";
                IDataParameter[] parameters = columns.Concat(new[] { metadata.Prime })
                    .Select(c => (IDataParameter)new DataParameter("@" + c.Name, HValue.ToDbValue(c.GetValue(this)))).ToArray();
                await metadata.NonQueryAsync(sql, parameters, sync);
            }
            this.AcceptChanges();

            object key = metadata.Prime.GetValue(this);
            foreach (Tuple<AggregatedCollectionAttribute, PropertyInfo> info in metadata.AggregatedCollectionInfos)
            {
                IEntityCollectionCore collection = info.Item2.GetValue(this) as IEntityCollectionCore;
                if (collection == null)
                    continue;
                foreach (Entity child in (System.Collections.IEnumerable)collection)
                {
                    ColumnInfo foreignKey = child.Metadata.Column(info.Item1.ForeignKeyName);
                    if (!Equals(foreignKey.GetValue(child), HValue.ConvertTo(key, foreignKey.Property.PropertyType)))
                        foreignKey.Property.SetValue(child, HValue.ConvertTo(key, foreignKey.Property.PropertyType));
                }
                await collection.SaveItemsAsync(sync, context);
            }
            foreach (string name in StateProperties)
                this.OnPropertyChanged(name);
        }

        /// <summary>
        /// Deletes the row of an entity; with DeleteCascadeInCode the rows of its aggregated
        /// collections go first.
        /// </summary>
        internal static async Task DeleteAsync(Entity entity, bool sync, SaveContext context)
        {
            EntityMetadata metadata = entity.Metadata;
            context.Stage = ESaveResult.FailedWhenDeleting;
            context.Entity = entity;
            object key = metadata.Prime.GetValue(entity);
            if (metadata.Table.DeleteCascadeInCode)
            {
                foreach (Tuple<AggregatedCollectionAttribute, PropertyInfo> info in metadata.AggregatedCollectionInfos)
                {
                    Type childType = ElementType(info.Item2.PropertyType);
                    EntityMetadata childMetadata = EntityMetadata.Of(childType);
                    Dictionary<string, object> parameters = new Dictionary<string, object> { { info.Item1.ForeignKeyName, key } };
                    List<Dictionary<string, object>> rows = await childMetadata.QueryAsync(
                        childMetadata.BuildSelect(EntityMetadata.BuildWhere(parameters), null), EntityMetadata.BuildParameters(parameters), sync);
                    foreach (Dictionary<string, object> row in rows)
                    {
                        Entity child = (Entity)Activator.CreateInstance(childType);
                        child.Fill(row);
                        await DeleteAsync(child, sync, context);
                    }
                }
                context.Stage = ESaveResult.FailedWhenDeleting;
                context.Entity = entity;
            }
            await metadata.NonQueryAsync($"DELETE FROM [{metadata.TableName}] WHERE [{metadata.Prime.Name}] = @{metadata.Prime.Name}",
                new IDataParameter[] { new DataParameter("@" + metadata.Prime.Name, key) }, sync);
            entity.IsNew = true;
        }

        private static Type ElementType(Type collectionType)
        {
            for (Type t = collectionType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ReadonlyCollection<>))
                    return t.GetGenericArguments()[0];
            }
            throw new InvalidOperationException($"{collectionType} is no entity collection.");
        }
        #endregion
    }
}
