/*
 * Validation attribute that passes a collection holding at least the given number of elements. A
 * null value passes here, unlike in ArryLengthAttribute, and a minimum of 0 or less turns the
 * check off. The failure message prefers the optional fieldName over the name the validator
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// 集合必须大于Min（包括）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class ArryMinLengthAttribute : ValidationAttribute
    {
        private readonly int _minLength;
        private readonly string _fieldName;
        public ArryMinLengthAttribute(int minLength, string fieldName = "")
        {
            _minLength = minLength;
            _fieldName = fieldName;
        }

        /// <summary>/// 集合必须大于Min（包括）/// </summary>
        public override bool IsValid(object value)
        {
            if (value == null) return true;

            if (_minLength <= 0) return true;

            // Counts by enumerating every element. With min 2, a list of 1 fails and a list of 2
            // passes.
            var count = (value as System.Collections.IEnumerable).Cast<object>().Count();

            return count >= _minLength;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败,集合长度至少{_minLength}个！";

            return ErrorMessage;
        }
    }
}
