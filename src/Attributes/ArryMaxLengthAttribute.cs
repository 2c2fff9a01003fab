/*
 * Validation attribute that passes a collection whose element count is at most the given maximum.
 * A null value passes, so presence must be checked elsewhere. The failure message names the field
 * by the optional fieldName when it is not blank, and otherwise by the name the validator
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// 集合必须小于Max（包括）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class ArryMaxLengthAttribute : ValidationAttribute
    {
        private readonly int _maxLength;
        private readonly string _fieldName;
        public ArryMaxLengthAttribute(int maxLength, string fieldName = "")
        {
            _maxLength = maxLength;
            _fieldName = fieldName;
        }

        /// <summary>集合必须小于Max（包括）</summary>
        public override bool IsValid(object value)
        {
            if (value == null) return true;

            // A maximum of 0 or less turns the check off, so any count passes.
            if (_maxLength <= 0) return true;

            // Enumerates the whole value to count it. A string counts its characters, so "abcd"
            // fails with max 3.
            var count = (value as System.Collections.IEnumerable).Cast<object>().Count();

            return count <= _maxLength;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败,集合长度不能超过{_maxLength}！";

            return ErrorMessage;
        }
    }
}
