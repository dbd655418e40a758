/*
 * Holds program parameters in static typed field collections and exposes the stored database
 * version byte as DBVersion. AddOrLoadParameters loads the byte fields and copies the entry with
 * Id 1 into DBVersion. SaveVersion writes DBVersion back into that entry and saves the byte
 * collection; it finds an entry to update only if the collection already holds one with Id 1.
 */
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    #region 参数定义表
    public static class ProgramSettings
    {
        #region 参数定义
        /// <summary>
        /// Static property initializers run before this body, so each collection already exists
        /// when it is cast and given Initialize(EEntityMode.Normal).
        /// </summary>
        static ProgramSettings()
        {
            ((ReadonlyCollection<BooleanField>)BooleanFields).Initialize(EEntityMode.Normal);
            ((ReadonlyCollection<ByteField>)ByteFields).Initialize(EEntityMode.Normal);
            ((ReadonlyCollection<DateTimeField>)DateTimeFields).Initialize(EEntityMode.Normal);
            ((ReadonlyCollection<IntegerField>)IntegerFields).Initialize(EEntityMode.Normal);
            ((ReadonlyCollection<SingleField>)SingleFields).Initialize(EEntityMode.Normal);
            ((ReadonlyCollection<StringField>)StringFields).Initialize(EEntityMode.Normal);
        }

        static EditableCollection<BooleanField> BooleanFields { get; } = new EditableCollection<BooleanField>();
        static EditableCollection<ByteField> ByteFields { get; } = new EditableCollection<ByteField>();
        static EditableCollection<SingleField> SingleFields { get; } = new EditableCollection<SingleField>();
        static EditableCollection<IntegerField> IntegerFields { get; } = new EditableCollection<IntegerField>();
        static EditableCollection<DateTimeField> DateTimeFields { get; } = new EditableCollection<DateTimeField>();
        static EditableCollection<StringField> StringFields { get; } = new EditableCollection<StringField>();
        #endregion

        public static byte DBVersion
        {
            get;
            set;
        }

        /// <summary>
        /// 添加或加载参数的值
        /// </summary>
        public static void AddOrLoadParameters()
        {
            //系统参数
            ByteFields.LoadSync();
            foreach (var item in ByteFields)
            {
                // If there is no entry with Id 1, DBVersion keeps its previous value (0 at start);
                // if there are several, the last one wins.
                if (item.Id == 1)
                    DBVersion = item.Value;
            }
        }

        /// <summary>
        /// 更新参数的值
        /// </summary>
        /// <returns></returns>
        public static bool SaveParameters()
        {
            return true;
        }

        /// <summary>
        /// 更新版本号的值
        /// </summary>
        /// <returns></returns>
        public static bool SaveVersion()
        {
            var saved = false;
            foreach (var item in ByteFields)
            {
                // Only the first entry with Id 1 is updated; the break stops the scan once it has
                // been written.
                if (item.Id == 1)
                {
                    item.Value = DBVersion;
                    saved = true;
                }
                if (saved) break;
            }

            // saved is replaced by the save outcome, so the return value reflects
            // SaveSync().Check() even when no entry with Id 1 was found.
            saved = ByteFields.SaveSync().Check();
            return saved;
        }
    }
    #endregion
}
