/*
 * Holds user-scoped application settings as typed properties over the string-keyed store of
 * ApplicationSettingsBase, reached through the shared Default instance. Each property reads its
 * value through the indexer under its own name, casts it to the declared type, and writes it back
 * under the same key. There are six long settings and six float settings, each named with x or y
 * and min, max or int. There are also four bool settings ending in auto. Each setting has a
 * default given as text, which the settings system converts to the property's type when no user
 * value is stored. The second partial declaration supplies the public constructor.
 */
namespace USSIMOview.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once, when the class is first used. Synchronized wraps the new instance, so
        /// reads and writes from several threads go through a synchronized settings object rather
        /// than the bare one.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Every caller shares this one instance, so a value set through Default is seen by all
        /// other code in the process that reads Default.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// User scope lets the value change at run time and be kept per user. The attribute text
        /// "0" is the value returned until another value is set.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long raw_x_min {
            get {
                // The indexer returns object, so this unboxing cast needs the stored value to be a
                // boxed long. A value stored as another numeric type, such as a boxed int, would
                // throw InvalidCastException here.
                return ((long)(this["raw_x_min"]));
            }
            set {
                // Assigning through the typed property stores a boxed long under the key, so the
                // cast in the getter matches. The change stays in memory until the settings are
                // saved.
                this["raw_x_min"] = value;
            }
        }
        
        /// <summary>
        /// With the defaults, raw_x_min is 0, this one is 255 and raw_x_int is 50.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255")]
        public long raw_x_max {
            get {
                return ((long)(this["raw_x_max"]));
            }
            set {
                this["raw_x_max"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public long raw_x_int {
            get {
                return ((long)(this["raw_x_int"]));
            }
            set {
                this["raw_x_int"] = value;
            }
        }
        
        /// <summary>
        /// For y the raw defaults are 0, 65535 and 5000 for min, max and int, a far wider span than
        /// x's 0 to 255.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long raw_y_min {
            get {
                return ((long)(this["raw_y_min"]));
            }
            set {
                this["raw_y_min"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65535")]
        public long raw_y_max {
            get {
                return ((long)(this["raw_y_max"]));
            }
            set {
                this["raw_y_max"] = value;
            }
        }
        
        /// <summary>
        /// The key string must match the property name exactly. The getter and setter both use it,
        /// and a mismatch would read or write a different setting.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public long raw_y_int {
            get {
                return ((long)(this["raw_y_int"]));
            }
            set {
                this["raw_y_int"] = value;
            }
        }
        
        /// <summary>
        /// The cal settings are floats. The text "400" is converted to 400f, and the getter unboxes
        /// with a float cast, so the stored object must be a boxed float, not a double.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public float cal_x_min {
            get {
                return ((float)(this["cal_x_min"]));
            }
            set {
                this["cal_x_min"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("900")]
        public float cal_x_max {
            get {
                return ((float)(this["cal_x_max"]));
            }
            set {
                this["cal_x_max"] = value;
            }
        }
        
        /// <summary>
        /// The cal_x defaults are 400, 900 and 100; the cal_y defaults below are 0, 10000 and 2000.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public float cal_x_int {
            get {
                return ((float)(this["cal_x_int"]));
            }
            set {
                this["cal_x_int"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float cal_y_min {
            get {
                return ((float)(this["cal_y_min"]));
            }
            set {
                this["cal_y_min"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        public float cal_y_max {
            get {
                return ((float)(this["cal_y_max"]));
            }
            set {
                this["cal_y_max"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000")]
        public float cal_y_int {
            get {
                return ((float)(this["cal_y_int"]));
            }
            set {
                this["cal_y_int"] = value;
            }
        }
        
        /// <summary>
        /// The four auto flags default to False for x and True for y, for both raw and cal. The
        /// texts "False" and "True" are parsed to bool.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool raw_x_auto {
            get {
                return ((bool)(this["raw_x_auto"]));
            }
            set {
                this["raw_x_auto"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool raw_y_auto {
            get {
                return ((bool)(this["raw_y_auto"]));
            }
            set {
                this["raw_y_auto"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool cal_x_auto {
            get {
                return ((bool)(this["cal_x_auto"]));
            }
            set {
                this["cal_x_auto"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool cal_y_auto {
            get {
                return ((bool)(this["cal_y_auto"]));
            }
            set {
                this["cal_y_auto"] = value;
            }
        }
    }
}

namespace USSIMOview.Properties {
    
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// Public parameterless constructor, which the static field above calls to build the single
        /// default instance.
        /// </summary>
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
