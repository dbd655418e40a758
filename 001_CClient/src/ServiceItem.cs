/*
 * Holds one service's name, display name, shutdown flag, type, start mode and status for data
 * binding, using the enum types from ServerServiceReference. Each setter stores a value and raises
 * a change notification only when the value differs from the current one, so bound views refresh
 * only on real changes. ToString builds a short one-line summary.
 */
using System.Windows;
using System.Windows.Controls;

using Lorrenia.Windows.Base;

namespace C_Client
{
    /// <summary>
    /// Base class ViewModelBase supplies OnPropertyChanged, which every setter here calls with the
    /// property's name as a literal string.
    /// </summary>
    public class ServiceItem : ViewModelBase
    {
        #region 字段
        private string                                   _ServiceName;
        private string                                   _DisplayName;
        private bool                                     _CanShutdown;
        private ServerServiceReference.ServiceType       _ServiceType;
        private ServerServiceReference.ServiceStartMode  _StartMode;
        /// <summary>
        /// Status, like CanShutdown, is left out of ToString, so two items that differ only in
        /// these print the same.
        /// </summary>
        private ServerServiceReference.ServiceControllerStatus  _Status;
        #endregion
        #region 属性
        public string ServiceName
        {
            get
            {
                return _ServiceName;
            }
            set
            {
                // Setting a value equal to the current one does nothing and raises no event.
                if (_ServiceName != value)
                {
                    _ServiceName = value;
                    // The literal must match the property name exactly, or bindings to ServiceName
                    // will not update.
                    OnPropertyChanged("ServiceName");
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                if (_DisplayName != value)
                {
                    _DisplayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public bool CanShutdown
        {
            get
            {
                return _CanShutdown;
            }
            set
            {
                if (_CanShutdown != value)
                {
                    _CanShutdown = value;
                    OnPropertyChanged("CanShutdown");
                }
            }
        }

        public ServerServiceReference.ServiceType ServiceType
        {
            get
            {
                return _ServiceType;
            }
            set
            {
                if (_ServiceType != value)
                {
                    _ServiceType = value;
                    OnPropertyChanged("ServiceType");
                }
            }
        }

        public ServerServiceReference.ServiceStartMode StartMode
        {
            get
            {
                return _StartMode;
            }
            set
            {
                if (_StartMode != value)
                {
                    _StartMode = value;
                    OnPropertyChanged("StartMode");
                }
            }
        }

        public ServerServiceReference.ServiceControllerStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                if (_Status != value)
                {
                    _Status = value;
                    OnPropertyChanged("Status");
                }
            }
        }
        #endregion
        #region 方法
        public override string ToString()
        {
            // The result is name, a dot and space, then display name, type and start mode joined
            // by hyphens; the enums print as their member names, for example "Spooler. Print
            // Spooler-<type>-<mode>".
            return string.Format("{0}. {1}-{2}-{3}", ServiceName, DisplayName, ServiceType, StartMode);
        }
        #endregion
    }
}
