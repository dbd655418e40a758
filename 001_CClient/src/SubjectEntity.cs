/*
 * Describes a subject record whose name must be unique, with a default local and remote folder and
 * an ordered collection of file pairs loaded with it. Each public property wraps a protected field
 * marked with PropertyField and raises a property-changed notification only when the value
 * actually changes. Initialize must be called before use: it sets the sort order of the pairs,
 * runs the base setup and registers length and trailing-backslash checks on the name and folder
 * paths.
 */
using System.ComponentModel;
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Client
{
    /// <summary>
    /// 主题
    /// </summary>
    [DisplayName("主题")]
    // ReSharper disable once StringLiteralTypo
    [DBConstraint(EDBConstraint.UNIQUE, "UN_Subject_Name", "已有相同{0}的其它主题！", nameof(Name))]
    [DatabaseTable(null, null, null, null)]
    public class SubjectEntity : Entity
    {
        #region 属性成员

        #region 主键属性

        /// <summary>
        /// Backing fields stay protected and carry PropertyField; the public properties below with
        /// PrimeField or PlainField expose them.
        /// </summary>
        [PropertyField]
        protected int _Id;

        #endregion

        #region 排序号属性

        [PropertyField]
        protected short _OrderNo;

        #endregion

        #region 名称属性

        [PropertyField]
        protected string _Name;

        #endregion

        #region 默认本地文件夹路径属性

        [PropertyField]
        protected string _DefaultLocalFolderPath;

        #endregion

        #region 默认远端文件夹路径属性

        [PropertyField]
        protected string _DefaultRemoteFolderPath;

        #endregion

        #region 相关文件列表属性

        /// <summary>
        /// Pairs are linked to this subject through FilePairEntity.SubjectId, and are loaded with it.
        /// </summary>
        [AggregatedCollection(nameof(FilePairEntity.SubjectId), ELoadMode.AtOnce)]
        public FilePairCollection FilePairs { get; } = new FilePairCollection();

        #endregion

        #endregion

        #region 属性

        /// <summary>
        /// ID(PK)
        /// </summary>
        [DisplayName("ID")]
        [PrimeField]
        public int Id
        {
            get { return _Id; }
            // Assigning the current value does nothing, so no change notification fires; only a
            // different value is stored and announced.
            set { if (_Id != value) { _Id = value; OnPropertyChanged(nameof(Id)); } }
        }

        /// <summary>
        /// 序号
        /// </summary>
        [DisplayName("序号")]
        [PlainField]
        public override short OrderNo
        {
            get { return _OrderNo; }
            set { if (_OrderNo != value) { _OrderNo = value; OnPropertyChanged(nameof(OrderNo)); } }
        }

        /// <summary>
        /// 名称
        /// </summary>
        [DisplayName("名称")]
        [PlainField]
        public string Name
        {
            get { return _Name; }
            // String inequality here compares contents, so assigning an equal string with a
            // different reference raises no notification.
            set { if (_Name != value) { _Name = value; OnPropertyChanged(nameof(Name)); } }
        }

        /// <summary>
        /// 默认本地文件夹路径
        /// </summary>
        [DisplayName("默认本地文件夹")]
        [PlainField]
        public string DefaultLocalFolderPath
        {
            get { return _DefaultLocalFolderPath; }
            set { if (_DefaultLocalFolderPath != value) { _DefaultLocalFolderPath = value; OnPropertyChanged(nameof(DefaultLocalFolderPath)); } }
        }

        /// <summary>
        /// 默认远端文件夹路径
        /// </summary>
        [DisplayName("默认远端文件夹")]
        [PlainField]
        public string DefaultRemoteFolderPath
        {
            get { return _DefaultRemoteFolderPath; }
            set { if (_DefaultRemoteFolderPath != value) { _DefaultRemoteFolderPath = value; OnPropertyChanged(nameof(DefaultRemoteFolderPath)); } }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 实体初始化，必须调用，一般在窗口类的构造方法中调用
        /// </summary>
        /// <param name="entityMode">实体对象状态</param>
        /// <param name="bottomPKValue">可一次性初始化聚集属性的（底层）父主键参考值。参见EManyToOne.OneToOneChild的解释！</param>
        public override void Initialize(EEntityMode entityMode, object bottomPKValue = null)
        {
            // The pairs' sort condition on OrderNo is added before base.Initialize, so it is
            // already registered when the base setup runs.
            FilePairs.SortConditions.Add(nameof(FilePairEntity.OrderNo), false);
            base.Initialize(entityMode, bottomPKValue);

            // A name must be 2 to 50 characters long. The folder paths allow 0 to 260 characters,
            // so an empty path passes.
            AddValidation(new StringLengthValidation(nameof(Name), 2, 50));
            AddValidation(new StringLengthValidation(nameof(DefaultLocalFolderPath), 0, 260));
            AddValidation(new StringLengthValidation(nameof(DefaultRemoteFolderPath), 0, 260));
            // Delegate checks run against the entity itself and are tied to the named property, so
            // their message belongs to that field.
            AddDelegateValidation<SubjectEntity>(ValidateDefaultLocalFolderPath, nameof(DefaultLocalFolderPath));
            AddDelegateValidation<SubjectEntity>(ValidateDefaultRemoteFolderPath, nameof(DefaultRemoteFolderPath));
        }

        /// <summary>
        /// Returns an error message, or null when valid. For example, "D:\Docs\" is rejected and
        /// "D:\Docs" passes, while null or empty passes here and is left to the length rule.
        /// </summary>
        private string ValidateDefaultLocalFolderPath(SubjectEntity me)
        {
            if (!string.IsNullOrEmpty(me.DefaultLocalFolderPath) && me.DefaultLocalFolderPath.EndsWith("\\"))
                return "默认本地文件夹路径不要以“\\”结尾";
            return null;
        }

        private string ValidateDefaultRemoteFolderPath(SubjectEntity me)
        {
            // Same trailing-backslash rule as for the local path, applied to the remote folder.
            if (!string.IsNullOrEmpty(me.DefaultRemoteFolderPath) && me.DefaultRemoteFolderPath.EndsWith("\\"))
                return "默认远端文件夹路径不要以“\\”结尾";
            return null;
        }

        #endregion
    }
}
