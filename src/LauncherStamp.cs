/*
 * Holds build-time constants for the launcher and an enum naming the phases it moves through;
 * nothing here runs code or keeps changing state.
 */
namespace Launcher {
    internal enum Phase { Starting, NoGame, Ready, Loading, WaitQuit, Applying }

    // Метки сборки.
    internal static class Stamp {
        public const string Version = "0.2.1719.3";
        public const string Host = "https://203-0-113-177.sslip.io/";
        public const string Game = "Selrilix";
        public const bool Dev = false;
        public const bool Black = false;
    }
}
