using System;
using System.IO;
using System.Security.Permissions;
using Lorrenia.Helpers;

namespace C_Client
{
    // 项目安装程序
    [System.ComponentModel.RunInstaller(true)]
    public class ProjectInstaller : Lorrenia.BizComponents.ProjectInstaller
    {
        /// <summary>
        /// The designer-generated container is created here and disposed in Dispose.
        /// </summary>
        public ProjectInstaller()
            : base()
        {
            InitializeComponent();
        }

        // 有否需要安装 SQL Compact 数据库引擎
        protected sealed override Boolean RequireSQLCompact => true;

        // 安装标题
        protected sealed override String Title => HAssembly.Title + "-客户端";
        // 注册表子项路径
        protected override String RegistrySubKeyPath => Path.Combine(base.RegistrySubKeyPath, "Client");

        [SecurityPermission(SecurityAction.Demand)]
        protected override void OnBeforeInstall(System.Collections.IDictionary savedState)
        {
            HAssembly.InitAttributes();
            base.OnBeforeInstall(savedState);
        }

        [SecurityPermission(SecurityAction.Demand)]
        public override void Rollback(System.Collections.IDictionary savedState)
        {
            HAssembly.InitAttributes();
            base.Rollback(savedState);
        }

        [SecurityPermission(SecurityAction.Demand)]
        protected override void OnBeforeUninstall(System.Collections.IDictionary savedState)
        {
            HAssembly.InitAttributes();
            base.OnBeforeUninstall(savedState);
        }

        #region Component Designer generated code

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        #endregion
    }
}
