using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.DataChecker.Exception
{
    /// <summary>
    /// Исключение, сообщающее о попытке добавить задачу проверки с уже существующим именем
    /// </summary>
    internal class TasknameAlreadyExistsException : IndustryModelException
    {
        /// <summary>
        /// Имя задачи проверки, которое уже существует
        /// </summary>
        public string InvalidTaskName { get; private set; }

        /// <summary>
        /// Инициализирует экземпляр исключения
        /// </summary>
        /// <param name="invalidTaskName">Некорректное имя задачи проверки</param>
        public TasknameAlreadyExistsException(string invalidTaskName)
            : base(string.Format(Properties.Resources.TasknameAlreadyExistsExceptionMessage, invalidTaskName))
        {
            InvalidTaskName = invalidTaskName;
        }
    }
}
