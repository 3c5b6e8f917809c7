using System;
using System.Reflection;
using System.Windows.Forms;

namespace MySqlReplicationMonitor
{
    /// <summary>
    /// 关于：程序名称、版本、版权、公司和说明，取自程序集特性
    /// </summary>
    partial class AboutBox1 : Form
    {
        public AboutBox1()
        {
            InitializeComponent();
            this.Text = "关于 " + AssemblyAttribute<AssemblyProductAttribute>().Product;
            this.labelProductName.Text = AssemblyAttribute<AssemblyProductAttribute>().Product;
            this.labelVersion.Text = "版本 " + Assembly.GetExecutingAssembly().GetName().Version;
            this.labelCopyright.Text = AssemblyAttribute<AssemblyCopyrightAttribute>().Copyright;
            this.labelCompanyName.Text = AssemblyAttribute<AssemblyCompanyAttribute>().Company;
            this.textBoxDescription.Text = AssemblyAttribute<AssemblyDescriptionAttribute>().Description;
        }

        /// <summary>
        /// Looks up the attribute of type T applied to the executing assembly, using
        /// Attribute.GetCustomAttribute.
        /// </summary>
        private static T AssemblyAttribute<T>() where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(T));
        }
    }
}
