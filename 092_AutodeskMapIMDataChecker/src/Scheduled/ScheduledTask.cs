/*
 * Holds the configuration of one scheduled data-check task and keeps it in the settings table.
 * Each property reads its value lazily from a Database object under
 * ScheduledTaskManager.SETTINGS_THEMA, its own key and Dependency.CurrentUser, then caches it in a
 * field; each setter updates the field and writes the value back at once. Weekdays are stored as
 * comma-separated three-letter codes, checks as comma-separated IDs, the start time as an
 * invariant short-time string and the SMTP password as Base64 of its UTF-8 bytes.
 * ScheduledTaskManager creates instances by name, reads TaskName, StartTime and WeekdaysDb when
 * registering a job, and calls DeleteConfig on final removal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;
using System.Windows.Forms;

namespace Autodesk.Map.IM.DataChecker.Scheduled
{
    /// <summary>
    /// Класс для работы с конфигурациями расписаний проверок
    /// 
    /// Содержит необходимые данные для регистрации и выполнения задачи проверки
    /// </summary>
    public class ScheduledTask
    {

        #region Ключи в таблице settings

        /// <summary>
        /// Every key below is read, written and deleted together with SETTINGS_THEMA and
        /// Dependency.CurrentUser; DeleteConfig must list each of them, so a new key added here
        /// also needs a delete call there.
        /// </summary>
        private const string KEY_SMTP_HOST = "SMTP_HOST";
        private const string KEY_SMTP_PORT = "SMTP_PORT";
        private const string KEY_SMTP_USERNAME = "SMTP_USERNAME";
        private const string KEY_SMTP_PASSWORD = "SMTP_PASSWORD";
        private const string KEY_ORIGINATOR_ADDRESS = "ORIGINATOR_ADDRESS";
        private const string KEY_REPORT_ADDRESS = "REPORT_ADDRESS";
        /// <summary>
        /// No property in this class reads or writes this key; it appears only in DeleteConfig.
        /// </summary>
        private const string KEY_TASK_HOST = "TASK_HOST";
        private const string KEY_TASK_NAME = "TASK_NAME";
        private const string KEY_TASK_CHECKS = "TASK_CHECKS";
        private const string KEY_TASK_WEEKDAYS = "TASK_WEEKDAYS";
        private const string KEY_TASK_STARTTIME = "TASK_START_TIME";

        #endregion


        #region Поля

        /// <summary>
        /// Kept to resolve stored check IDs against connection.DataChecks in the DataChecks getter.
        /// </summary>
        private readonly TBConnection connection;
        /// <summary>
        /// Created once in the constructor from the connection and the initial task name; every
        /// getter, setter and delete in this class goes through this object.
        /// </summary>
        private readonly Database settings;

        /// <summary>
        /// Cache fields: each stays unset until its property is first read or assigned, after which
        /// reads come from the field.
        /// </summary>
        private string smtpHost;
        private int smtpPort;
        private string smtpUsername;
        private string smtpPassword;

        private string taskName;
        private List<DataCheck> dataChecks;
        private DayOfWeek[] weekdays;
        /// <summary>
        /// Nullable so that "not loaded yet" differs from any real time; StartTime tests HasValue
        /// instead of comparing with a default.
        /// </summary>
        private DateTime? startTime;
        private string originatorEmailAddress;
        private string reportEmailAddress;

        #endregion Поля



        #region Конструкторы

        /// <summary>
        /// Инициализация экземпляра
        /// </summary>
        /// <param name="connection">Вързку к БД</param>
        /// <param name="taskName">Имя задачи</param>
        public ScheduledTask(TBConnection connection, string taskName)
        {
            this.connection = connection;
            this.taskName = taskName;

            // Built before any property is touched, since every lazy getter and setter depends on
            // it.
            settings = new Database(connection, taskName);
        }

        #endregion Конструкторы


        #region Свойства

        /// <summary>
        /// Smtp сервер, с которого отсылаются отчеты
        /// </summary>
        public string SmtpHost
        {
            get
            {
                // An empty cached value counts as not loaded, so an empty host is re-read from the
                // database on every access.
                if (string.IsNullOrEmpty(smtpHost))
                {
                    smtpHost = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA,
                        KEY_SMTP_HOST,
                        Dependency.CurrentUser);
                }
                return smtpHost;
            }
            set
            {
                smtpHost = value;
                // Writes on every assignment, even when the value has not changed.
                settings.Write(
                    ScheduledTaskManager.SETTINGS_THEMA,
                    KEY_SMTP_HOST,
                    Dependency.CurrentUser,
                    smtpHost);
            }
        }

        /// <summary>
        /// Port, с которого отсылаются отчеты
        /// </summary>
        public int SmtpPort
        {
            get
            {
                // Zero doubles as the not-loaded marker and as the default passed to ReadInt32, so
                // a stored port of 0 or a missing key causes a fresh database read on each access.
                if (smtpPort == 0)
                {
                    smtpPort = settings.ReadInt32(
                        ScheduledTaskManager.SETTINGS_THEMA, 
                        KEY_SMTP_PORT, 
                        Dependency.CurrentUser,
                        0);
                }
                return smtpPort;
            }
            set
            {
                smtpPort = value;
                settings.Write(
                    ScheduledTaskManager.SETTINGS_THEMA,
                    KEY_SMTP_PORT,
                    Dependency.CurrentUser,
                    smtpPort);
            }
        }

        /// <summary>
        /// Usename для авторизации на почтовом сервере
        /// </summary>
        public string SmtpUsername
        {
            get
            {
                // Passes an empty-string default, so a missing key yields "" and the next read
                // queries the database again.
                if (string.IsNullOrEmpty(smtpUsername))
                {
                    smtpUsername = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA, 
                        KEY_SMTP_USERNAME, 
                        Dependency.CurrentUser, 
                        "");
                }
                return smtpUsername;
            }
            set
            {
                smtpUsername = value;
                settings.Write(
                    ScheduledTaskManager.SETTINGS_THEMA,
                    KEY_SMTP_USERNAME,
                    Dependency.CurrentUser,
                    smtpUsername);
            }
        }

        /// <summary>
        /// Пароль для авторизации на почтовом сервере
        /// 
        /// Сохраняется в бд в закодированном виде
        /// </summary>
        public string SmtpPassword
        {
            get
            {
                // The stored form is decoded only when the cache is empty; after that the plain
                // value is served from the field.
                if (string.IsNullOrEmpty(smtpPassword))
                {
                    string dbPassword = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA,
                        KEY_SMTP_PASSWORD,
                        Dependency.CurrentUser,
                        "");

                    // Reverses EncryptPassword: the stored text is Base64-decoded and the bytes
                    // are read as UTF-8.
                    smtpPassword = DecryptPassword(dbPassword);
                }
                return smtpPassword;
            }
            set
            {
                // The field keeps the plain text; only the Base64 form produced below is written
                // to the database.
                smtpPassword = value;
                string encryptedPassword = EncryptPassword(smtpPassword);

                settings.Write(
                    ScheduledTaskManager.SETTINGS_THEMA,
                    KEY_SMTP_PASSWORD,
                    Dependency.CurrentUser,
                    encryptedPassword);
            }
        }

        /// <summary>
        /// Адрес получателя отчета на почтовом сервере
        /// </summary>
        public string ReportEmailAddress
        {
            get
            {
                // Same lazy pattern as SmtpHost: read with no default, re-read while the cached
                // value is null or empty.
                if (string.IsNullOrEmpty(reportEmailAddress))
                {
                    reportEmailAddress = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA,
                        KEY_REPORT_ADDRESS,
                        Dependency.CurrentUser);
                }
                return reportEmailAddress;
            }
            set
            {
                reportEmailAddress = value;
                settings.Write(
                    ScheduledTaskManager.SETTINGS_THEMA,
                    KEY_REPORT_ADDRESS,
                    Dependency.CurrentUser,
                    reportEmailAddress);
            }
        }

        /// <summary>
        /// Адрес отправителя на почтовом сервере
        /// </summary>
        public string OriginatorEmailAddress
        {
            get
            {
                // Same lazy pattern as ReportEmailAddress, under its own key.
                if (string.IsNullOrEmpty(originatorEmailAddress))
                {
                    originatorEmailAddress = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA,
                        KEY_ORIGINATOR_ADDRESS,
                        Dependency.CurrentUser);
                }
                return originatorEmailAddress;
            }
            set
            {
                originatorEmailAddress = value;
                settings.Write(
                    ScheduledTaskManager.SETTINGS_THEMA,
                    KEY_ORIGINATOR_ADDRESS,
                    Dependency.CurrentUser,
                    originatorEmailAddress);
            }
        }

        /// <summary>
        /// Задачи проверки, которые выполняются при запуске этого имени задачи
        /// </summary>
        /// <remarks>
        /// Проверок может быть привязано больше одной - разделитель ","
        /// </remarks>
        public List<DataCheck> DataChecks
        {
            get
            {
                // Loaded once; a list assigned through the setter, or an empty list built here, is
                // never reloaded from the database.
                if (dataChecks == null)
                {
                    string taskChecksFromDb = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA,
                        KEY_TASK_CHECKS,
                        Dependency.CurrentUser);

                    // Stored as comma-separated IDs, for example "12,abc,-1,40".
                    string[] dataCheckIdsFromDb = taskChecksFromDb.Split(',');

                    dataChecks = new List<DataCheck>();
                    for (int i = 0; i < dataCheckIdsFromDb.Length; i++)
                    {
                        long id;
                        // A token is kept only if it parses as a long, is not -1 and exists in
                        // connection.DataChecks; with "12,abc,-1,40" only checks 12 and 40 are
                        // added, and only if the connection holds them. An empty string splits
                        // into one empty token and gives an empty list.
                        if (long.TryParse(dataCheckIdsFromDb[i], out id) &&
                            id != -1 &&
                            connection.DataChecks.Contains(id))
                        {
                            dataChecks.Add(connection.DataChecks[id]);
                        }
                    }
                }
                return dataChecks;
            }
            set
            {
                // Null is stored as an empty list, so the getter does not reload after a null
                // assignment.
                dataChecks = value ?? new List<DataCheck>();

                // Строку с идентификаторами проверок создаем
                StringBuilder dataChecksString = new StringBuilder();
                if (value != null)
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        // Checks with ID -1 are left out of the stored string, so they will not
                        // come back after a reload.
                        if (value[i].ID != -1)
                        {
                            dataChecksString.Append(value[i].ID);
                            // The comma is placed by position in the input list, so [12, 40]
                            // becomes "12,40".
                            if (i < value.Count - 1)
                            {
                                dataChecksString.Append(",");
                            }
                        }
                    }
                }

                // The new string replaces whatever was stored; an empty or null list writes "".
                settings.Write(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_CHECKS, Dependency.CurrentUser, dataChecksString.ToString());
            }
        }

        /// <summary>
        /// Количество проверок в задаче
        /// </summary>
        public int NbrOfChecks
        {
            get
            {
                // Reading DataChecks here may trigger the lazy database load and ID lookup.
                if (DataChecks == null)
                {
                    return 0;
                }
                return DataChecks.Count;
            }
        }

        /// <summary>
        /// Дни недели, в которые должна запускаться задача
        /// </summary>
        public DayOfWeek[] Weekdays
        {
            get
            {
                // Loaded once and then cached; unknown codes in the stored string are dropped
                // while parsing.
                if (weekdays == null)
                {
                    string weekdaysString = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA,
                        KEY_TASK_WEEKDAYS,
                        Dependency.CurrentUser);

                    weekdays = DBStringToWeekdays(weekdaysString);
                }
                return weekdays;
            }
            set
            {
                weekdays = value;
                // Written as three-letter codes, for example [Monday, Sunday] becomes "MON,SUN";
                // null is written as "".
                string weekdaysString = WeekdaysToDBString(value);
                settings.Write(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_WEEKDAYS, Dependency.CurrentUser, weekdaysString);
            }
        }

        /// <summary>
        /// Дни недели, в которые должна запускаться задача (Строковый вид)
        /// </summary>
        public string WeekdaysDb
        {
            get
            {
                // Rebuilt from the parsed array rather than the raw stored text, so unrecognised
                // codes are absent from the result.
                return WeekdaysToDBString(Weekdays);
            }
        }

        /// <summary>
        /// Локализованное представление дней недели, в которые должна запускаться задача
        /// (только для отображения!)
        /// </summary>
        public string WeekdaysLocalized
        {
            get
            {
                // Day names come from the current UI culture, so this text must not be parsed back
                // or stored.
                return WeekdaysToLocalizedString(Weekdays);
            }
        }

        /// <summary>
        /// Время запуска задачи
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                // HasValue rather than a default check marks whether a time has been loaded or
                // set.
                if (!startTime.HasValue)
                {
                    string startTimeString = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA,
                        KEY_TASK_STARTTIME,
                        Dependency.CurrentUser);

                    if (string.IsNullOrEmpty(startTimeString))
                    {
                        // With nothing stored, the time of this first read is cached and returned;
                        // it is not written to the database until the setter runs.
                        startTime = DateTime.Now;
                    }
                    else
                    {
                        // Parsed with the invariant culture to match the setter; a stored "14:30"
                        // yields today's date at 14:30.
                        startTime = DateTime.Parse(startTimeString, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                return startTime.Value;
            }
            set
            {
                startTime = value;
                // The "t" format under the invariant culture keeps only hours and minutes, for
                // example 14:30, so seconds and the date are not stored.
                string startTimeString = startTime.Value.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                settings.Write(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_STARTTIME, Dependency.CurrentUser, startTimeString);
            }
        }

        /// <summary>
        /// Имя задачи
        /// </summary>
        public string TaskName
        {
            get
            {
                // A name given to the constructor is returned as is; the database is read only
                // when it was null or empty.
                if (string.IsNullOrEmpty(taskName))
                {
                    taskName = settings.ReadString(
                        ScheduledTaskManager.SETTINGS_THEMA,
                        KEY_TASK_NAME,
                        Dependency.CurrentUser);
                }
                return taskName;
            }
            internal set
            {
                // The internal setter rewrites the stored name, but the settings object made in
                // the constructor keeps the original name.
                taskName = value;
                settings.Write(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_NAME, Dependency.CurrentUser, taskName);
            }
        }

        #endregion Свойства


        #region Методы

        #region Методы обработки конфигураций

        /// <summary>
        /// Преобразует строку с днями недели из db в массив DayOfWeek
        /// </summary>
        /// <param name="weekdaysString">Строка из db(напр, MON,SAT,SUN)</param>
        /// <returns>Экземпляр DayOfWeek[]</returns>
        public static DayOfWeek[] DBStringToWeekdays(string weekdaysString)
        {
            // Tokens are matched exactly, so case or surrounding spaces matter: "MON,sat, SUN"
            // gives only Monday.
            string[] weekdayStrings = weekdaysString.Split(',');
            List<DayOfWeek> weekdays = new List<DayOfWeek>();
            for (int i = 0; i < weekdayStrings.Length; i++)
            {
                switch (weekdayStrings[i])
                {
                    case "MON":
                        weekdays.Add(DayOfWeek.Monday);
                        break;

                    case "TUE":
                        weekdays.Add(DayOfWeek.Tuesday);
                        break;

                    case "WED":
                        weekdays.Add(DayOfWeek.Wednesday);
                        break;

                    case "THU":
                        weekdays.Add(DayOfWeek.Thursday);
                        break;

                    case "FRI":
                        weekdays.Add(DayOfWeek.Friday);
                        break;

                    case "SAT":
                        weekdays.Add(DayOfWeek.Saturday);
                        break;

                    case "SUN":
                        weekdays.Add(DayOfWeek.Sunday);
                        break;

                    // Unrecognised tokens, including the single empty token from "", are skipped,
                    // so an empty array is returned rather than an error.
                    default:
                        continue;
                }
            }
            return weekdays.ToArray();
        }

        /// <summary>
        /// Преобразует массив DayOfWeek в строку для DB
        /// </summary>
        /// <param name="weekdays">Массив дней недели</param>
        /// <returns>строка для DB (напр, MON,SAT,SUN)</returns>
        public static string WeekdaysToDBString(DayOfWeek[] weekdays)
        {
            // Each code is appended with a trailing comma and the last comma is removed
            // afterwards.
            StringBuilder sbWeekdays = new StringBuilder();
            if (weekdays != null)
            {
                for (int i = 0; i < weekdays.Length; i++)
                {
                    switch (weekdays[i])
                    {
                        case DayOfWeek.Monday:
                            sbWeekdays.Append("MON,");
                            break;

                        case DayOfWeek.Tuesday:
                            sbWeekdays.Append("TUE,");
                            break;

                        case DayOfWeek.Wednesday:
                            sbWeekdays.Append("WED,");
                            break;

                        case DayOfWeek.Thursday:
                            sbWeekdays.Append("THU,");
                            break;

                        case DayOfWeek.Friday:
                            sbWeekdays.Append("FRI,");
                            break;

                        case DayOfWeek.Saturday:
                            sbWeekdays.Append("SAT,");
                            break;

                        case DayOfWeek.Sunday:
                            sbWeekdays.Append("SUN,");
                            break;

                        default:
                            // An enum value outside Sunday to Saturday adds nothing.
                            continue;
                    }
                }
            }
            if (sbWeekdays.Length > 0)
            {
                // Only the final separator is removed, so [Monday, Saturday] goes from "MON,SAT,"
                // to "MON,SAT"; an empty builder is left untouched.
                sbWeekdays.Remove(sbWeekdays.Length - 1, 1);
            }
            return sbWeekdays.ToString();
        }

        /// <summary>
        /// Преобразует массив DayOfWeek в локализованную строку для вывода в UI
        /// </summary>
        /// <param name="weekdays">Массив дней недели</param>
        /// <returns>строка, напр. "Monday, Saturday, Sunday</returns>
        public static string WeekdaysToLocalizedString(DayOfWeek[] weekdays)
        {
            // Takes the day names from the current UI culture, so an English culture renders
            // [Monday, Sunday] as "Monday, Sunday".
            System.Globalization.DateTimeFormatInfo dtfi = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat;
            StringBuilder sbWeekdays = new StringBuilder();
            if (weekdays != null)
            {
                for (int i = 0; i < weekdays.Length; i++)
                {
                    sbWeekdays.Append(dtfi.GetDayName(weekdays[i]));
                    sbWeekdays.Append(", ");
                }

            }
            if (sbWeekdays.Length > 0)
            {
                // Removes the trailing ", " (two characters) left by the loop; null or empty input
                // gives "".
                sbWeekdays.Remove(sbWeekdays.Length - 2, 2);
            }
            return sbWeekdays.ToString();
        }

        #endregion Методы обработки конфигураций
        
        #region Методы работы с БД

        /// <summary>
        /// Удаление конфигурации
        /// </summary>
        public void DeleteConfig()
        {
            // Deletes every key, including TASK_HOST, for the current user under the scheduler
            // topic; the cached fields in this instance stay as they were.
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_SMTP_HOST);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_SMTP_PORT);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_SMTP_USERNAME);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_SMTP_PASSWORD);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_ORIGINATOR_ADDRESS);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_REPORT_ADDRESS);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_HOST);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_NAME);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_CHECKS);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_WEEKDAYS);
            DeleteConfig(ScheduledTaskManager.SETTINGS_THEMA, KEY_TASK_STARTTIME);
        }
        /// <summary>
        /// Удаление одного параметра
        /// </summary>
        /// <param name="thema">Ключевой слово в settings</param>
        /// <param name="key">имя параметра</param>
        private void DeleteConfig(string thema, string key)
        {
            // Deletes one key for Dependency.CurrentUser through the same settings object used for
            // reads and writes.
            settings.Delete(
                thema, 
                key, 
                Dependency.CurrentUser);
        }

        #endregion Методы работы с БД

        #region Методы шифрации / расшифровки данных пароля

        /// <summary>
        /// Зашифровывает последовательность, полученную в аргументе, для хранения в БД
        /// </summary>
        /// <param name="passwordPlain">Обычный пароль</param>
        /// <returns>Зашифрованный пароль</returns>
        private static string EncryptPassword(string passwordPlain)
        {
            // Produces Base64 of the UTF-8 bytes, which DecryptPassword reverses; for example
            // "abc" becomes "YWJj".
            string encryptedPassword = Convert.ToBase64String(Encoding.UTF8.GetBytes(passwordPlain));            
            return encryptedPassword;
        }

        /// <summary>
        /// Расшифровывает последовательность, полученную в аргументе
        /// </summary>
        /// <param name="passwordEncrypted">Зашифрованный в БД пароль</param>
        /// <returns></returns>
        private static string DecryptPassword(string passwordEncrypted)
        {
            // Expects Base64 text such as that from EncryptPassword; an empty stored value decodes
            // to an empty password.
            string password = Encoding.UTF8.GetString(Convert.FromBase64String(passwordEncrypted));
            return password;
        }

        #endregion Методы шифрации / расшифровки данных пароля


        #endregion Методы
    }
}
