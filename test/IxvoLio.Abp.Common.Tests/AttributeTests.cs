/*
 * Exercises the library's validation attributes the way ABP runs them: each small model class
 * starts with property values that break its attribute, the test compares the exact messages in
 * property order, then sets passing values (often the boundary itself) and expects none. Errors is
 * the shared entry point for every check, and File builds upload content of a chosen size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using IxvoLio.Abp.Common.Attributes;
using Volo.Abp.Content;
using Xunit;
using StringLen = IxvoLio.Abp.Common.Attributes.StringLengthAttribute;

namespace IxvoLio.Abp.Common.Tests;

public class AttributeTests
{
    // Validates as ABP does: every property, each message from FormatErrorMessage.
    static string[] Errors(object model)
    {
        var results = new List<ValidationResult>();
        // The final true makes the validator run every attribute; with false it evaluates only
        // RequiredAttribute, and none of these custom attributes would run.
        Validator.TryValidateObject(model, new ValidationContext(model), results, true);
        // The expected arrays are written in declaration order, so each test depends on the
        // validator reporting properties in that order.
        return results.Select(r => r.ErrorMessage).ToArray();
    }

    /// <summary>
    /// The stream is zero-filled; only its byte count matters to the file attributes under test.
    /// </summary>
    static IRemoteStreamContent File(long bytes) => new RemoteStreamContent(new MemoryStream(new byte[bytes]));

    /// <summary>
    /// Lists of strings and ints and arrays of long and Guid show that the count checks accept any
    /// element type, not only strings.
    /// </summary>
    class Sizes
    {
        [ArryLength(1, 2)] public List<string> A { get; set; } = new() { "x", "y", "z" };
        [ArryMinLength(2)] public List<string> B { get; set; } = new() { "x" };
        [ArryMaxLength(2)] public List<string> C { get; set; } = new() { "x", "y", "z" };
        [ArryLength(1, 2)] public List<int> D { get; set; } = new() { 1, 2, 3 };
        [ArryMinLength(2)] public long[] E { get; set; } = { 1 };
        [ArryMaxLength(2)] public Guid[] F { get; set; } = new Guid[3];
    }

    [Fact]
    public void Collection_sizes()
    {
        var model = new Sizes();
        // With no display name given, each message starts with the property name.
        Assert.Equal(new[] { "A验证失败,集合长度必须在1个到2个之间！", "B验证失败,集合长度至少2个！", "C验证失败,集合长度不能超过2！",
            "D验证失败,集合长度必须在1个到2个之间！", "E验证失败,集合长度至少2个！", "F验证失败,集合长度不能超过2！" }, Errors(model));

        // Exactly two items pass all three limits, so both ends of each range are inclusive.
        model.A = model.B = model.C = new() { "x", "y" };
        model.D = new() { 1, 2 }; model.E = new long[] { 1, 2 }; model.F = new Guid[2];
        Assert.Empty(Errors(model));
    }

    class Numbers
    {
        [Min(1)] public int A { get; set; }
        [Max(10)] public long B { get; set; } = 11;
        /// <summary>
        /// The third argument replaces the property name in the message, so C reports as 数量.
        /// </summary>
        [BetweenAnd(1, 5, "数量")] public int C { get; set; } = 6;
        [Max(100)] public decimal D { get; set; } = 150.5m;
        [BetweenAnd(-5, 5)] public double E { get; set; } = 5.5;
    }

    [Fact]
    public void Numbers_bounds()
    {
        var model = new Numbers();
        Assert.Equal(new[] { "A验证失败，不能小于1", "B验证失败，不能大于10", "数量验证失败，数值必须介于1和5之间！",
            "D验证失败，不能大于100", "E验证失败，数值必须介于-5和5之间！" }, Errors(model));

        // 1, 10 and 5 sit exactly on their bounds and pass, so Min, Max and BetweenAnd are
        // inclusive.
        model.A = 1; model.B = 10; model.C = 5; model.D = 99.5m; model.E = -4.5;
        Assert.Empty(Errors(model));
    }

    class Strings
    {
        [StringLen(2, 4)] public string A { get; set; } = "abcde";
        [StringMinLength(3)] public string B { get; set; } = "  ab ";
        [StringMaxLength(2)] public string C { get; set; } = "abc";
    }

    [Fact]
    public void String_lengths_count_trimmed_text()
    {
        var model = new Strings();
        // B holds five characters but only two once trimmed, so it fails the minimum of 3.
        Assert.Equal(new[] { "A长度验证失败，长度在2个到4个", "B长度验证失败，至少3个", "C长度验证失败，不超过2个" }, Errors(model));

        // " abcd " and " ab " pass only because the surrounding spaces are not counted: 4 and 2
        // characters.
        model.A = " abcd "; model.B = "abc"; model.C = " ab ";
        Assert.Empty(Errors(model));
    }

    class Upload
    {
        [FileRequired] public IRemoteStreamContent A { get; set; } = File(0);
        [FileMaxLength(1)] public IRemoteStreamContent B { get; set; } = File(1024 * 1024 + 1);
    }

    [Fact]
    public void Files_required_and_max_megabytes()
    {
        var model = new Upload();
        Assert.Equal(new[] { "A验证失败,请上传文件！", "B验证失败,上传文件设置最大1MB" }, Errors(model));

        // A one-byte file satisfies FileRequired, while the zero-byte file above counts as
        // missing.
        model.A = File(1); model.B = File(1024 * 1024);
        Assert.Empty(Errors(model));
    }

    class Ids
    {
        /// <summary>
        /// The default value Guid.Empty counts as missing.
        /// </summary>
        [GuidRequired] public Guid A { get; set; }
        [Regular(@"^\d+$")] public string B { get; set; } = "12a";
    }

    [Fact]
    public void Guid_required_and_pattern()
    {
        var model = new Ids();
        Assert.Equal(new[] { "A验证失败,该字段必填！", "B正则表达式验证失败" }, Errors(model));

        model.A = Guid.NewGuid(); model.B = "123";
        Assert.Empty(Errors(model));
    }

    class Nulls
    {
        [ArryLength(1, 2)] public List<string> A { get; set; }
        [ArryMinLength(1)] public List<string> B { get; set; }
        [ArryMaxLength(1)] public List<string> C { get; set; }
        [Min(0)] public int? D { get; set; }
        [Max(0)] public int? E { get; set; }
        [StringLen(1, 2)] public string F { get; set; }
        [FileRequired] public IRemoteStreamContent G { get; set; }
        [FileMaxLength(1)] public IRemoteStreamContent H { get; set; }
        [GuidRequired] public Guid? I { get; set; }
        [Regular("x")] public string J { get; set; }
        [BetweenAnd(1, 5)] public int? K { get; set; }
    }

    [Fact]
    public void Null_passes_or_fails_as_each_attribute_says()
    {
        // Only the first letter of each message is compared, naming the property: a null fails
        // ArryLength, Min, Max, FileRequired, GuidRequired and BetweenAnd, but passes
        // ArryMinLength, ArryMaxLength, StringLen, FileMaxLength and Regular.
        Assert.Equal(new[] { "A", "D", "E", "G", "I", "K" }, Errors(new Nulls()).Select(m => m.Substring(0, 1)));
    }

    class Reversed
    {
        [ArryLength(3, 1)] public List<string> A { get; set; } = new() { "a", "b", "c", "d" };
        [BetweenAnd(10, 1)] public int B { get; set; } = 11;
        [StringLen(4, 2)] public string C { get; set; } = "abcde";
    }

    [Fact]
    public void Reversed_bounds_are_put_in_order()
    {
        var model = new Reversed();
        // The messages show the bounds swapped into 1 to 3, 1 to 10 and 2 to 4 before checking.
        Assert.Equal(new[] { "A验证失败,集合长度必须在1个到3个之间！", "B验证失败，数值必须介于1和10之间！", "C长度验证失败，长度在2个到4个" }, Errors(model));

        model.A = new() { "a", "b" }; model.B = 5; model.C = "abc";
        Assert.Empty(Errors(model));
    }

    class Unbounded
    {
        /// <summary>
        /// Three items lie within 0 to 5 anyway; B and C carry the cases that show the zero bound.
        /// </summary>
        [ArryLength(0, 5)] public List<string> Tags { get; set; } = new() { "a", "b", "c" };
        [ArryMaxLength(0)] public List<string> B { get; set; } = new() { "a", "b", "c" };
        /// <summary>
        /// Six characters would break a maximum of 2, yet this passes, so a zero bound disables the
        /// whole length check, not just the minimum.
        /// </summary>
        [StringLen(0, 2)] public string C { get; set; } = "abcdef";
    }

    [Fact]
    public void Zero_bound_means_no_limit()
    {
        Assert.Empty(Errors(new Unbounded()));
    }
}
