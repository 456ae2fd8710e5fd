/*
 * Copies the host's terminal and restaurant from Resto.Front.Api.PluginContext.Operations into
 * internal properties for the plug-in's own code. Both stay null until Initialize runs, and
 * Initialize needs the host's Operations set first.
 */
using Resto.Front.Api.Data.Organization;

namespace SailPlayPlugin {
    public static class PluginContext {
        #region Internal properties

        internal static ITerminal   Terminal   { get; private set; }
        internal static IRestaurant Restaurant { get; private set; }

        #endregion

        #region Public methods

        public static void Initialize() {
            // The terminal is read first, so if GetHostRestaurant throws, Terminal is already set
            // while Restaurant stays null.
            Terminal   = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
            Restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
        }

        #endregion
    }
}
