/*
 * Defines the WCF data contracts that carry commands, parameters, save results and tabular query
 * results between client and service. CommandBM holds the SQL text, a DataParameterBM array and
 * the command type. DataTableDTO returns a result set as column names plus rows of object arrays.
 * The three entity DTOs each add one per-operation result to SaveResultBase.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace C_Service_WCF
{
    /// <summary>
    /// 数据参数业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class DataParameterBM : IDataParameter
    {
        /// <summary>
        /// Leaves every member at its default: a null name and value, and a Direction of 0, which
        /// matches none of the named ParameterDirection members (Input is 1).
        /// </summary>
        public DataParameterBM() { }

        /// <summary>
        /// Fills the three data-contract members only; there are no DbType or source-column
        /// settings to carry.
        /// </summary>
        public DataParameterBM(string vParameterName, object vValue, ParameterDirection vDirection)
        {
            this.ParameterName = vParameterName;
            this.Value = vValue;
            this.Direction = vDirection;
        }

        #region 数据契约成员
        /// <summary>
        /// 获取或设置参数化查询的名称
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public string ParameterName { get; set; }

        /// <summary>
        /// 获取或设置参数的值
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public Object Value { get; set; }

        /// <summary>
        /// 获取或设置参数的流向
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public ParameterDirection Direction { get; set; }
        #endregion
        /// <summary>
        /// These four IDataParameter members throw NotSupportedException on every get or set.
        /// Through the interface, only ParameterName, Value and Direction can be used, and code
        /// that touches DbType, IsNullable, SourceColumn or SourceVersion will fail.
        /// </summary>
        DbType IDataParameter.DbType { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IDataParameter.IsNullable => throw new NotSupportedException();
        string IDataParameter.SourceColumn { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        DataRowVersion IDataParameter.SourceVersion { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override string ToString()
        {
            // Example: name Id, direction Input and value 5 give "@Id (Input): 5"; a null value
            // leaves the text after the colon empty.
            return String.Format("@{0} ({1}): {2}", this.ParameterName, this.Direction, this.Value);
        }
    }

    /// <summary>
    /// 数据命令业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class CommandBM
    {
        /// <summary>
        /// 获取或设置执行的命令
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public string CommandText;

        /// <summary>
        /// 获取DataParameter对象的集合
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public DataParameterBM[] Parameters;

        /// <summary>
        /// 获取或设置一个值，指示DataCommand执行的类型
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public CommandType CommandType;
    }

    /// <summary>
    /// 数据传输对象：将指定实体集插入新建数据库
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class CreateEntitiesDTO : SaveResultBase
    {
        /// <summary>
        /// 保存的实体自动编号
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public int[] NewIDs;
    }

    /// <summary>
    /// 数据传输对象：将指定实体集更新到数据库
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class UpdateEntitiesDTO : SaveResultBase
    {
        /// <summary>
        /// <para>发生错误的实体自动编号</para>
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public int? FailedID;
    }

    /// <summary>
    /// Reports how many entities a delete removed, alongside the members inherited from
    /// SaveResultBase.
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class DeleteEntitiesDTO : SaveResultBase
    {
        /// <summary>
        /// 删除成功的实体数
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public int DeletedNumber;
    }

    /// <summary>
    /// 数据传输对象：DataTable的内存镜像
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class DataTableDTO
    {
        /// <summary>
        /// 字段名
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public string[] FieldNames;

        /// <summary>
        /// 记录集
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public object[][] Records;
    }
}
