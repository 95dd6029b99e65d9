/*
 * Supplies the settings class's public constructor and two empty handler methods with the
 * signatures of the setting-changing and settings-saving events.
 */
namespace AnswerSheet.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
