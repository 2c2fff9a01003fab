/*
 * Validation attribute for an uploaded IRemoteStreamContent that passes when its ContentLength is
 * known and no larger than a limit given in megabytes. A null value passes, leaving presence to a
 * separate check such as FileRequiredAttribute.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Content;

namespace IxvoLio.Abp.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class FileMaxLengthAttribute : ValidationAttribute
    {
        private readonly long _maxSize;
        private readonly string _fieldName;
        public FileMaxLengthAttribute(long maxSize, string fieldName = "")
        {
            _maxSize = maxSize;
            _fieldName = fieldName;
        }

        /// <summary>/// 文件字段必须小于给定的Max大小（包括）/// </summary>
        public override bool IsValid(object value)
        {
            if (value == null) return true;

            var size = (value as IRemoteStreamContent)!.ContentLength;

            // The limit is in MB, so maxSize 2 allows up to 2 * 1024 * 1024 = 2097152 bytes. An
            // unknown (null) length fails.
            return size <= _maxSize * 1024 * 1024 && size != null;
        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(_fieldName)) name = _fieldName;

            ErrorMessage = $"{name}验证失败,上传文件设置最大{_maxSize}MB";

            return ErrorMessage;
        }
    }
}
