namespace C_Client.ServerServiceReference {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DataTableDTO", Namespace="http://yuxinsoft.com/2024")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.LoginBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.RegisterBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.RegisterDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.SaveResultBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.LoginDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ServiceInfoDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.SSLParm))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.CommandBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.DataParameterBM[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.DataParameterBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ListByIdsBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ListByNamesBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ListByPagesBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.TakeAction4IISBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.TakeAction4WSBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.UploadFileBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.DownloadFileBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.Move_CopyBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ListDirectoryBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.CountDirectoryEntriesBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.FindEntryBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.DeleteFileEntryBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.SetIISAutoStartBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.SetWSStartModeBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.SetFileEntryAttributesBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.RenameDriveBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.RenameDirectoryBM))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.SiteDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ServiceDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ListServiceDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ServiceDTO[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.DriveDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.DiskEntryDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.FileEntryDTO))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.FindEntryResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Data.CommandType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Data.ParameterDirection))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(object[][]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(object[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(long[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Specialized.OrderedDictionary))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.EAction))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.EDirectoryListType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.EFindingPosition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ServiceStartMode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ServiceType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ServiceControllerStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.IO.FileAttributes))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(C_Client.ServerServiceReference.ObjectState))]
    public partial class DataTableDTO : object, Lorrenia.Data.Web.IDataTableDTO, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string[] FieldNamesField;
        
        private object[][] RecordsField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public string[] FieldNames {
            get {
                return this.FieldNamesField;
            }
            set {
                if ((object.ReferenceEquals(this.FieldNamesField, value) != true)) {
                    this.FieldNamesField = value;
                    this.RaisePropertyChanged("FieldNames");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public object[][] Records {
            get {
                return this.RecordsField;
            }
            set {
                if ((object.ReferenceEquals(this.RecordsField, value) != true)) {
                    this.RecordsField = value;
                    this.RaisePropertyChanged("Records");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
