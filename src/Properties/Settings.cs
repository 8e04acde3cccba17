/*
 * Adds a public parameterless constructor to the generated settings class.
 */
namespace TVWallpaper.Properties {
    
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
    }
}
