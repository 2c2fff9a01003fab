using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// 集合必须介于 Min 和 Max（包括）之间
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class ArryLengthAttribute : ValidationAttribute
    {
        private int _maxLength;
        private int _minLength;
        private readonly string _fieldName;
        public ArryLengthAttribute(int minLength, int maxLength, string fieldName = "")
        {
            // Reversed bounds are put in order here, so IsValid never has to change the fields.
            _minLength = Math.Min(minLength, maxLength);
            _maxLength = Math.Max(minLength, maxLength);
            _fieldName = fieldName;
        }

        /// <summary>集合必须介于 Min 和 Max（包括）之间</summary>
        public override bool IsValid(object value)
        {
            // null is invalid here, unlike ArryMinLength and ArryMaxLength, which accept it.
            if (value == null) return false;

            // A zero or negative bound disables the check.
            if (_maxLength <= 0 || _minLength <= 0) return true;

            // The constructor has already put the bounds in order, e.g. min 5, max 2 becomes min
            // 2, max 5, so this swap finds nothing to do.
            if (_maxLength < _minLength)
            {
                _maxLength -= _minLength;
                _minLength += _maxLength;
                _maxLength = _minLength - _maxLength;
            }

            var count = (value as System.Collections.IEnumerable).Cast<object>().Count();

            return count >= _minLength && count <= _maxLength;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败,集合长度必须在{_minLength}个到{_maxLength}个之间！";

            return ErrorMessage;
        }
    }
}
