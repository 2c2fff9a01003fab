/*
 * Validation attribute that matches a value's ToString text against a regular expression given at
 * construction. Null values pass, and so does everything when the pattern is blank.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// 正则验证
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class RegularAttribute : ValidationAttribute
    {
        private readonly string _regular;
        private readonly string _fieldName;
        public RegularAttribute(string regular, string fieldName = "")
        {
            _regular = regular;
            _fieldName = fieldName;
        }

        /// <summary>
        /// 正则验证
        /// </summary>
        public override bool IsValid(object value)
        {
            if (value == null) return true;

            if (string.IsNullOrWhiteSpace(_regular)) return true;

            // The Regex is built on each call, so an invalid pattern surfaces as an exception
            // during validation rather than at construction.
            var regex = new Regex(_regular);

            // IsMatch finds the pattern anywhere in the text, so "\d+" passes "a1". A pattern such
            // as "^\d+$" is needed to require digits only.
            return regex.IsMatch(value.ToString());
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}正则表达式验证失败";

            return ErrorMessage;
        }
    }
}
