/*
 * Declares two internal attribute classes in the System.Reflection namespace that only store
 * settings. The first may be applied once per assembly; it keeps a flag passed to its constructor
 * plus a second flag that defaults to true. The second may be repeated on most target kinds; it
 * starts with all three flags true and its feature string set to "all".
 */
namespace System.Reflection {

    using System;

    /// <summary>
    /// Allowed once per assembly and not inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false, Inherited=false)]
    [System.Runtime.InteropServices.ComVisible(true)]
    internal sealed class ObfuscateAssemblyAttribute : Attribute {
        
        private bool m_assemblyIsPrivate;
        private bool m_stripAfterObfuscation;
        
        /// <summary>
        /// Only the first flag comes from the caller; the other starts as true and can be changed
        /// through its setter.
        /// </summary>
        public ObfuscateAssemblyAttribute(bool assemblyIsPrivate) {
            this.m_assemblyIsPrivate = assemblyIsPrivate;
            this.m_stripAfterObfuscation = true;
        }
        
        public bool AssemblyIsPrivate {
            get {
                return this.m_assemblyIsPrivate;
            }
        }
        
        public bool StripAfterObfuscation {
            get {
                return this.m_stripAfterObfuscation;
            }
            set {
                this.m_stripAfterObfuscation = value;
            }
        }
    }
}
namespace System.Reflection {
    using System;
    
    /// <summary>
    /// The flag set covers every target kind except modules, constructors, generic parameters and
    /// return values; the attribute is repeatable and not inherited.
    /// </summary>
    [AttributeUsage((AttributeTargets.Assembly | 
                (AttributeTargets.Class | 
                (AttributeTargets.Struct | 
                (AttributeTargets.Enum | 
                (AttributeTargets.Method | 
                (AttributeTargets.Property | 
                (AttributeTargets.Field | 
                (AttributeTargets.Event | 
                (AttributeTargets.Interface | 
                (AttributeTargets.Parameter | AttributeTargets.Delegate)))))))))), AllowMultiple=true, Inherited=false)]
    [System.Runtime.InteropServices.ComVisible(true)]
    internal sealed class ObfuscationAttribute : Attribute {
        
        private bool m_applyToMembers;
        private bool m_exclude;
        private string m_feature;
        private bool m_stripAfterObfuscation;
        
        /// <summary>
        /// These defaults hold unless the named property setters override them where the attribute
        /// is applied.
        /// </summary>
        public ObfuscationAttribute() {
            
            this.m_applyToMembers = true;
            this.m_exclude = true;
            this.m_feature = "all";
            this.m_stripAfterObfuscation = true;
        }
        
        public bool ApplyToMembers {
            get {
                return this.m_applyToMembers;
            }
            set {
                this.m_applyToMembers = value;
            }
        }
        
        public bool Exclude {
            get {
                return this.m_exclude;
            }
            set {
                this.m_exclude = value;
            }
        }
        
        public string Feature {
            get {
                return this.m_feature;
            }
            set {
                this.m_feature = value;
            }
        }
        
        public bool StripAfterObfuscation {
            get {
                return this.m_stripAfterObfuscation;
            }
            set {
                this.m_stripAfterObfuscation = value;
            }
        }
    }
}
