/*
 * Validation attribute that requires an uploaded IRemoteStreamContent to be present and to report
 * a length above zero. Its failure message asks for a file and names the field by fieldName when
 * that is not blank.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Content;

namespace IxvoLio.Abp.Common.Attributes
{
    /// <summary>
    /// 文件字段必须不为空并且长度大于0
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class FileRequiredAttribute : ValidationAttribute
    {
        private readonly string _fieldName;
        public FileRequiredAttribute(string fieldName = "")
        {
            _fieldName = fieldName;
        }

        /// <summary>/// 文件字段必须不为空并且长度大于0/// </summary>
        public override bool IsValid(object value)
        {
            if (value == null) return false;

            var size = (value as IRemoteStreamContent)!.ContentLength;

            // A null ContentLength fails as well as 0, so a stream of unknown length counts as
            // missing.
            return size > 0 && size != null;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败,请上传文件！";

            return ErrorMessage;
        }
    }
}
