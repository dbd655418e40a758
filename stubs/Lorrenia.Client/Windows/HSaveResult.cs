// Stand-in for the maker's ORM (Lorrenia.Windows), client only: the part of HSaveResult that shows
// UI. ReportFailure explains a failed save in a message box: a violated database constraint,
// named in a SQL CE error (locally, or sent back by the service and rebuilt as a DBException), is
// told with the [DBConstraint] message of its entity and the [DisplayName] texts of its
// properties; any other failure with the innermost error message.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using Lorrenia.Data.Web;
using Lorrenia.Windows.Common;

namespace Lorrenia.Windows
{
    public static partial class HSaveResult
    {
        #region Private
        private const int cDuplicateValue = 25016; //SQL CE: a duplicate value in a unique index.
        private static readonly Regex _ConstraintName = new Regex(@"Constraint name\s*=\s*([^\s\]\,]+)", RegexOptions.IgnoreCase);

        private static string CaptionOf(ESaveResult result)
        {
            switch (result)
            {
                case ESaveResult.FailedWhenInserting:
                    return "添加失败";
                case ESaveResult.FailedWhenUpdating:
                    return "修改失败";
                case ESaveResult.FailedWhenDeleting:
                    return "删除失败";
                case ESaveResult.FailedOnLoading:
                    return "读取失败";
                case ESaveResult.OperationGranted:
                    return "未获授权";
                default:
                    return "保存失败";
            }
        }

        private static IEnumerable<Exception> Chain(Exception ex)
        {
            for (Exception tEx = ex; tEx != null; tEx = tEx is AggregateException tAggregate && tAggregate.InnerExceptions.Count > 0 ? tAggregate.InnerExceptions[0] : tEx.InnerException)
            {
                yield return tEx;
            }
        }

        /// <summary>
        /// The constraint the error names, with the metadata of its entity; null when it names
        /// none that an entity declares.
        /// </summary>
        private static Tuple<DBConstraintAttribute, EntityMetadata> FindConstraint(Exception ex, IDeletableEntity entity)
        {
            List<EntityMetadata> tMetadatas = EntityMetadata.Metadatas.Values.ToList();
            EntityMetadata tOwn = (entity as Entity)?.Metadata;
            if (tOwn != null)
            {
                tMetadatas.Remove(tOwn);
                tMetadatas.Insert(0, tOwn);
            }
            foreach (Exception tEx in Chain(ex))
            {
                Match tMatch = _ConstraintName.Match(tEx.Message);
                if (tMatch.Success)
                {
                    string tName = tMatch.Groups[1].Value;
                    foreach (EntityMetadata tMetadata in tMetadatas)
                    {
                        DBConstraintAttribute tConstraint = tMetadata.Constraints.FirstOrDefault(c => string.Equals(c.ConstraintName, tName, StringComparison.OrdinalIgnoreCase));
                        if (tConstraint != null)
                        {
                            return Tuple.Create(tConstraint, tMetadata);
                        }
                    }
                }
                // A duplicate value with no constraint name: the entity's only unique constraint.
                if (tEx is DBException tDBEx && tDBEx.LastError == cDuplicateValue && tOwn != null && tOwn.Constraints.Count(c => c.Constraint == EDBConstraint.Unique) == 1)
                {
                    return Tuple.Create(tOwn.Constraints.Single(c => c.Constraint == EDBConstraint.Unique), tOwn);
                }
            }
            return null;
        }
        #endregion

        #region Public
        /// <summary>
        /// Shows why the save failed. soloEditing: one entity was being edited, so the message need
        /// not say which one.
        /// </summary>
        public static void ReportFailure(this Tuple<ESaveResult, Exception, IDeletableEntity> result, bool soloEditing = false)
        {
            if (result == null || result.Item1 == ESaveResult.Succeeded)
            {
                return;
            }
            string tMessage;
            Tuple<DBConstraintAttribute, EntityMetadata> tFound = FindConstraint(result.Item2, result.Item3);
            if (tFound != null)
            {
                string[] tProperties = tFound.Item1.PropertyNames ?? new string[0];
                tMessage = string.Format(tFound.Item1.MessageFormat, tProperties.Select(p => (object)tFound.Item2.DisplayNameOf(p)).ToArray());
                if (!soloEditing && result.Item3 is Entity tEntity && tEntity.GetType() == tFound.Item2.EntityType)
                {
                    tMessage += Environment.NewLine + string.Join("，", tProperties.Select(p => tFound.Item2.DisplayNameOf(p) + "：" + tEntity.GetType().GetProperty(p)?.GetValue(tEntity)));
                }
            }
            else if (result.Item2 != null)
            {
                tMessage = Chain(result.Item2).Last().Message;
                if (!soloEditing && result.Item3 is Entity tEntity)
                {
                    string tKind = tEntity.GetType().GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? tEntity.Metadata.TableName;
                    tMessage = (tEntity.OrderNo > 0 ? $"{tKind}（序号{tEntity.OrderNo}）：" : tKind + "：") + tMessage;
                }
            }
            else
            {
                tMessage = result.Item1 == ESaveResult.OperationGranted ? "没有进行此操作的权限！" : CaptionOf(result.Item1) + "！";
            }
            MessageBox.Show(tMessage, CaptionOf(result.Item1), MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
        #endregion
    }
}
