using System;
using System.ComponentModel.DataAnnotations;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// 数值型字段必须大于Min并且小于Max（包括）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class BetweenAndAttribute : ValidationAttribute
    {
        private long _min;
        private long _max;
        private readonly string _fieldName;
        public BetweenAndAttribute(long min, long max, string fieldName = "")
        {
            // Reversed bounds are put in order here, so IsValid never has to change the fields.
            _min = Math.Min(min, max);
            _max = Math.Max(min, max);
            _fieldName = fieldName;
        }

        /// <summary>/// 数值型字段必须大于Min并且小于Max（包括）/// </summary>
        public override bool IsValid(object value)
        {
            // null fails, as for Min and Max.
            if (value == null) return false;

            // The constructor has already put the bounds in order, e.g. min 10, max 1 becomes
            // min 1, max 10, so this swap finds nothing to do.
            if (_max < _min)
            {
                _max -= _min;
                _min += _max;
                _max = _min - _max;
            }

            // Text that is not a number, such as "abc", counts as 0, so it passes whenever the
            // range contains 0. Fractions count, so 5.5 fails with max 5.
            var num = decimal.TryParse(value.ToString(), out var r) ? r : 0;

            return num >= _min && num <= _max;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败，数值必须介于{_min}和{_max}之间！";

            return ErrorMessage;
        }
    }
}
