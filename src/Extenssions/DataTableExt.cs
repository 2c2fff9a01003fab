/*
 * Maps the rows of a DataTable onto new instances of a class. Writable properties are matched to
 * columns either by property name or by the Description of a chosen attribute, and each cell is
 * converted through TypeConvert.To. DBNull cells are skipped, so the property keeps whatever the
 * constructor gave it. A third method turns each row into a dictionary from column name to cell
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using IxvoLio.Abp.Common.Extenssions.ConvertType;

namespace IxvoLio.Abp.Common.Extenssions
{
    /// <summary>
    /// DataTable扩展
    /// </summary>
    public static class DataTableExt
    {
        #region DataTable to  object/List<object> 扩展方法

        /// <summary>
        /// DataTable转List实体
        /// </summary>
        /// <typeparam name="T">List内实体</typeparam>
        /// <param name="dt">datatable</param>
        /// <returns>返回实体列表</returns>

        public static List<T> ToObjList<T>(this DataTable dt) where T : class, new()
        {
            // The property list is read once and reused for every row.
            var proInfos = typeof(T).GetProperties();

            var lst = new List<T>(dt.Rows.Count);
            foreach (DataRow row in dt.Rows)
            {
                var obj = new T();

                foreach (var proInfo in proInfos)
                {
                    // Read-only properties, and properties with no column of the same name, are
                    // left as the constructor set them.
                    if (proInfo.CanWrite && dt.Columns.Contains(proInfo.Name))
                    {
                        var value = row[proInfo.Name];

                        if (value != DBNull.Value)
                        {
                            // Converts the cell's stored type to the property type, e.g. a string
                            // cell "12" becomes an int 12 for an int property.
                            var converValue = TypeConvert.To(value, proInfo.PropertyType);
                            proInfo.SetValue(obj, converValue, null);
                        }
                    }
                }
                lst.Add(obj);
            }
            return lst;
        }

        /// <summary>
        /// DataTable转List实体
        /// </summary>
        /// <typeparam name="T">List内实体</typeparam>
        /// <param name="dt">datatable</param>
        /// <param name="ignore">忽略未标注特性的属性</param>
        /// <returns>返回实体列表</returns>
        public static List<T> ToObjList<T, Attr>(this DataTable dt, bool ignore = true) where T : class, new() where Attr : DescriptionAttribute
        {
            var proInfos = typeof(T).GetProperties();

            var lst = new List<T>(dt.Rows.Count);
            foreach (DataRow row in dt.Rows)
            {
                var obj = new T();

                foreach (var proInfo in proInfos)
                {
                    if (proInfo.CanWrite)
                    {
                        var attr = proInfo.GetCustomAttribute<Attr>();

                        // The value stays null when no column matches, and the null check below
                        // then leaves the property unset.
                        object value = null;

                        // With the attribute present, only its Description names the column and
                        // the property name is never tried. Without it, a property is filled by
                        // its own name only when ignore is false. The default true leaves such
                        // properties unset.
                        if (attr != null)
                        {
                            if (dt.Columns.Contains(attr.Description)) value = row[attr.Description];
                        }
                        else if (!ignore && dt.Columns.Contains(proInfo.Name))
                            value = row[proInfo.Name];

                        if (value != null && value != DBNull.Value)
                        {
                            var converValue = TypeConvert.To(value, proInfo.PropertyType);
                            proInfo.SetValue(obj, converValue, null);
                        }
                    }
                }
                lst.Add(obj);
            }
            return lst;
        }

        /// <summary>
        /// Datatable转可枚举键值对
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static IEnumerable<Dictionary<string, object>> ToDictionary(this DataTable dt)
        {
            var lst = new List<Dictionary<string, object>>(dt.Rows.Count);
            foreach (DataRow row in dt.Rows)
            {
                var dic = new Dictionary<string, object>(dt.Columns.Count);
                foreach (DataColumn dc in dt.Columns)
                {
                    // Every cell becomes its ToString text, so a DBNull cell gives an empty string
                    // and numbers lose their type.
                    dic.TryAdd(dc.ColumnName, row[dc.ColumnName].ToString());
                }
                lst.Add(dic);
            }
            return lst;
        }
        #endregion
    }
}
