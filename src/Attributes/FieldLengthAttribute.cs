/*
 * Three validation attributes check the length of a value's trimmed text against a lower bound, an
 * upper bound, or both. Each one turns the value into text with ToString, trims it, and compares
 * the character count with bounds fixed in its constructor. A null value passes, and so does any
 * value when a bound is zero or negative. When validation fails, FormatErrorMessage builds the
 * message from an optional field name that takes the place of the member name it is given.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace IxvoLio.Abp.Common.Attributes;

/// <summary>
///     字符串长度
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
public class StringLengthAttribute : ValidationAttribute
{
    /// <summary>
    /// When this is not blank, it replaces the member name in the error message.
    /// </summary>
    private readonly string _fieldName;
    private int _maxLength;
    private int _minLength;

    /// <summary>
    /// Arguments may arrive in either order; they are put in ascending order here.
    /// </summary>
    public StringLengthAttribute(int minLength, int maxLength, string fieldName = "")
    {
        // For example, (10, 3) gives a minimum of 3 and a maximum of 10.
        _maxLength = Math.Max(minLength, maxLength);
        _minLength = Math.Min(minLength, maxLength);
        _fieldName = fieldName;
    }

    public override bool IsValid(object value)
    {
        // Null counts as valid, so this attribute never rejects a missing value.
        if (value is null) return true;


        //参数不大于0，不作限制
        if (_minLength <= 0 || _maxLength <= 0)
            return true;

        //当最小大于最大时，重新排序
        if (_maxLength < _minLength)
        {
            // The constructor has already put the bounds in order, so this swap finds nothing
            // to do.
            _maxLength -= _minLength;
            _minLength += _maxLength;
            _maxLength = _minLength - _maxLength;
        }

        // Non-string values are measured by their text, so the int 12345 has a length of 5; "  ab
        // " trims to a length of 2.
        var text = value.ToString().Trim();

        // Both bounds are inclusive: with (3, 10), lengths 3 and 10 pass while lengths 2 and 11
        // fail.
        return text.Length >= _minLength &&
               text.Length <= _maxLength;
    }

    /// <summary>
    /// The built text is also stored in ErrorMessage, so that property holds the most recent
    /// message.
    /// </summary>
    public override string FormatErrorMessage(string name)
    {
        /*
         * 验证的时候可能验证值是单个字段
         * 传入的name可能会返回变量名，所以需要判断是否存在字段名，直接使用
         */
        if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

        // The constructor put the bounds in ascending order, so they are shown that way.
        ErrorMessage = $"{name}长度验证失败，长度在{_minLength}个到{_maxLength}个";
        return ErrorMessage;
    }
}

/// <summary>
///     字符串最大长度
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
public class StringMaxLengthAttribute : ValidationAttribute
{
    private readonly string _fieldName;
    private readonly int _maxLength;

    public StringMaxLengthAttribute(int maxLength, string fieldName = "")
    {
        _maxLength = maxLength;
        _fieldName = fieldName;
    }

    public override bool IsValid(object value)
    {
        if (value is null) return true;

        //参数不大于0，不作限制
        if (_maxLength <= 0)
            return true;

        // A string of only whitespace trims to length 0, so it passes any positive maximum.
        var text = value.ToString().Trim().TrimEnd();
        return text.Length <= _maxLength;
    }

    public override string FormatErrorMessage(string name)
    {
        /*
         * 验证的时候可能验证值是单个字段
         * 传入的name可能会返回变量名，所以需要判断是否存在字段名，直接使用
         */
        if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

        ErrorMessage = $"{name}长度验证失败，不超过{_maxLength}个";
        return ErrorMessage;
    }
}

/// <summary>
///     字符串最小长度
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
public class StringMinLengthAttribute : ValidationAttribute
{
    private readonly string _fieldName;
    private readonly int _minLength;

    public StringMinLengthAttribute(int minLength, string fieldName = "")
    {
        _minLength = minLength;
        _fieldName = fieldName;
    }

    public override bool IsValid(object value)
    {
        if (value is null) return true;

        //参数不大于0，不作限制
        if (_minLength <= 0)
            return true;

        // A string of only whitespace trims to length 0, so it fails any positive minimum.
        var text = value.ToString().Trim().TrimEnd();
        return text.Length >= _minLength;
    }

    public override string FormatErrorMessage(string name)
    {
        /*
         * 验证的时候可能验证值是单个字段
         * 传入的name可能会返回变量名，所以需要判断是否存在字段名，直接使用
         */
        if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

        ErrorMessage = $"{name}长度验证失败，至少{_minLength}个";
        return ErrorMessage;
    }
}
