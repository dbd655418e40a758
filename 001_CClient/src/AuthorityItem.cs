/*
 * A view-model node for a tree of authority entries. Each node holds a name, an
 * EntryAuthorityEntity, two sets of enter/read/write flags (single and cascade), an expanded
 * state, a parent link and an observable list of children. Every property setter raises
 * OnPropertyChanged only when the value actually changes. FullPath builds the node's location
 * lazily by walking up Parent and joining each level's PathPart, then caches it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using Lorrenia.Windows.Base;

namespace C_Client
{
    public class AuthorityItem : ViewModelBase
    {
        // -- 常规属性
        #region 节点名称
        private String _Name;
        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // The inequality guard suppresses redundant change notifications when a binding
                // writes back the same value.
                if (this._Name != value)
                {
                    this._Name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }
        #endregion

        #region 权限列表
        /// <summary>
        /// The backing field is public, so assigning _EntryAuthority directly bypasses
        /// OnPropertyChanged and bound views are not refreshed.
        /// </summary>
        public EntryAuthorityEntity _EntryAuthority = null;
        public EntryAuthorityEntity EntryAuthority
        {
            get
            {
                return _EntryAuthority;
            }
            set
            {
                if (this._EntryAuthority != value)
                {
                    this._EntryAuthority = value;
                    this.OnPropertyChanged("EntryAuthority");
                }
            }
        }
        #endregion

        #region 单一权限
        /// <summary>
        /// These backing fields are public too; only writes through the properties below notify
        /// listeners.
        /// </summary>
        public bool _SingleEnter = false;
        public bool _SingleRead = false;
        public bool _SingleWrite = false;

        public bool SingleEnter
        {
            get
            {
                return _SingleEnter;
            }
            set
            {
                if (this._SingleEnter != value)
                {
                    this._SingleEnter = value;
                    this.OnPropertyChanged("SingleEnter");
                }
            }
        }

        public bool SingleRead
        {
            get
            {
                return _SingleRead;
            }
            set
            {
                if (this._SingleRead != value)
                {
                    this._SingleRead = value;
                    this.OnPropertyChanged("SingleRead");
                }
            }
        }

        public bool SingleWrite
        {
            get
            {
                return _SingleWrite;
            }
            set
            {
                if (this._SingleWrite != value)
                {
                    this._SingleWrite = value;
                    this.OnPropertyChanged("SingleWrite");
                }
            }
        }
        #endregion

        #region 级联权限
        /// <summary>
        /// The cascade flags are stored independently of the single flags; nothing in this class
        /// keeps the two sets in step.
        /// </summary>
        public bool _CascadeEnter = false;
        public bool _CascadeRead = false;
        public bool _CascadeWrite = false;

        public bool CascadeEnter
        {
            get
            {
                return _CascadeEnter;
            }
            set
            {
                if (this._CascadeEnter != value)
                {
                    this._CascadeEnter = value;
                    this.OnPropertyChanged("CascadeEnter");
                }
            }
        }

        public bool CascadeRead
        {
            get
            {
                return _CascadeRead;
            }
            set
            {
                if (this._CascadeRead != value)
                {
                    this._CascadeRead = value;
                    this.OnPropertyChanged("CascadeRead");
                }
            }
        }

        public bool CascadeWrite
        {
            get
            {
                return _CascadeWrite;
            }
            set
            {
                if (this._CascadeWrite != value)
                {
                    this._CascadeWrite = value;
                    this.OnPropertyChanged("CascadeWrite");
                }
            }
        }
        #endregion
        
        #region 折叠/展开
        /// <summary>
        /// Starts false, the bool default, until a setter or binding changes it.
        /// </summary>
        private Boolean _Collapsed_Expanded;
        public Boolean Collapsed_Expanded
        {
            get
            {
                return _Collapsed_Expanded;
            }
            set
            {
                if (this._Collapsed_Expanded != value)
                {
                    this._Collapsed_Expanded = value;
                    this.OnPropertyChanged("Collapsed_Expanded");
                }
            }
        }
        #endregion
        #region 父节点
        /// <summary>
        /// Parent is a plain auto-property with no notification. FullPath depends on it, so set it
        /// before FullPath is first read.
        /// </summary>
        public AuthorityItem Parent { get; set; }
        #endregion

        #region 子节点
        /// <summary>
        /// The collection instance is created once and cannot be replaced. Adding a child here does
        /// not set that child's Parent.
        /// </summary>
        public ObservableCollection<AuthorityItem> Children { get; } = new ObservableCollection<AuthorityItem>();
        #endregion

        #region 节点位置
        /// <summary>
        /// Caches the computed path; null means it has not been built yet.
        /// </summary>
        private string _FullPath;
        public string FullPath
        {
            get
            {
                // The path is computed only on first access. Later changes to Parent,
                // EntryAuthority or an ancestor's path are not reflected in it.
                if (_FullPath == null)
                {
                    if (Parent == null)
                    {
                        // A root node uses its own PathPart alone. EntryAuthority must be non-null
                        // here, or a NullReferenceException is thrown.
                        _FullPath = EntryAuthority.PathPart;
                    }
                    else
                    {
                        // This recurses up the ancestors. For example, root "A" with child "B"
                        // gives Path.Combine("A", "B"), which is "A\B" on Windows. If PathPart is
                        // itself rooted, Path.Combine returns it unchanged and drops the parent
                        // path.
                        _FullPath = Path.Combine(Parent.FullPath, EntryAuthority.PathPart);
                    }
                }
                return _FullPath;
            }
        }
        #endregion
    }
}
