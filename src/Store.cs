using Microsoft.Win32;

namespace Launcher {
    // Сохранённые настройки лаунчера: ключ текущего пользователя в реестре.
    internal static class Store {
        /// <summary>The saved language choice, "ru" or "en"; null when nothing was saved.</summary>
        public static string Lang {
            get {
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\Selrilix"))
                    return k == null ? null : k.GetValue("Lang") as string;
            }
        }
    }
}
