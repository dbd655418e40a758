/*
 * Keeps the program's settings in six typed collections of id-value fields and copies them to and
 * from the static members declared in the other part of ProgramSettings. The static constructor
 * initializes every collection. AddOrLoadParameters then loads each collection, appends default
 * fields that an older store lacks, and copies the boolean, byte, integer, single and string
 * values into their members by id. SaveParameters runs the reverse copy and saves the collections
 * one after another, stopping at the first failed save. SaveVersion sets only the byte field with
 * id 1 and then saves the byte collection.
 */
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Client {
    public static partial class ProgramSettings {
        /// <summary>
        /// Boolean settings. Each field's Id picks the member it feeds on load and the member it is
        /// filled from on save, so an id must never be renumbered or reused for another setting.
        /// </summary>
        private static EditableCollection<BooleanField> BooleanFields { get; } =
            new EditableCollection<BooleanField>();	

        /// <summary>
        /// Byte settings. Id 1 carries the database version and is assigned only by SaveVersion.
        /// Ids 2 to 9 use the same load and save mapping as the other collections.
        /// </summary>
        private static EditableCollection<ByteField> ByteFields { get; } =
            new EditableCollection<ByteField>();

        /// <summary>
        /// Single-precision settings with ids 1 to 11, used for the window size and list column
        /// widths.
        /// </summary>
        private static EditableCollection<SingleField> SingleFields { get; } =
            new EditableCollection<SingleField>();

        /// <summary>
        /// Integer settings: id 1 feeds MaxFileBlockSize and id 2 feeds ServicePort.
        /// </summary>
        private static EditableCollection<IntegerField> IntegerFields { get; } =
            new EditableCollection<IntegerField>();

        /// <summary>
        /// DateTime fields are loaded and saved, but no id is seeded here and none is mapped to a
        /// member in this class.
        /// </summary>
        private static EditableCollection<DateTimeField> DateTimeFields { get; } =
            new EditableCollection<DateTimeField>();

        /// <summary>
        /// String settings with ids 1 to 18. Depending on the id, a field is seeded either as null
        /// or as an empty string.
        /// </summary>
        private static EditableCollection<StringField> StringFields { get; } =
            new EditableCollection<StringField>();

        /// <summary>
        /// Static field initializers run before this body, so every collection already exists when
        /// Initialize is called. A static constructor runs before the first use of any static
        /// member, so this runs ahead of AddOrLoadParameters and both save methods.
        /// </summary>
        static ProgramSettings() {
            BooleanFields.Initialize(EEntityMode.OnlyVirtual);
            ByteFields.Initialize(EEntityMode.OnlyVirtual);
            DateTimeFields.Initialize(EEntityMode.OnlyVirtual);
            IntegerFields.Initialize(EEntityMode.OnlyVirtual);
            SingleFields.Initialize(EEntityMode.OnlyVirtual);
            StringFields.Initialize(EEntityMode.OnlyVirtual);
        }

        /// <summary>
        /// 程序运行中数据库版本；程序运行启动时已检查数据库版本和程序版本的兼容性。
        /// </summary>
        public static byte DBVersion { get; set; }

        /// <summary>
        /// For each collection the steps are load, append missing defaults through a chain of count
        /// checks, then copy the values into members. Until this runs, the members hold only their
        /// declared initial values. A member whose id is absent keeps its initial value, and a
        /// stored id that no switch lists is ignored.
        /// </summary>
        public static void AddOrLoadParameters() {
            // 布尔值：准备下一次添加时使用的编号为：14。
            BooleanFields.LoadSync();
            // Each rung matches the field count an older store had and appends the ids added after
            // it. The rungs are tested in ascending order, so one pass climbs from any known count
            // to the full set. For example, a store holding 9 booleans fails the first four tests,
            // gains ids 10 to 12 at the count-9 rung, then reaches 12 and gains id 13. A count
            // that matches no rung, such as 3, appends nothing.
            if (BooleanFields.Count == 0) {
                BooleanFields.Add(new BooleanField(1, false));
                BooleanFields.Add(new BooleanField(2, false));
            }
            if (BooleanFields.Count == 2) {
                BooleanFields.Add(new BooleanField(3, false));
                // Ids 4, 5, 11 and 12 are the only booleans seeded as true. The other nine start
                // false.
                BooleanFields.Add(new BooleanField(4, true));
                BooleanFields.Add(new BooleanField(5, true));
            }
            if (BooleanFields.Count == 5) {
                BooleanFields.Add(new BooleanField(6, false));
                BooleanFields.Add(new BooleanField(7, false));
            }
            if (BooleanFields.Count == 7) {
                BooleanFields.Add(new BooleanField(8, false));
                BooleanFields.Add(new BooleanField(9, false));
            }
            if (BooleanFields.Count == 9) {
                BooleanFields.Add(new BooleanField(10, false));
                BooleanFields.Add(new BooleanField(11, true));
                BooleanFields.Add(new BooleanField(12, true));
            }
            // After the last rung the collection holds 13 fields. A new boolean setting needs a
            // further rung testing Count == 13 placed after this one, plus matching cases in both
            // switches.
            if (BooleanFields.Count == 12) {
                BooleanFields.Add(new BooleanField(13, false));
            }

            // Values are matched by id, not by position, so enumeration order does not matter. If
            // an id appeared twice, the later field would overwrite the member.
            foreach (BooleanField booleanField in BooleanFields) {
                switch (booleanField.Id) {
                    case 1:
                        LocalShowHiddenEntries = booleanField.Value;
                        break;
                    case 2:
                        RemoteShowHiddenEntries = booleanField.Value;
                        break;
                    case 3:
                        RemoteFindCaseSensitive = booleanField.Value;
                        break;
                    case 4:
                        RemoteFindFile = booleanField.Value;
                        break;
                    case 5:
                        RemoteFindDirectory = booleanField.Value;
                        break;
                    case 6:
                        LocalAutoCalculateSizes = booleanField.Value;
                        break;
                    case 7:
                        RemoteAutoCalculateSizes = booleanField.Value;
                        break;
                    case 8:
                        ShowHiddenDirectories = booleanField.Value;
                        break;
                    case 9:
                        ParallelIntelligently = booleanField.Value;
                        break;
                    case 10:
                        LocalFindCaseSensitive = booleanField.Value;
                        break;
                    case 11:
                        LocalFindFile = booleanField.Value;
                        break;
                    case 12:
                        LocalFindDirectory = booleanField.Value;
                        break;
                    case 13:
                        FilenameContainsTimestamp = booleanField.Value;
                        break;
                }
            }

            // 字节：准备下次添加时使用的编号为：10。
            ByteFields.LoadSync();
            // This chain starts at a count of one, so it expects id 1 (the database version) to be
            // stored already. From 1 it appends ids 2 to 9 and ends with 9 fields. With zero
            // stored fields no rung matches and nothing is appended.
            if (ByteFields.Count == 1) {
                ByteFields.Add(new ByteField(2, 0));
                // ServicesPageSize is seeded with 100. Integer constants that fit in a byte
                // convert without a cast, so the cast is only explicit here.
                ByteFields.Add(new ByteField(3, (byte)100));
            }
            if (ByteFields.Count == 3) {
                // MaxFileBlockSizeUnit is seeded with 2 and integer id 1 with 1. The enumeration
                // listed on MaxFileBlockSizeUnit reads this pair as a 1 MB default block size.
                ByteFields.Add(new ByteField(4, 2));
            }
            if (ByteFields.Count == 4) {
                ByteFields.Add(new ByteField(5, 0));
            }
            if (ByteFields.Count == 5) {
                ByteFields.Add(new ByteField(6, 0));
                ByteFields.Add(new ByteField(7, 0));
            }
            if (ByteFields.Count == 7) {
                ByteFields.Add(new ByteField(8, 0));
            }
            if (ByteFields.Count == 8) {
                // RecentMappingDays is seeded with 2; the other new byte ids start at 0.
                ByteFields.Add(new ByteField(9, 2));
            }
            // Id 1 sets DBVersion from storage. SaveParameters has no case 1, so the version goes
            // back to storage only through SaveVersion.
            foreach (ByteField byteField in ByteFields) {
                switch (byteField.Id) {
                    case 1:
                        DBVersion = byteField.Value;
                        break;
                    case 2:
                        LastTabIndex = byteField.Value;
                        break;
                    case 3:
                        ServicesPageSize = byteField.Value;
                        break;
                    case 4:
                        MaxFileBlockSizeUnit = byteField.Value;
                        break;
                    case 5:
                        SynchronizeJumping = byteField.Value;
                        break;
                    case 6:
                        LocalFindingPosition = byteField.Value;
                        break;
                    case 7:
                        RemoteFindingPosition = byteField.Value;
                        break;
                    case 8:
                        FileOverwriteComparison = byteField.Value;
                        break;
                    case 9:
                        RecentMappingDays = byteField.Value;
                        break;
                }
            }

            // 整数：准备下次添加时使用的编号为：3。
            IntegerFields.LoadSync();
            // Integer chain: a count of 0 appends id 1 with value 1, and a count of 1 appends id
            // 2, ending with 2 fields.
            if (IntegerFields.Count == 0) {
                IntegerFields.Add(new IntegerField(1, 1));
            }
            if (IntegerFields.Count == 1) {
                // The ushort constant 10102 widens to int implicitly. It becomes ServicePort only
                // on a store that lacks id 2.
                IntegerFields.Add(new IntegerField(2, cServicePort));
            }

            foreach (IntegerField integerField in IntegerFields) {
                switch (integerField.Id) {
                    case 1:
                        MaxFileBlockSize = integerField.Value;
                        break;
                    case 2:
                        ServicePort = integerField.Value;
                        break;
                }
            }

            // 单浮点数：准备下一个次添加时使用的编号为：12。
            SingleFields.LoadSync();
            // Single chain: counts climb 0 → 2 → 9 → 11. Every value is seeded as 0f, which equals
            // the members' declared initializers, so a freshly seeded width leaves its member at
            // 0.
            if (SingleFields.Count == 0) {
                SingleFields.Add(new SingleField(1, 0f));
                SingleFields.Add(new SingleField(2, 0f));
            }
            if (SingleFields.Count == 2) {
                SingleFields.Add(new SingleField(3, 0f));
                SingleFields.Add(new SingleField(4, 0f));
                SingleFields.Add(new SingleField(5, 0f));
                SingleFields.Add(new SingleField(6, 0f));
                SingleFields.Add(new SingleField(7, 0f));
                SingleFields.Add(new SingleField(8, 0f));
                SingleFields.Add(new SingleField(9, 0f));
            }
            if (SingleFields.Count == 9) {
                SingleFields.Add(new SingleField(10, 0f));
                SingleFields.Add(new SingleField(11, 0f));
            }

            // Ids 1 and 2 feed the window size; ids 3 to 11 feed the column widths.
            foreach (SingleField singleField in SingleFields) {
                switch (singleField.Id) {
                    case 1:
                        WindowWidth = singleField.Value;
                        break;
                    case 2:
                        WindowHeight = singleField.Value;
                        break;
                    case 3:
                        FS1NameColumnWidth = singleField.Value;
                        break;
                    case 4:
                        FS2LocalNameColWidth = singleField.Value;
                        break;
                    case 5:
                        FS2LocalSizeColWidth = singleField.Value;
                        break;
                    case 6:
                        FS2LocalExtNameColWidth = singleField.Value;
                        break;
                    case 7:
                        FS2LocalAttrColWidth = singleField.Value;
                        break;
                    case 8:
                        FS2RemoteNameColWidth = singleField.Value;
                        break;
                    case 9:
                        FS2RemoteSizeColWidth = singleField.Value;
                        break;
                    case 10:
                        FS2RemoteExtNameColWidth = singleField.Value;
                        break;
                    case 11:
                        FS2RemoteAttrColWidth = singleField.Value;
                        break;
                }
            }

            // 字符串：准备下一次添加时使用的编号为：19。
            StringFields.LoadSync();
            // String chain: counts climb 0 → 4 → 6 → 8 → 9 → 11 → 15 → 16 → 17 → 18. Id 1 is
            // seeded with the theme name Theme0. Ids 2, 7 to 11 and 17 are seeded with null, and
            // the rest with an empty string.
            if (StringFields.Count == 0) {
                StringFields.Add(new StringField(1, "Theme0"));
                StringFields.Add(new StringField(2, null));
                StringFields.Add(new StringField(3, string.Empty));
                StringFields.Add(new StringField(4, string.Empty));
            }
            if (StringFields.Count == 4) {
                StringFields.Add(new StringField(5, string.Empty));
                StringFields.Add(new StringField(6, string.Empty));
            }
            if (StringFields.Count == 6) {
                StringFields.Add(new StringField(7, null));
                StringFields.Add(new StringField(8, null));
            }
            if (StringFields.Count == 8) {
                StringFields.Add(new StringField(9, null));
            }
            if (StringFields.Count == 9) {
                StringFields.Add(new StringField(10, null));
                StringFields.Add(new StringField(11, null));
            }
            if (StringFields.Count == 11) {
                StringFields.Add(new StringField(12, string.Empty));
                StringFields.Add(new StringField(13, string.Empty));
                StringFields.Add(new StringField(14, string.Empty));
                StringFields.Add(new StringField(15, string.Empty));
            }
            if (StringFields.Count == 15) {
                StringFields.Add(new StringField(16, string.Empty));
            }
            if (StringFields.Count == 16) {
                StringFields.Add(new StringField(17, null));
            }
            if (StringFields.Count == 17) {
                StringFields.Add(new StringField(18, string.Empty));
            }

            // A loaded value replaces the member's declared initializer even when that value is
            // null or empty, so consumers of these strings must handle both.
            foreach (StringField stringField in StringFields) {
                switch (stringField.Id) {
                    case 1:
                        AppTheme = stringField.Value;
                        break;
                    case 2:
                        PasswordTip = stringField.Value;
                        break;
                    case 3:
                        IISFilterIds = stringField.Value;
                        break;
                    case 4:
                        WSFilterNames = stringField.Value;
                        break;
                    case 5:
                        LocalDirectoryPath = stringField.Value;
                        break;
                    case 6:
                        RemoteDirectoryPath = stringField.Value;
                        break;
                    case 7:
                        ServiceAddress = stringField.Value;
                        break;
                    case 8:
                        CipherLoginInfo = stringField.Value;
                        break;
                    case 9:
                        RemoteFindingContent = stringField.Value;
                        break;
                    case 10:
                        IISHiddenFilterIds = stringField.Value;
                        break;
                    case 11:
                        WSHiddenFilterNames = stringField.Value;
                        break;
                    case 12:
                        IISSortingColumns = stringField.Value;
                        break;
                    case 13:
                        WSSortingColumns = stringField.Value;
                        break;
                    case 14:
                        FS2LocalSortingColumns = stringField.Value;
                        break;
                    case 15:
                        FS2RemoteSortingColumns = stringField.Value;
                        break;
                    case 16:
                        LastTransferringEntry = stringField.Value;
                        break;
                    case 17:
                        LocalFindingContent = stringField.Value;
                        break;
                    case 18:
                        RecentDirectoryPath = stringField.Value;
                        break;
                }
            }

            // 时间：准备下一次添加时使用的编号为：4。
            DateTimeFields.LoadSync();
        }

        /// <summary>
        /// 保存程序参数。
        /// </summary>
        /// <returns>True：成功，False：发生故障。</returns>
        public static bool SaveParameters() {
            // 布尔值：准备下一次添加时使用的编号为：14。
            foreach (BooleanField booleanField in BooleanFields) {
                // This is the reverse of the load mapping. Each case must name the same member as
                // the matching case in AddOrLoadParameters, or a setting would be saved under
                // another setting's id. Only fields already in the collection are updated, so a
                // member without a loaded or seeded field is not persisted.
                switch (booleanField.Id) {
                    case 1:
                        booleanField.Value = LocalShowHiddenEntries;
                        break;
                    case 2:
                        booleanField.Value = RemoteShowHiddenEntries;
                        break;
                    case 3:
                        booleanField.Value = RemoteFindCaseSensitive;
                        break;
                    case 4:
                        booleanField.Value = RemoteFindFile;
                        break;
                    case 5:
                        booleanField.Value = RemoteFindDirectory;
                        break;
                    case 6:
                        booleanField.Value = LocalAutoCalculateSizes;
                        break;
                    case 7:
                        booleanField.Value = RemoteAutoCalculateSizes;
                        break;
                    case 8:
                        booleanField.Value = ShowHiddenDirectories;
                        break;
                    case 9:
                        booleanField.Value = ParallelIntelligently;
                        break;
                    case 10:
                        booleanField.Value = LocalFindCaseSensitive;
                        break;
                    case 11:
                        booleanField.Value = LocalFindFile;
                        break;
                    case 12:
                        booleanField.Value = LocalFindDirectory;
                        break;
                    case 13:
                        booleanField.Value = FilenameContainsTimestamp;
                        break;
                }
            }
            // Each collection is saved right after its values are copied, in the order boolean,
            // byte, integer, single, DateTime, string. A failed save is reported and ends the
            // method. Collections earlier in that order have already been saved, and later ones
            // are not saved in this call.
            var tuple = BooleanFields.SaveSync();
            if (!HSaveResult.Check(tuple)) {
                HSaveResult.ReportFailure(tuple);
                return false;
            }

            // 字节：准备下一次添加时使用的编号为：10。
            foreach (ByteField byteField in ByteFields) {
                // There is no case 1, so DBVersion is not copied here. When the collection is
                // saved, the id 1 field still holds whatever value was loaded or last set by
                // SaveVersion.
                switch (byteField.Id) {
                    case 2:
                        byteField.Value = LastTabIndex;
                        break;
                    case 3:
                        byteField.Value = ServicesPageSize;
                        break;
                    case 4:
                        byteField.Value = MaxFileBlockSizeUnit;
                        break;
                    case 5:
                        byteField.Value = SynchronizeJumping;
                        break;
                    case 6:
                        byteField.Value = LocalFindingPosition;
                        break;
                    case 7:
                        byteField.Value = RemoteFindingPosition;
                        break;
                    case 8:
                        byteField.Value = FileOverwriteComparison;
                        break;
                    case 9:
                        byteField.Value = RecentMappingDays;
                        break;
                }
            }
            tuple = ByteFields.SaveSync();
            if (!HSaveResult.Check(tuple)) {
                HSaveResult.ReportFailure(tuple);
                return false;
            }

            // 整数：准备下次添加时使用的编号为：3。
            foreach (IntegerField integerField in IntegerFields) {
                switch (integerField.Id) {
                    case 1:
                        integerField.Value = MaxFileBlockSize;
                        break;
                    case 2:
                        integerField.Value = ServicePort;
                        break;
                }
            }
            tuple = IntegerFields.SaveSync();
            if (!HSaveResult.Check(tuple)) {
                HSaveResult.ReportFailure(tuple);
                return false;
            }

            // 单浮点数：准备下一个次添加时使用的编号为：12。
            foreach (SingleField singleField in SingleFields) {
                switch (singleField.Id) {
                    case 1:
                        singleField.Value = WindowWidth;
                        break;
                    case 2:
                        singleField.Value = WindowHeight;
                        break;
                    case 3:
                        singleField.Value = FS1NameColumnWidth;
                        break;
                    case 4:
                        singleField.Value = FS2LocalNameColWidth;
                        break;
                    case 5:
                        singleField.Value = FS2LocalSizeColWidth;
                        break;
                    case 6:
                        singleField.Value = FS2LocalExtNameColWidth;
                        break;
                    case 7:
                        singleField.Value = FS2LocalAttrColWidth;
                        break;
                    case 8:
                        singleField.Value = FS2RemoteNameColWidth;
                        break;
                    case 9:
                        singleField.Value = FS2RemoteSizeColWidth;
                        break;
                    case 10:
                        singleField.Value = FS2RemoteExtNameColWidth;
                        break;
                    case 11:
                        singleField.Value = FS2RemoteAttrColWidth;
                        break;
                }
            }
            tuple = SingleFields.SaveSync();
            if (!HSaveResult.Check(tuple)) {
                HSaveResult.ReportFailure(tuple);
                return false;
            }

            // 时间：准备下一次添加时使用的编号为：4。
            tuple = DateTimeFields.SaveSync();
            // DateTime fields are saved with no values copied into them, because no member maps to
            // them in this class.
            if (!HSaveResult.Check(tuple)) {
                HSaveResult.ReportFailure(tuple);
                return false;
            }

            // 字符串：准备下一次添加时使用的编号为：19。
            foreach (StringField stringField in StringFields) {
                switch (stringField.Id) {
                    case 1:
                        stringField.Value = AppTheme;
                        break;
                    case 2:
                        stringField.Value = PasswordTip;
                        break;
                    case 3:
                        stringField.Value = IISFilterIds;
                        break;
                    case 4:
                        stringField.Value = WSFilterNames;
                        break;
                    case 5:
                        stringField.Value = LocalDirectoryPath;
                        break;
                    case 6:
                        stringField.Value = RemoteDirectoryPath;
                        break;
                    case 7:
                        stringField.Value = ServiceAddress;
                        break;
                    case 8:
                        stringField.Value = CipherLoginInfo;
                        break;
                    case 9:
                        stringField.Value = RemoteFindingContent;
                        break;
                    case 10:
                        stringField.Value = IISHiddenFilterIds;
                        break;
                    case 11:
                        stringField.Value = WSHiddenFilterNames;
                        break;
                    case 12:
                        stringField.Value = IISSortingColumns;
                        break;
                    case 13:
                        stringField.Value = WSSortingColumns;
                        break;
                    case 14:
                        stringField.Value = FS2LocalSortingColumns;
                        break;
                    case 15:
                        stringField.Value = FS2RemoteSortingColumns;
                        break;
                    case 16:
                        stringField.Value = LastTransferringEntry;
                        break;
                    case 17:
                        stringField.Value = LocalFindingContent;
                        break;
                    case 18:
                        stringField.Value = RecentDirectoryPath;
                        break;
                }
            }
            tuple = StringFields.SaveSync();
            if (!HSaveResult.Check(tuple)) {
                HSaveResult.ReportFailure(tuple);
                return false;
            }

            // Reached only when all six saves pass the check.
            return true;
        }

        /// <summary>
        /// 保存程序数据库版本值。
        /// </summary>
        /// <returns>True：成功，False：发生故障。</returns>
        public static bool SaveVersion() {
            // SaveVersion relies on the byte fields loaded by AddOrLoadParameters. If no field has
            // id 1, no value is assigned, but the collection is still saved and true can be
            // returned.
            bool processed = false;
            foreach (ByteField byteField in ByteFields) {
                if (byteField.Id == 1) {
                    byteField.Value = DBVersion;
                    processed = true;
                }
                // The flag is checked after the assignment, so the scan stops at the first field
                // with id 1; any later duplicate id is left untouched.
                if (processed) {
                    break;
                }
            }

            // Saves the byte collection as it stands. The other byte fields carry the values last
            // copied into them, not necessarily the members' current values.
            var tuple = ByteFields.SaveSync();
            if (!HSaveResult.Check(tuple)) {
                HSaveResult.ReportFailure(tuple);
                return false;
            }

            return true;
        }
    }
}
