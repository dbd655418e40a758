// Stand-in for the maker's ORM (Lorrenia.Windows.Common): collections of entities. A read-only
// collection loads and counts the rows of its table that match its load parameters; an editable
// one also tracks removals, keeps OrderNo in step with the order of its items and saves all of it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrenia.Windows.Base;

namespace Lorrenia.Windows.Common
{
    public class ReadonlyCollection<T> : ObservableCollectionEx<T>, IEntityCollectionCore where T : Entity, new()
    {
        private string _WhereSql;
        private bool _AreLoading;
        private bool _HasLoaded;

        public ReadonlyCollection() { }

        /// <summary>
        /// A child collection owned by an entity.
        /// </summary>
        public ReadonlyCollection(object container)
        {
            this.Container = container;
        }

        public event EventHandler AllLoaded;

        /// <summary>
        /// Raised with the items a clear removed (CollectionChanged does not list them).
        /// </summary>
        public event EventHandler<SingleEventArgs<List<T>>> Cleared;

        public object Container { get; private set; }
        public EEntityMode EntityMode { get; private set; }
        internal bool IsFilling { get; private set; }

        /// <summary>
        /// WHERE column = value, ANDed; a null value means IS NULL.
        /// </summary>
        public IDictionary<string, object> LoadParameters { get; } = new Dictionary<string, object>();

        /// <summary>
        /// ORDER BY column, in the order added; true means descending.
        /// </summary>
        public IDictionary<string, bool> SortConditions { get; } = new Dictionary<string, bool>();

        /// <summary>
        /// The WHERE text; while it is not set (or set back to null) it is built from LoadParameters.
        /// A set text may name each load parameter as @Name.
        /// </summary>
        public string WhereSql
        {
            get => this._WhereSql ?? EntityMetadata.BuildWhere(this.LoadParameters);
            set => this._WhereSql = value;
        }

        public bool HasLoaded
        {
            get => this._HasLoaded;
            private set { this._HasLoaded = value; this.OnPropertyChanged(nameof(HasLoaded)); }
        }

        public bool AreLoading
        {
            get => this._AreLoading;
            private set { this._AreLoading = value; this.OnPropertyChanged(nameof(AreLoading)); this.OnPropertyChanged(nameof(CanLoad)); }
        }

        public bool CanLoad => !this.AreLoading;

        public bool HaveAnyErrors => this.Any(e => e.HasError);

        public virtual bool AreAnyChanged => this.Any(e => e.AreAnyChanged);

        public virtual void Initialize(EEntityMode entityMode)
        {
            this.EntityMode = entityMode;
        }

        public virtual void Initialize(EEntityMode entityMode, object bottomPKValue)
        {
            this.Initialize(entityMode);
        }

        public void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        Task IEntityCollectionCore.LoadCoreAsync(bool sync) => this.LoadCoreAsync(sync);

        void IEntityCollectionCore.SetContainer(object container)
        {
            this.Container = container;
        }

        #region Loading
        public Task LoadAsync() => this.LoadCoreAsync(false);

        public void LoadSync() => this.LoadCoreAsync(true).GetAwaiter().GetResult();

        public async Task<int> CountAsync()
        {
            EntityMetadata metadata = EntityMetadata.Of(typeof(T));
            string sql = $"SELECT COUNT(*) FROM [{metadata.TableName}]";
            string where = this.WhereSql;
            if (!string.IsNullOrEmpty(where))
                sql += " WHERE " + where;
            return Convert.ToInt32(await metadata.ScalarAsync(sql, EntityMetadata.BuildParameters(this.LoadParameters), false));
        }

        /// <summary>
        /// The per-row factory used while loading.
        /// </summary>
        protected virtual T CreateAndInitEntityWhileLoading()
        {
            T entity = new T();
            entity.Initialize(this.EntityMode, null);
            return entity;
        }

        /// <summary>
        /// Replaces the contents with the matching rows; sync callers get a finished task.
        /// </summary>
        internal async Task LoadCoreAsync(bool sync)
        {
            EntityMetadata metadata = EntityMetadata.Of(typeof(T));
            this.AreLoading = true;
            try
            {
                List<Dictionary<string, object>> rows = await metadata.QueryAsync(
                    metadata.BuildSelect(this.WhereSql, this.SortConditions), EntityMetadata.BuildParameters(this.LoadParameters), sync);
                // The entities are complete, with their AtOnce collections, before they are shown.
                List<T> entities = new List<T>();
                foreach (Dictionary<string, object> row in rows)
                {
                    T entity = this.CreateAndInitEntityWhileLoading();
                    entity.Fill(row);
                    await entity.LoadAggregatedCollectionsAsync(sync, false);
                    entities.Add(entity);
                }
                this.IsFilling = true;
                try
                {
                    this.ClearItems();
                    foreach (T entity in entities)
                        this.Add(entity);
                }
                finally
                {
                    this.IsFilling = false;
                }
                this.HasLoaded = true;
            }
            finally
            {
                this.AreLoading = false;
            }
            this.AllLoaded?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Items
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Container = this;
            item.PropertyChanged += this.Item_PropertyChanged;
        }

        protected override void SetItem(int index, T item)
        {
            this[index].PropertyChanged -= this.Item_PropertyChanged;
            base.SetItem(index, item);
            item.Container = this;
            item.PropertyChanged += this.Item_PropertyChanged;
        }

        protected override void RemoveItem(int index)
        {
            this[index].PropertyChanged -= this.Item_PropertyChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            List<T> items = this.ToList();
            foreach (T item in items)
                item.PropertyChanged -= this.Item_PropertyChanged;
            base.ClearItems();
            this.Cleared?.Invoke(this, new SingleEventArgs<List<T>>(items));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            this.OnPropertyChanged(nameof(AreAnyChanged));
            this.OnPropertyChanged(nameof(HaveAnyErrors));
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Entity.AreAnyChanged))
                this.OnPropertyChanged(nameof(AreAnyChanged));
            else if (e.PropertyName == nameof(Entity.HasError))
                this.OnPropertyChanged(nameof(HaveAnyErrors));
        }
        #endregion

        Task IEntityCollectionCore.SaveItemsAsync(bool sync, SaveContext context) => this.SaveItemsAsync(sync, context);

        internal virtual Task SaveItemsAsync(bool sync, SaveContext context) => Task.FromResult(0);
    }

    public class EditableCollection<T> : ReadonlyCollection<T> where T : Entity, new()
    {
        private readonly List<T> _RemovedEntities = new List<T>();
        private bool _Dropping;
        private bool _AutoOrdering = true;

        public EditableCollection() { }

        public EditableCollection(object container) : base(container) { }

        public event EventHandler Saving;
        public event EventHandler<SingleEventArgs<Tuple<ESaveResult, Exception, IDeletableEntity>>> Saved;

        /// <summary>
        /// The stored entities removed since the last save; they are deleted by the next save.
        /// </summary>
        public IEnumerable<T> RemovedEntities => this._RemovedEntities;

        public override bool AreAnyChanged => this._RemovedEntities.Count > 0 || base.AreAnyChanged;

        /// <summary>
        /// Removes the item without marking it for deletion (it moves to another collection).
        /// </summary>
        public void Drop(T item)
        {
            this._Dropping = true;
            try
            {
                this.Remove(item);
            }
            finally
            {
                this._Dropping = false;
            }
        }

        /// <summary>
        /// A clear, through whichever type, marks the stored items for deletion; a load does not.
        /// </summary>
        protected override void ClearItems()
        {
            if (!this.IsFilling)
                this._RemovedEntities.AddRange(this.Where(e => !e.IsNew));
            base.ClearItems();
        }

        public void UnregisterAutoOrdering() => this._AutoOrdering = false;

        public void ReregisterAutoOrdering() => this._AutoOrdering = true;

        #region Auto ordering
        private bool OrdersItself => this._AutoOrdering && !this.IsFilling && EntityMetadata.Of(typeof(T)).Column(nameof(Entity.OrderNo)) != null;

        private void Renumber()
        {
            for (int i = 0; i < this.Count; i++)
                this[i].OrderNo = (short)(i + 1);
        }

        protected override void InsertItem(int index, T item)
        {
            bool appended = index == this.Count;
            base.InsertItem(index, item);
            if (this.OrdersItself)
            {
                if (!appended)
                    this.Renumber();
                else if (item.OrderNo == 0)
                    item.OrderNo = (short)(this.Count == 1 ? 1 : this[this.Count - 2].OrderNo + 1);
            }
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            if (this.OrdersItself)
                this.Renumber();
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            if (!this._Dropping && !this.IsFilling && !item.IsNew)
                this._RemovedEntities.Add(item);
            base.RemoveItem(index);
            if (this.OrdersItself)
                this.Renumber();
        }
        #endregion

        #region Saving
        public Task<Tuple<ESaveResult, Exception, IDeletableEntity>> SaveAsync() => this.SaveCoreAsync(false);

        public Tuple<ESaveResult, Exception, IDeletableEntity> SaveSync() => this.SaveCoreAsync(true).GetAwaiter().GetResult();

        private async Task<Tuple<ESaveResult, Exception, IDeletableEntity>> SaveCoreAsync(bool sync)
        {
            this.Saving?.Invoke(this, EventArgs.Empty);
            SaveContext context = new SaveContext();
            Tuple<ESaveResult, Exception, IDeletableEntity> result;
            try
            {
                await this.SaveItemsAsync(sync, context);
                result = new Tuple<ESaveResult, Exception, IDeletableEntity>(ESaveResult.Succeeded, null, null);
            }
            catch (Exception ex)
            {
                result = new Tuple<ESaveResult, Exception, IDeletableEntity>(context.Stage, ex, context.Entity);
            }
            this.OnPropertyChanged(nameof(AreAnyChanged));
            this.Saved?.Invoke(this, new SingleEventArgs<Tuple<ESaveResult, Exception, IDeletableEntity>>(result));
            return result;
        }

        /// <summary>
        /// Deletes the removed entities (their children first where the table says so), then
        /// inserts the new and updates the changed ones with their aggregated collections.
        /// </summary>
        internal override async Task SaveItemsAsync(bool sync, SaveContext context)
        {
            foreach (T entity in this._RemovedEntities.ToList())
            {
                await Entity.DeleteAsync(entity, sync, context);
                this._RemovedEntities.Remove(entity);
            }
            foreach (T entity in this.ToList())
                await entity.SaveTreeAsync(sync, context);
        }
        #endregion
    }
}
