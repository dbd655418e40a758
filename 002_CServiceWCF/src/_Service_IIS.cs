/*
 * Declares the WCF contracts for the IIS site service. The requests select sites by id, by name or
 * by page, each with an OrderedDictionary of sorting columns; there is also an action request for
 * one site and an auto-start setting for several sites. SiteDTO returns a site's id, name,
 * auto-start flag and state. The ToString overrides print the sort columns in reverse key order,
 * with each value shown as a bool.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace C_Service_WCF
{
    #region 数据契约定义表
    #region 业务模型
    /// <summary>
    /// 列出指定Id的网站 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class ListByIdsBM
    {
        /// <summary>
        /// 限制：最少指定一个编号
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public long[] Ids;

        /// <summary>
        /// Maps column names to bool values; the ToString code relies on string keys and bool
        /// values.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public OrderedDictionary SortingColumns;

        public override string ToString()
        {
            // Keys must be strings and values must be booleans: Cast<string> or the (bool)
            // unboxing throws for any other type, and a null value throws as well. Keys print in
            // reverse insertion order, so adding Name→true and then Id→false gives
            // "SortingColumns=Id: False,Name: True". A null or empty Ids prints as "SiteIds=".
            return "SiteIds="
                + ((this.Ids == null || this.Ids.Length == 0) ? string.Empty : string.Join(",", this.Ids))
                + "; SortingColumns=" + (this.SortingColumns == null ? "null" : string.Join(",", SortingColumns.Keys.Cast<string>().Reverse()
                                                                                    .Select(key => $"{key}: {(bool)SortingColumns[key]}")));
        }
    }

    /// <summary>
    /// 列出指定名称的网站 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class ListByNamesBM
    {
        /// <summary>
        /// 限制：最少指定一个名称
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string[] Names;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public OrderedDictionary SortingColumns;

        public override string ToString()
        {
            // Same rules as ListByIdsBM.ToString, applied to Names; null or empty Names prints as
            // "Names=".
            return "Names="
                + ((this.Names == null || this.Names.Length == 0) ? string.Empty : string.Join(",", this.Names))
                + "; SortingColumns=" + (this.SortingColumns == null ? "null" : string.Join(",", SortingColumns.Keys.Cast<string>().Reverse()
                                                                                    .Select(key => $"{key}: {(bool)SortingColumns[key]}")));
        }
    }

    /// <summary>
    /// 列出指定页码的网站 的数据契约
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class ListByPagesBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public int PageSize;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public int PageIndex;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 3)]
        public OrderedDictionary SortingColumns;

        public override string ToString()
        {
            // Example: PageSize 20, PageIndex 3 and no sorting give "PageSize=20; PageIndex=3;
            // SortingColumns=null".
            return $"PageSize={this.PageSize}; PageIndex={PageIndex}; SortingColumns="
                + (this.SortingColumns == null ? "null" : string.Join(",", SortingColumns.Keys.Cast<string>().Reverse()
                                                                                    .Select(key => $"{key}: {(bool)SortingColumns[key]}")));
        }
    }

    /// <summary>
    /// 采取 启动/终止 行为的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class TakeAction4IISBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public long Id;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public EAction Action;

        public override string ToString()
        {
            // Example: "Id=2; Action=..." with the action's enum name after the equals sign.
            return $"Id={this.Id}; Action={this.Action}";
        }
    }

    /// <summary>
    /// 设置自动启动网站 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class SetIISAutoStartBM
    {
        /// <summary>
        /// 限制：最少指定一个编号
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public long[] SiteIds;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public bool AutoStart;

        public override string ToString()
        {
            // A null SiteIds prints as empty; ids are joined with commas, giving for example
            // "SiteIds=1,2; AutoStart=True".
            string nums = SiteIds == null ? string.Empty : string.Join<long>(",", SiteIds);
            return $"SiteIds={nums}; AutoStart={AutoStart}";
        }
    }
    #endregion

    #region 数据传输对象
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class SiteDTO
    {
        [DataMember(Order = 1)]
        public long Id;

        /// <summary>
        /// 网站名
        /// </summary>
        [DataMember(Order = 2)]
        public string Name;

        [DataMember(Order = 3)]
        public bool ServerAutoStart;

        /// <summary>
        /// ObjectState comes from Microsoft.Web.Administration, so clients see its Starting,
        /// Started, Stopping, Stopped and Unknown values for a site's state.
        /// </summary>
        [DataMember(Order = 4)]
        public Microsoft.Web.Administration.ObjectState State;
    }
    #endregion
    #endregion
}
