/*
 * Supplies every user-facing launcher string in Russian or English, and formats dates, byte sizes,
 * speeds and remaining times. Init picks the language once from the saved choice in Store or from
 * the Windows UI culture. Every string property and formatter then reads the shared En flag
 * through T. Because of this, Init must run before any text is read, and strings built earlier
 * keep their old language.
 */
using System;
using System.Globalization;

namespace Launcher {
    // Строки лаунчера на двух языках. Сохранённый выбор ("ru" или "en") главнее;
    // без него русский берём только при русском языке Windows, иначе английский.
    internal static class Text {
        /// <summary>
        /// Until Init runs this stays false, so all text comes out in Russian.
        /// </summary>
        public static bool En;
        public static void Init() {
            // Any other saved value, including null or empty, falls through to the system culture
            // check below.
            if (Store.Lang == "ru" || Store.Lang == "en") {
                En = Store.Lang == "en";
                return;
            }
            // A system language of "uk" or "de" gives English; only "ru" gives Russian.
            En = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName != "ru";
        }
        // Месяцы в родительном падеже для даты выпуска.
        static readonly string[] MonthsRu = { "января", "февраля", "марта", "апреля", "мая", "июня",
            "июля", "августа", "сентября", "октября", "ноября", "декабря" };
        /// <summary>
        /// Both variants are built before the choice is made, so any concatenation inside the
        /// arguments runs for both languages.
        /// </summary>
        static string T(string ru, string en) { return En ? en : ru; }
        // День выпуска по ISO-дате строки. Пусто или не дата — дня не показываем.
        public static string ReleaseDay(string iso) {
            DateTime d;
            // The exact pattern rejects strings with a time part or single-digit month or day, and
            // those give an empty result just as null does.
            if (string.IsNullOrEmpty(iso) || !DateTime.TryParseExact(iso, "yyyy-MM-dd",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return "";
            // Month runs 1 to 12, so subtracting one indexes the 12-entry array; the Russian order
            // is day, genitive month, year.
            if (!En) return d.Day + " " + MonthsRu[d.Month - 1] + " " + d.Year;
            // Invariant culture keeps the English month names the same on any machine locale.
            return d.ToString("MMMM d, yyyy", CultureInfo.InvariantCulture);
        }
        public static string Folder { get { return T("Папка игры", "Game folder"); } }
        public static string Browse { get { return T("Выбрать…", "Browse…"); } }
        public static string Where { get { return T("Где создать папку с игрой", "Where to create the game folder"); } }
        public static string NotInstalled { get { return T("Игра не установлена", "Not installed"); } }
        public static string NoNetRetry { get { return T("Нет сети. Повторить", "No network. Retry"); } }
        public static string Install { get { return T("Установить из облака", "Install from cloud"); } }
        public static string Play { get { return T("Играть", "Play"); } }
        public static string Bench { get { return T("Бенчмарк", "Benchmark"); } }
        public static string Freezes { get { return T("Фризы", "Freezes"); } }
        public static string AutoBench { get { return T("Автозапуск бенчмарка", "Auto-start benchmark"); } }
        public static string Update { get { return T("Обновиться", "Update"); } }
        public static string Pause { get { return T("Пауза", "Pause"); } }
        public static string Resume { get { return T("Продолжить", "Resume"); } }
        public static string Abort { get { return T("Отменить", "Cancel"); } }
        public static string Remove { get { return T("Удалить", "Uninstall"); } }
        public static string Cancel { get { return T("Отмена", "Cancel"); } }
        public static string Ok { get { return T("ОК", "OK"); } }
        public static string RemoveAsk { get { return T("Удалить игру?", "Uninstall the game?"); } }
        public static string SendAsk { get { return T("Отправить логи игры?", "Send game logs?"); } }
        public static string Yes { get { return T("Да", "Yes"); } }
        public static string No { get { return T("Нет", "No"); } }
        public static string AbortInstall { get { return T("Отменить установку?", "Cancel the installation?"); } }
        public static string AbortUpdate { get { return T("Отменить обновление?", "Cancel the update?"); } }
        public static string RemoveNote { get { return T("Папка игры будет удалена. Сохранения и настройки останутся.", "The game folder will be deleted. Saves and settings stay."); } }
        public static string QuitFirst { get { return T("Сначала закройте игру", "Close the game first"); } }
        public static string WhatsNew { get { return T("Что нового?", "What's new?"); } }
        public static string NewsTitle { get { return T("Что нового", "What's new"); } }
        public static string AllHistory { get { return T("Вся история", "Full history"); } }
        public static string Copy { get { return T("Копировать", "Copy"); } }
        public static string SelectAll { get { return T("Выделить всё", "Select all"); } }
        public static string OnlyNew { get { return T("Только новое", "Only new"); } }
        public static string Version(string v) { return T("Версия игры ", "Game version ") + v; }
        public static string LauncherVersion(string v) { return T("Версия лаунчера ", "Launcher version ") + v; }
        public static string UpdateAvailable(string v, long bytes) {
            // The size suffix is added only for positive byte counts; zero or negative shows the
            // version alone.
            return T("Есть обновление " + v, "Update " + v + " available")
                + (bytes > 0 ? " · " + Size(bytes) : "");
        }
        public static string Downloading(string v, int pct) {
            return T("Скачиваю " + v + " — " + pct + " %",
                     "Downloading " + v + " — " + pct + "%");
        }
        public static string Paused(int pct) { return T("Пауза — " + pct + " %", "Paused — " + pct + "%"); }
        public static string SendLogs { get { return T("Отправить логи игры", "Send game logs"); } }
        public static string SendingLogs { get { return T("Ваши логи игры отправляются разработчику", "Your game logs are being sent to the developer"); } }
        public static string LogsSent { get { return T("Логи отправлены — спасибо!", "Logs sent — thank you!"); } }
        public static string LogsSentAt(long bytes, int files, DateTime at) {
            // До 10 МБ с десятыми, дальше целыми
            var mb = bytes / 1048576.0;
            // Invariant culture gives a dot decimal in both languages: 3670016 bytes is 3.5 MB and
            // shows "3.5", while 20 MB shows "20".
            var size = mb.ToString(bytes < 10L * 1048576 ? "0.0" : "0", CultureInfo.InvariantCulture);
            // The Russian text puts the word for files before the count, so the English-only "
            // files" suffix is empty in Russian.
            return T("Логи отправлены · ", "Logs sent · ") + size + T(" МБ, файлов ", " MB, ")
                + files + T("", " files") + " · " + at.ToString("HH:mm");
        }
        public static string LogsFailedAt(DateTime at) {
            return T("Логи не отправлены · ", "Logs not sent · ") + at.ToString("HH:mm");
        }
        public static string LogsSkipped(string why, DateTime at) {
            return T("Логи не нужны: ", "Logs skipped: ") + why + " · " + at.ToString("HH:mm");
        }
        public static string LogsFailed { get { return T("Логи не отправились — нет связи", "Logs were not sent — no connection"); } }
        public static string DiskError(int pct) {
            return T("Нет доступа к папке игры — " + pct + " %",
                     "No access to the game folder — " + pct + "%");
        }
        public static string NoNet(int pct) {
            return T("Нет связи — " + pct + " %" + ", жду", "No connection — " + pct + "%" + ", waiting");
        }
        public static string AfterQuit(string v) {
            return T(v + " встанет после выхода из игры", v + " installs after you quit the game");
        }
        public static string Applying(string v) { return T("Устанавливаю " + v + "…", "Installing " + v + "…"); }
        /// <summary>
        /// Speed is cast to long, so the fractional part of the per-second rate is dropped before
        /// formatting.
        /// </summary>
        public static string Done(long done, long total, double speed) {
            var txt = Size(done) + T(" из ", " of ") + Size(total);
            if (speed > 0) txt += " · " + Size((long)speed) + T("/с", "/s");
            return txt;
        }
        public static string Left(long left, double speed) {
            // English puts "left" after the size and Russian puts its word before it, so each
            // language blanks the other's slot.
            var txt = T("осталось ", "") + Size(left) + T("", " left");
            // The estimate is shown only above one unit per second, which keeps a stalled or
            // near-zero speed from producing a huge or infinite time.
            if (speed > 1) txt += ", ~" + Time(left / speed);
            return txt;
        }
        // Размер с пробелом: Б/КБ/МБ/ГБ; на английском B/KB/MB/GB
        public static string Size(long bytes) {
            string[] uRu = { "Б", "КБ", "МБ", "ГБ" }, uEn = { "B", "KB", "MB", "GB" };
            double v = bytes;
            int i = 0;
            // The loop divides by 1024 while the value is at least 1000, so 1000 to 1023 bytes
            // becomes "1.0 KB". Tracing 1572864 bytes: it becomes 1536 and then 1.5, giving MB.
            // The loop stops at GB, so terabytes show as a large GB count.
            while (v >= 1000 && i < 3) { v /= 1024.0; i++; }
            // The ru-RU culture writes a decimal comma, for example "1,5 МБ".
            var ci = En ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo("ru-RU");
            // Plain bytes and values of 100 or more are rounded to whole numbers; everything else
            // keeps one decimal.
            var num = (i == 0 || v >= 100)
                ? Math.Round(v).ToString("0", ci)
                : v.ToString("0.0", ci);
            return num + " " + (En ? uEn : uRu)[i];
        }
        public static string Time(double seconds) {
            // Minutes are rounded up, so 61 seconds shows as 2 minutes. Zero or negative seconds
            // give 0 or less and show "<1".
            var m = (int)Math.Ceiling(seconds / 60.0);
            if (m < 1) return T("<1 мин", "<1 min");
            if (m < 60) return m + T(" мин", " min");
            // For example, 3725 seconds rounds up to 63 minutes and shows as "1 h 3 min".
            return (m / 60) + T(" ч ", " h ") + (m % 60) + T(" мин", " min");
        }
    }
}
