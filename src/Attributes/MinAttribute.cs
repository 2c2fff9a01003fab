using System;
using System.ComponentModel.DataAnnotations;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// 数值型字段必须大于Min（包括）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class MinAttribute : ValidationAttribute
    {
        private readonly long _min;
        private readonly string _fieldName;
        public MinAttribute(long min, string fieldName = "")
        {
            _min = min;
            _fieldName = fieldName;
        }

        /// <summary>/// 数值型字段必须大于Min（包括）/// </summary>
        public override bool IsValid(object value)
        {
            // null fails, unlike ArryMinLength.
            if (value == null) return false;

            // Text that is not a number counts as 0, so "abc" fails with min 1 but passes with
            // min 0. Fractions count, so -1.5 fails with min -1.
            var num = decimal.TryParse(value.ToString(), out var r) ? r : 0;

            return num >= _min;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败，不能小于{_min}";

            return ErrorMessage;
        }
    }
}
