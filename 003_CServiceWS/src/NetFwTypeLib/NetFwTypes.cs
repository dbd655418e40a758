#pragma warning disable 1591

namespace NetFwTypeLib {

    /// <summary>
    /// TypeIdentifier together with ComImport and Guid makes this interface type-equivalent to any
    /// other definition with the same identity, so instances can pass between assemblies that embed
    /// it. Managed code obtains instances by casting COM objects; it does not construct them.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("98325047-C671-4174-8D81-DEFCD3F03186")]
    public interface INetFwPolicy2 {
        
        /// <summary>
        /// The getter returns the rule collection as a COM interface pointer, which the runtime
        /// wraps so it can be used as INetFwRules.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        NetFwTypeLib.INetFwRules Rules { [System.Runtime.InteropServices.DispIdAttribute(7)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get; }
    }

    /// <summary>
    /// Equivalence for this enum comes from the scope and name given here rather than from a Guid.
    /// Its values cross to COM as plain integers, so renumbering would change what the native side
    /// receives.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
    public enum NET_FW_RULE_DIRECTION_ {
        
        /// <summary>
        /// Zero has no name in this enum, so a default-initialized direction holds none of the
        /// named values.
        /// </summary>
        NET_FW_RULE_DIR_IN = 1,
        
        NET_FW_RULE_DIR_OUT = 2,
        
        NET_FW_RULE_DIR_MAX = 3,
    }

    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_ {
        
        /// <summary>
        /// Unlike the direction values, actions start at zero, so a default-initialized action is
        /// BLOCK.
        /// </summary>
        NET_FW_ACTION_BLOCK = 0,
        
        NET_FW_ACTION_ALLOW = 1,
        
        NET_FW_ACTION_MAX = 2,
    }

    /// <summary>
    /// Embedded the same way as INetFwPolicy2; only the properties declared here can be called
    /// through this definition.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    public interface INetFwRule {
        
        /// <summary>
        /// Both accessors marshal the string as a BSTR; the In attribute on the setter marks the
        /// value as input only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string Name { [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get;
        // The setter repeats the getter's dispatch id because both accessors belong to one COM
        // property; every property below follows this pattern.
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        set; }
        
        /// <summary>
        /// The description is read and written as a BSTR, in the same way as Name.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        string Description { [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get;
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        string ApplicationName { [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get;
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        set; }
        
        /// <summary>
        /// Protocol is a plain int, so any number can be passed here; a value is checked, if at
        /// all, only by the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int Protocol { [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get;
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        set; }
        
        /// <summary>
        /// LocalPorts is a single string, so any set of ports has to be encoded into that one
        /// value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        string LocalPorts { [System.Runtime.InteropServices.DispIdAttribute(6)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get;
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        set; }
        
        /// <summary>
        /// Direction and Action use the enums above and are marshaled as their integer values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        NetFwTypeLib.NET_FW_RULE_DIRECTION_ Direction { [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get;
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        set; }
        
        /// <summary>
        /// Enabled has no marshaling attribute, so the runtime's default conversion for bool
        /// applies.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        bool Enabled { [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get;
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        set; }
        
        /// <summary>
        /// Dispatch ids are not contiguous, so each one has to be kept exactly as declared rather
        /// than inferred from its position.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        NetFwTypeLib.NET_FW_ACTION_ Action { [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        get;
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        set; }
    }

    /// <summary>
    /// Deriving from IEnumerable lets foreach run over the collection; the runtime routes the
    /// enumeration through the GetEnumerator member below.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    public interface INetFwRules : System.Collections.IEnumerable {
        
        /// <summary>
        /// Remove identifies a rule by its Name string, so rule names set through INetFwRule.Name
        /// act as the key. The declaration order, not the dispatch id, decides which native slot
        /// each call uses, so members here must not be reordered.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void Remove([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name);
        
        /// <summary>
        /// Add passes the rule to COM as an interface pointer (UnmanagedType.Interface).
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] NetFwTypeLib.INetFwRule rule);
        
        /// <summary>
        /// Dispatch id -4 is the standard id for a new enumerator. The custom marshaler wraps the
        /// returned COM enumerator as an IEnumerator, so each item arrives typed as object and
        /// needs a cast before its rule properties can be used.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalCookie="", MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Custom" +
            "Marshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        System.Collections.IEnumerator GetEnumerator();
    }
}

#pragma warning restore 1591
