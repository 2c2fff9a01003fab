using System;
using System.ComponentModel.DataAnnotations;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// 数值型字段必须小于Max（包括）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class MaxAttribute : ValidationAttribute
    {
        private readonly long _max;
        private readonly string _fieldName;
        public MaxAttribute(long max, string fieldName = "")
        {
            _max = max;
            _fieldName = fieldName;
        }

        /// <summary>/// 数值型字段必须小于Max（包括）/// </summary>
        public override bool IsValid(object value)
        {
            // null fails, unlike ArryMaxLength.
            if (value == null) return false;

            // Text that is not a number counts as 0, so "abc" passes with max 10 but fails with
            // max -1. Fractions count, so 150.5 fails with max 150.
            var num = decimal.TryParse(value.ToString(), out var r) ? r : 0;

            return num <= _max;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败，不能大于{_max}";

            return ErrorMessage;
        }
    }
}
