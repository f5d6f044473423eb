using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.DataChecker.Exception
{
    /// <summary>
    /// Внутреннее исключение, применяется в случае некорректного значения атрибута
    /// </summary>
    internal class InvalidAttributeValueException : IndustryModelException
    {
        /// <summary>
        /// Имя атрибута (хэш-таблицы и пр) с некорректным значением
        /// </summary>
        public string AttributeName { get; private set; }

        /// <summary>
        /// Значение атрибута, которое провалидировать не получалось
        /// </summary>
        public string InvalidValue { get; private set; }

        /// <summary>
        /// C-tor
        /// </summary>
        /// <param name="attributeName">Имя атрибута, значением которого мы пытались получить значение</param>
        /// <param name="invalidValue">Значение атрибута, которое провалидировать не удалось</param>
        public InvalidAttributeValueException(string attributeName, string invalidValue)
            : base(string.Format(Properties.Resources.InvalidAttributeValueExceptionMessage, attributeName, invalidValue))
        {
            AttributeName = attributeName;
            InvalidValue = invalidValue;
        }
    }
}
