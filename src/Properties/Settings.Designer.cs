namespace PETranslator.Properties
{
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://api.microsofttranslator.com/v2/Http.svc/")]
        public string TranslatorAddress
        {
            get
            {
                return ((string)(this["TranslatorAddress"]));
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection RecentProjects
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["RecentProjects"]));
            }
            set
            {
                this["RecentProjects"] = value;
            }
        }
    }
}
