// Stand-in for the maker's view library Awesome.Iiko.ViewSession: keeps whether the plug-in's view session is open; it draws no window.
namespace Awesome.Iiko.ViewSession {
    public static class ViewSession {
        public static bool IsOpen { get; private set; }

        public static void Initialize() {
            IsOpen = true;
        }

        public static void Shutdown() {
            IsOpen = false;
        }
    }
}
