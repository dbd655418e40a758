/*
 * Validates a block size and its unit code, read together from a WPF binding group, so the size is
 * positive and at most 10 MB in whichever unit is chosen. Unit codes 0, 1 and 2 select a cap in
 * bytes, KB or MB.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace C_Client {
    class MaxFileBlockSizeGroupRule : ValidationRule {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            BindingGroup bindingGroup = value as BindingGroup;
            if (bindingGroup.Items.Count == 0)
                return ValidationResult.ValidResult;
            // Only the first bound item is checked, and if either property cannot be read the
            // group passes.
            if (
                !bindingGroup.TryGetValue(bindingGroup.Items[0], "MaxFileBlockSize", out object maxFileBlockSize) ||
                !bindingGroup.TryGetValue(bindingGroup.Items[0], "MaxFileBlockSizeUnit", out object maxFileBlockSizeUnit)
            )
                return ValidationResult.ValidResult;
            if (!(maxFileBlockSize is int) || !(maxFileBlockSizeUnit is int))
                return new ValidationResult(false, "!(maxFileBlockSize is int) || !(maxFileBlockSizeUnit is int)");
            int int_maxFileBlockSize = (int)maxFileBlockSize, int_maxFileBlockSizeUnit = (int)maxFileBlockSizeUnit;
            if (int_maxFileBlockSize <= 0)
                return new ValidationResult(false, "块大小必须为正整数！");
            // Each cap is the same 10485760 bytes. For example, with unit 1, a size of 10240
            // passes and 10241 fails.
            switch (int_maxFileBlockSizeUnit) {
                case 0:
                    if (int_maxFileBlockSize > 10 * 1024 * 1024)
                        return new ValidationResult(false, "最大不能超过 10485760 B！");
                    break;
                case 1:
                    if (int_maxFileBlockSize > 10 * 1024)
                        return new ValidationResult(false, "最大不能超过 10240 KB！");
                    break;
                case 2:
                    if (int_maxFileBlockSize > 10)
                        return new ValidationResult(false, "最大不能超过 10 MB！");
                    break;
                default:
                    // Any unit code other than 0, 1 or 2 fails validation.
                    return new ValidationResult(false, "未实现的文件块单位");
            }

            return ValidationResult.ValidResult;
        }
    }
}
