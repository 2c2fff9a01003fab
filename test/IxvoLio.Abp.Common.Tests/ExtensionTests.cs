/*
 * Tests the extension methods that convert values, map DataTable rows to objects or dictionaries
 * and back, turn Unix seconds into dates and read enum descriptions. Person's Age defaults to -1
 * so an unmapped column stays visible, and Color leaves Blue without a description to show how
 * undescribed members are handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using IxvoLio.Abp.Common.Extenssions;
using IxvoLio.Abp.Common.Extenssions.ConvertType;
using Xunit;

namespace IxvoLio.Abp.Common.Tests;

public class ExtensionTests
{
    /// <summary>
    /// The class description becomes the table name when mapping by DescriptionAttribute.
    /// </summary>
    [Description("人员")]
    public class Person
    {
        [Description("姓名")] public string Name { get; set; }
        public int Age { get; set; } = -1;
    }

    enum Color { [Description("红")] Red = 1, [Description("绿")] Green = 2, Blue = 3 }

    static DataTable Table(params string[] columns)
    {
        var dt = new DataTable();
        // Columns added by name are string-typed, so values such as "30" must be converted to int
        // when mapped.
        foreach (var column in columns) dt.Columns.Add(column);
        return dt;
    }

    [Fact]
    public void TypeConvert_to()
    {
        Assert.Equal(1.5m, TypeConvert.To("1.5", typeof(decimal)));
        // Both 2.0 and 2 map to the enum member whose underlying value is 2.
        Assert.Equal(Color.Green, TypeConvert.To(2.0, typeof(Color)));
        Assert.Equal(Color.Green, TypeConvert.To(2, typeof(Color)));
        Assert.Equal(5L, TypeConvert.To(5, typeof(long)));
        // Null converts to null even for a value type.
        Assert.Null(TypeConvert.To(null, typeof(int)));
    }

    [Fact]
    public void DataTable_to_objects_by_column_name()
    {
        var dt = Table("Name", "Age");
        dt.Rows.Add("张三", "30");
        dt.Rows.Add("李四", DBNull.Value);

        var people = dt.ToObjList<Person>();

        // The DBNull cell leaves Age at its -1 default rather than zeroing it.
        Assert.Equal(new[] { ("张三", 30), ("李四", -1) }, people.Select(p => (p.Name, p.Age)));
    }

    [Fact]
    public void DataTable_to_objects_by_description()
    {
        var dt = Table("姓名", "Age");
        dt.Rows.Add("张三", "30");

        // Only Name's description matches a column; Age has none, so by default it is skipped and
        // stays -1, while ignore: false falls back to the property name and reads 30.
        Assert.Equal(("张三", -1), dt.ToObjList<Person, DescriptionAttribute>().Select(p => (p.Name, p.Age)).Single());
        Assert.Equal(("张三", 30), dt.ToObjList<Person, DescriptionAttribute>(ignore: false).Select(p => (p.Name, p.Age)).Single());
    }

    [Fact]
    public void DataTable_to_dictionaries()
    {
        var dt = new DataTable();
        dt.Columns.Add("Name");
        dt.Columns.Add("Age", typeof(int));
        dt.Rows.Add("张三", DBNull.Value);

        var row = dt.ToDictionary().Single();

        // A DBNull cell in an int column comes back as an empty string, not DBNull or null.
        Assert.Equal(new Dictionary<string, object> { ["Name"] = "张三", ["Age"] = "" }, row);
    }

    [Fact]
    public void Objects_to_table_and_back()
    {
        var people = new List<Person> { new() { Name = "张三", Age = 30 } };

        var dt = people.ToTable();
        // Columns follow the property declaration order.
        Assert.Equal(new[] { "Name", "Age" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(30, dt.ToObjList<Person>().Single().Age);

        var described = people.ToTable<Person, DescriptionAttribute>();
        Assert.Equal("人员", described.TableName);
        Assert.Equal(new object[] { "张三" }, described.Rows[0].ItemArray);
        // With ignore: false, Age is included and stored as the string "30".
        Assert.Equal(new object[] { "张三", "30" }, people.ToTable<Person, DescriptionAttribute>(ignore: false).Rows[0].ItemArray);
    }

    [Fact]
    public void Dictionaries_to_table()
    {
        var dt = new[] { new Dictionary<string, object> { ["a"] = 1, ["b"] = "x" }, new Dictionary<string, object> { ["b"] = "y" } }.ToTable();

        Assert.Equal(new object[] { "1", "x" }, dt.Rows[0].ItemArray);
        // Columns are the union of all keys; the int 1 is stored as "1", and a missing key leaves
        // DBNull.
        Assert.Equal(new object[] { DBNull.Value, "y" }, dt.Rows[1].ItemArray);
    }

    [Fact]
    public void Unix_time_counts_from_utc_epoch_in_any_zone()
    {
        var zone = Environment.GetEnvironmentVariable("TZ");
        try
        {
            // .NET on Unix reads the local zone from TZ; clearing the cache makes
            // TimeZoneInfo.Local pick up the +8 hour zone, and the finally block restores both for
            // other tests.
            Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
            TimeZoneInfo.ClearCachedData();

            // 86400 seconds is one day, so whatever Kind is returned, the instant must be midnight
            // on 1970-01-02 UTC, not shifted by eight hours.
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), 86400L.ToDateTime().ToUniversalTime());
            // Now is read before UtcNow, so a correct result is 0 or -1; a zone error would be off
            // by 28,800.
            Assert.InRange(DateTime.Now.ToTimeStamp() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 0);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void Enum_descriptions()
    {
        Assert.Equal("红", Color.Red.GetDesc());
        Assert.Equal("", Color.Blue.GetDesc());
        // Called on any member, Desc maps every described value of the enum to its text; Blue is
        // left out.
        Assert.Equal(new Dictionary<int, string> { [1] = "红", [2] = "绿" }, Color.Blue.Desc());

        IEnumerable<DescriptionAttribute> attrs = null;
        Color.Blue.Desc<DescriptionAttribute>(a => attrs = a);
        Assert.Equal(new[] { "红", "绿" }, attrs.Select(a => a.Description));

        var pairs = new List<(object, string)>();
        // The callback runs once per described member, in declaration order.
        Color.Blue.AttrDic<DescriptionAttribute>((value, attr) => pairs.Add((value, attr.Description)));
        Assert.Equal(new List<(object, string)> { (Color.Red, "红"), (Color.Green, "绿") }, pairs);
    }
}
