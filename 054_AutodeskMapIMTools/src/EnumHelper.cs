/*
 * Converts a raw value to a member of enum T only when that exact value is declared.
 */
using System;

namespace Autodesk.Map.IM.Tools
{
    /// <summary>
    /// 枚举帮助类
    /// </summary>
    public static class EnumHelper
    {
        #region 转换 #TryGetEnum

        /// <summary>
        /// 将指定类型的值转换为枚举
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="value"></param>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public static bool TryGetEnum<T, U>(U value, out T enumValue)
        {
            Type type = typeof(T);
            // T is checked at run time because the method has no enum constraint.
            if (!type.IsEnum)
            {
                throw new InvalidOperationException("Generic type is not an enum");
            }
            // U must match the enum's underlying type or Enum.IsDefined throws. Undeclared flag
            // combinations return false.
            if (Enum.IsDefined(type, value))
            {
                enumValue = (T)Enum.ToObject(type, value);
                return true;
            }
            // With Color { Red = 1 }, value 1 gives Color.Red and true; 5 gives default(Color),
            // which is 0, and false.
            enumValue = default;
            return false;
        }
        #endregion
    }
}
