/*
 * Builds a DataTable from a sequence of objects or of dictionaries, the reverse of the
 * DataTableExt mappings. Object rows get one column per public property, named either by the
 * property name or by the Description of a chosen attribute. Dictionary rows take their columns
 * from the keys of the first dictionary. Columns are added without a data type, so they hold
 * strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using Volo.Abp;

namespace IxvoLio.Abp.Common.Extenssions
{
    /// <summary>
    /// List扩展
    /// </summary>
    public static class ICollectionExt
    {
        public static DataTable ToTable<T>(this IEnumerable<T> lst) where T : class, new()
        {
            Check.NotNull(lst, nameof(lst));
            var type = typeof(T);
            var dt = new DataTable
            {
                TableName = type.Name
            };
            foreach (var property in type.GetProperties())
            {
                var columnName = property.Name;
                // A column added by name alone has string type, so an int 5 is later stored as
                // "5".
                dt.Columns.Add(columnName);
            }
            foreach (var t in lst)
            {
                var rowValue = dt.NewRow();
                var columns = dt.Columns;
                foreach (var property in t.GetType().GetProperties())
                {
                    var columnName = property.Name;
                    var value = property.GetValue(t);
                    // The name lookup finds a column because the columns were created from the
                    // same property names.
                    var index = columns.IndexOf(columnName);
                    rowValue[index] = value;
                }
                dt.Rows.Add(rowValue);
            }

            return dt;
        }

        public static DataTable ToTable<T, Attr>(this IEnumerable<T> lst, bool ignore = true) where T : class, new() where Attr : DescriptionAttribute
        {
            Check.NotNull(lst, nameof(lst));

            var type = typeof(T);

            // The table name comes from the attribute on the class itself when it is present, and
            // otherwise from the class name.
            var dt = new DataTable(type.GetCustomAttribute<Attr>()?.Description ?? type.Name);

            var dic = new Dictionary<string, Attr>();
            var listpropertyInfos = type.GetProperties();
            foreach (var pInfo in listpropertyInfos)
            {
                var attr = pInfo.GetCustomAttribute<Attr>();
                if (attr != null)
                {
                    // Descriptions must be distinct, because a repeated column name makes
                    // Columns.Add throw.
                    dt.Columns.Add(attr.Description);
                    // dic records which properties carry the attribute, so the row loop can find
                    // their column names again.
                    dic.TryAdd(pInfo.Name, attr);
                }
                else if (!ignore)
                {
                    dt.Columns.Add(pInfo.Name);
                }
            }

            foreach (var t in lst)
            {
                var rowValue = dt.NewRow();
                var columns = dt.Columns;
                foreach (var property in listpropertyInfos)
                {
                    var isdic = dic.TryGetValue(property.Name, out var attr);

                    // An attributed property writes to its Description column and any other
                    // property to its own name. With ignore true, unattributed properties have no
                    // column, and the checks below skip them before the missing index is used.
                    var columnName = (isdic && attr != null) ? attr.Description : property.Name;

                    var index = columns.IndexOf(columnName);

                    if (isdic)
                    {
                        rowValue[index] = property.GetValue(t);
                    }
                    else if (!ignore)
                    {
                        rowValue[index] = property.GetValue(t);
                    }
                }
                dt.Rows.Add(rowValue);
            }

            return dt;
        }

        public static DataTable ToTable(this IEnumerable<Dictionary<string, object>> dicList)
        {
            Check.NotNull(dicList, nameof(dicList));

            var dt = new DataTable();
            // Only the first dictionary defines the columns. An empty sequence gives a table with
            // no columns and no rows.
            foreach (var key in dicList.FirstOrDefault() ?? new Dictionary<string, object>())
            {
                dt.Columns.Add(key.Key);
            }

            foreach (var dic in dicList)
            {
                var dr = dt.NewRow();
                foreach (var item in dic)
                {
                    // Later dictionaries may use only keys that the first one has. A key that a
                    // dictionary lacks leaves that cell empty.
                    dr[item.Key] = item.Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
}
