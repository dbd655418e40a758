// Stand-in for the maker's ORM (Lorrenia.Windows.Common): property validations that an entity
// reports through IDataErrorInfo.
using System;
using System.Text.RegularExpressions;

namespace Lorrenia.Windows.Common
{
    public abstract class ValidationBase
    {
        protected ValidationBase(string propertyName, string messageFormat)
        {
            this.PropertyName = propertyName;
            this.MessageFormat = messageFormat;
        }

        public string PropertyName { get; }
        public string MessageFormat { get; }

        /// <summary>
        /// Returns the error text, or null when the value is valid.
        /// </summary>
        internal abstract string Validate(object entity, object value, string displayName);
    }

    /// <summary>
    /// {0} = display name, {1} = minimum, {2} = maximum length. A null text counts as empty.
    /// </summary>
    public class StringLengthValidation : ValidationBase
    {
        public StringLengthValidation(string propertyName, int minLength, int maxLength, string messageFormat = "{0}的长度应为{1}到{2}个字符")
            : base(propertyName, messageFormat)
        {
            this.MinLength = minLength;
            this.MaxLength = maxLength;
        }

        public int MinLength { get; }
        public int MaxLength { get; }

        internal override string Validate(object entity, object value, string displayName)
        {
            int length = (value as string ?? string.Empty).Length;
            return length < this.MinLength || length > this.MaxLength ? string.Format(this.MessageFormat, displayName, this.MinLength, this.MaxLength) : null;
        }
    }

    public class RegexValidation : ValidationBase
    {
        public RegexValidation(string propertyName, string pattern, string messageFormat)
            : base(propertyName, messageFormat)
        {
            this.Pattern = new Regex(pattern);
        }

        public Regex Pattern { get; }

        internal override string Validate(object entity, object value, string displayName)
        {
            return this.Pattern.IsMatch(value as string ?? string.Empty) ? null : string.Format(this.MessageFormat, displayName);
        }
    }

    internal class DelegateValidation<T> : ValidationBase
    {
        private readonly Func<T, string> _Validator;

        public DelegateValidation(Func<T, string> validator, string propertyName) : base(propertyName, null)
        {
            this._Validator = validator;
        }

        internal override string Validate(object entity, object value, string displayName) => this._Validator((T)entity);
    }
}
