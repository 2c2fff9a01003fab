/*
 * Reads attributes placed on enum members through reflection. Each method uses the given value
 * only to find its enum type. It then walks every member from Enum.GetValues, looks up each
 * member's field by name and reads the wanted attribute, skipping members that lack it. Results
 * come back as a single description, an int-to-description dictionary, a list handed to a
 * callback, or one callback per member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace IxvoLio.Abp.Common.Extenssions
{
    /// <summary>
    /// 枚举扩展类
    /// </summary>
    public static class EnumExt
    {
        #region 枚举值转换

        #region Desc -> 枚举描述

        /// <summary>
        /// 根据枚举返回注解的内容
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDesc(this Enum value)
        {
            // ToString gives the member name for a defined value. For an undefined value such as
            // (Color)99 it gives the number, no field is found and the result is an empty string.
            var vField = value.GetType().GetField(value.ToString());
            if (vField != null)
            {
                var attr = vField.GetCustomAttribute<DescriptionAttribute>();
                if (attr != null)
                {
                    return attr.Description;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 枚举值描述集合
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Dictionary<int, string> Desc(this Enum value)
        {
            // An enum with no members yields an empty array, and the method then returns null
            // rather than an empty dictionary.
            var enumarr = Enum.GetValues(value.GetType());
            if (enumarr != null && enumarr.Length > 0)
            {
                var dic = new Dictionary<int, string>(enumarr.Length);

                foreach (var val in enumarr)
                {
                    var vField = val.GetType().GetField(val.ToString());
                    if (vField != null)
                    {
                        var attr = vField.GetCustomAttribute<DescriptionAttribute>();
                        if (attr != null)
                        {
                            // Keys are the members' numeric values, e.g. Active = 1 marked
                            // [Description("on")] adds 1 → "on".
                            dic.Add(Convert.ToInt32(val), attr.Description);
                        }
                    }
                }
                return dic;
            }
            return null;
        }

        /// <summary>
        /// 枚举键值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="action"></param>
        public static void Desc<Attr>(this Enum value, Action<IEnumerable<Attr>> action) where Attr : Attribute
        {
            var enumarr = Enum.GetValues(value.GetType());
            if (enumarr != null && enumarr.Length > 0)
            {
                var lst = new List<Attr>(enumarr.Length);

                foreach (var model in enumarr)
                {
                    var vField = model.GetType().GetField(model.ToString());
                    if (vField != null)
                    {
                        var attr = vField.GetCustomAttribute<Attr>();
                        if (attr != null)
                        {
                            lst.Add(attr);
                        }
                    }
                }
                // The callback runs once with the attributes found, in Enum.GetValues order, which
                // sorts by numeric value. It gets an empty list when no member carries the
                // attribute and is not called at all for an enum with no members.
                action.Invoke(lst);
            }
        }

        public static void AttrDic<Attr>(this Enum value, Action<object, Attr> actHandler) where Attr : Attribute
        {
            var enumarr = Enum.GetValues(value.GetType());
            if (enumarr != null && enumarr.Length > 0)
            {
                foreach (var model in enumarr)
                {
                    var vField = model.GetType().GetField(model.ToString());
                    if (vField != null)
                    {
                        var attr = vField.GetCustomAttribute<Attr>();
                        if (attr != null)
                        {
                            // The member arrives boxed as its enum type, e.g. Color.Red, together
                            // with its attribute. Members without the attribute get no call.
                            actHandler(model, attr);
                        }
                    }
                }
            }
        }

        #endregion Desc -> 枚举描述

        #endregion 枚举值转换
    }
}
