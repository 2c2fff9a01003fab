/*
 * Validation attribute that passes only when the value's text parses as a Guid other than
 * Guid.Empty. Because it works through ToString, it applies to Guid, nullable Guid and string
 * members alike.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// Guid必须不为空而且不为Guid.Empty
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class GuidRequiredAttribute : ValidationAttribute
    {
        private readonly string _fieldName;
        public GuidRequiredAttribute(string fieldName = "")
        {
            _fieldName = fieldName;
        }

        /// <summary>/// Guid必须不为空而且不为Guid.Empty/// </summary>
        public override bool IsValid(object value)
        {
            if (value == null) return false;

            // A string such as "not-a-guid" fails to parse. Guid.Empty parses but is rejected on
            // the next line.
            var flag = System.Guid.TryParse(value.ToString(), out var g);

            return flag && g != System.Guid.Empty;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败,该字段必填！";

            return ErrorMessage;
        }
    }
}
