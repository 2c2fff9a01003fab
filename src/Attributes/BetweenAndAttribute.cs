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
            _min = min;
            _max = max;
            _fieldName = fieldName;
        }

        /// <summary>/// 数值型字段必须大于Min并且小于Max（包括）/// </summary>
        public override bool IsValid(object value)
        {
            // Reversed bounds are swapped in place, e.g. min 10, max 1 becomes min 1, max 10. The
            // swap persists on this instance.
            if (_max < _min)
            {
                _max -= _min;
                _min += _max;
                _max = _min - _max;
            }

            // Text that is not a whole long, such as "1.5" or "abc", counts as 0, so it passes
            // whenever the range contains 0.
            var num = long.TryParse(value.ToString(), out var r) ? r : 0;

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
