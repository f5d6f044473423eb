using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using System.ComponentModel;
using Autodesk.Map.IM.DataChecker.Exception;

namespace Autodesk.Map.IM.DataChecker.Scheduled
{
    /// <summary>
    /// Класс для работы с конфигурациями расписаний проверок
    /// </summary>
    public class ScheduledTaskManager
    {
        #region Константы

        /// <summary>
        /// Топик в таблице settings, по котором хранятся записи конфига,
        /// связанный с расписанием проверок
        /// </summary>
        public const string SETTINGS_THEMA = "Autodesk.Map.IM.DataChecker.Scheduled";

        #endregion Константы


        #region Поля

        readonly Document document;
        BindingList<ScheduledTask> scheduledTasks;
        Data.DAL.DataChecker.IScheduledTaskManager iScheduledTaskManager;

        #endregion Поля


        #region Конструкторы

        /// <summary>
        /// Инициализирует экземпляр класса
        /// </summary>
        /// <param name="document">текущий документ</param>
        public ScheduledTaskManager(Document document)
        {
            this.document = document;
            iScheduledTaskManager = Data.DAL.Factory.GetInstance(document.Connection).CreateScheduledTaskManager(document.Connection);
        }

        #endregion Конструкторы


        #region Свойства

        /// <summary>
        /// Возвращает имена задач
        /// </summary>
        public IEnumerable<ScheduledTask> ScheduledTasks
        {
            get
            {
                if (scheduledTasks == null)
                {
                    scheduledTasks = new BindingList<ScheduledTask>();

                    // Получаем имена нужных задач из БД
                    ICollection<string> scheduledTaskNames = iScheduledTaskManager.ScheduledTaskNames;

                    foreach (string taskName in scheduledTaskNames)
                    {
                        scheduledTasks.Add(new ScheduledTask(document.Connection, taskName));
                    }
                }
                return scheduledTasks;
            }
        }

        #endregion Свойства


        #region Методы


        #region  Методы работы с конфигурацией


        /// <summary>
        /// Регистрация новой задачи проверки
        /// </summary>
        /// <param name="scheduledTask">Объект класса ScheduledTask</param>
        public void RegisterDataCheckerScheduledTask(ScheduledTask scheduledTask)
        {
            // Проверка аргументов и их состояния
            if (scheduledTask == null)
            {
                throw new ArgumentNullException("scheduledTask");
            }

            if (TaskNameContained(scheduledTask))
            {
                throw new TasknameAlreadyExistsException(scheduledTask.TaskName);
            }

            iScheduledTaskManager.RegisterDataCheckerScheduledTask(
                scheduledTask.TaskName,
                scheduledTask.StartTime,
                scheduledTask.WeekdaysDb);
            
            scheduledTasks.Add(scheduledTask);
        }

        /// <summary>
        /// Обновление имеющейся конфигурации проверки
        /// </summary>
        /// <param name="scheduledTask">Объект класса ScheduledTask</param>
        public void UpdateDataCheckerScheduledTask(ScheduledTask scheduledTask)
        {
            // Проверка аргументов и их состояния
            if (scheduledTask == null)
            {
                throw new ArgumentNullException("scheduledTask");
            }

            if (!TaskNameContained(scheduledTask))
            {
                RegisterDataCheckerScheduledTask(scheduledTask);
            }
            else
            {
                // выполняем процедуру обновления:
                // 1. Удаление имеющегося в БД задания
                RemoveDataCheckerScheduledTask(scheduledTask, false);

                // 2. Добавление нового с тем же названием
                RegisterDataCheckerScheduledTask(scheduledTask);
            }
        }

        /// <summary>
        /// Удаление имеющейся задачи проверки
        /// </summary>
        /// <param name="scheduledTask">Объект задачи</param>
        public void RemoveDataCheckerScheduledTask(ScheduledTask scheduledTask)
        {
            RemoveDataCheckerScheduledTask(scheduledTask, true);
        }
        private void RemoveDataCheckerScheduledTask(ScheduledTask scheduledTask, bool deleteScheduledTaskConfig)
        {
            // 1. Удалить коллекцию
            ((BindingList<ScheduledTask>)ScheduledTasks).Remove(scheduledTask);

            // 2. Дернем процедуру удаления из БД
            string allSql = string.Format("begin dbms_scheduler.drop_job('Datacheck_{0}', TRUE); end; ", (scheduledTask.TaskName ?? string.Empty).Replace("'", "''"));

            using (Command command = document.Connection.CreateCommand())
            {
                command.CommandText = allSql;
                command.ExecuteNonQuery();
            }

            if (deleteScheduledTaskConfig)
            {
                scheduledTask.DeleteConfig();
            }
        }

        /// <summary>
        /// Проверка наличия имени задачи проверки в коллекции конфигов
        /// </summary>
        /// <param name="scheduledTask">Задача проверки, которую необходимо проверить на присутствие в коллекции</param>
        /// <returns>Результат проверки</returns>
        private bool TaskNameContained(ScheduledTask scheduledTask)
        {
            foreach (ScheduledTask task in ScheduledTasks)
            {
                if (task.TaskName.Equals(scheduledTask.TaskName))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion  Методы работы с конфигурацией
        #endregion Методы
    }
}
