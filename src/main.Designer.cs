namespace MySqlReplicationMonitor
{
    partial class main
    {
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(main));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.开机启动ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消开机启动ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重新启动ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.状态信息ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.异常信息ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.性能曲线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.引擎修改ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon1.BalloonTipText = "成功启动！";
            this.notifyIcon1.BalloonTipTitle = "提示";
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Tag = "22";
            this.notifyIcon1.Text = "MySqlReplicationMonitor";
            this.notifyIcon1.Visible = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.开机启动ToolStripMenuItem,
            this.取消开机启动ToolStripMenuItem,
            this.重新启动ToolStripMenuItem,
            this.状态信息ToolStripMenuItem,
            this.引擎修改ToolStripMenuItem,
            this.退出ToolStripMenuItem,
            this.关于ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 180);
            // 
            // 开机启动ToolStripMenuItem
            // 
            this.开机启动ToolStripMenuItem.Name = "开机启动ToolStripMenuItem";
            this.开机启动ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.开机启动ToolStripMenuItem.Text = "开机启动";
            this.开机启动ToolStripMenuItem.Click += new System.EventHandler(this.开机启动ToolStripMenuItem_Click);
            // 
            // 取消开机启动ToolStripMenuItem
            // 
            this.取消开机启动ToolStripMenuItem.Name = "取消开机启动ToolStripMenuItem";
            this.取消开机启动ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.取消开机启动ToolStripMenuItem.Text = "取消开机启动";
            this.取消开机启动ToolStripMenuItem.Click += new System.EventHandler(this.取消开机启动ToolStripMenuItem_Click);
            // 
            // 重新启动ToolStripMenuItem
            // 
            this.重新启动ToolStripMenuItem.Name = "重新启动ToolStripMenuItem";
            this.重新启动ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.重新启动ToolStripMenuItem.Text = "重新启动";
            this.重新启动ToolStripMenuItem.Click += new System.EventHandler(this.重新启动ToolStripMenuItem_Click);
            // 
            // 状态信息ToolStripMenuItem
            // 
            this.状态信息ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.异常信息ToolStripMenuItem,
            this.性能曲线ToolStripMenuItem});
            this.状态信息ToolStripMenuItem.Name = "状态信息ToolStripMenuItem";
            this.状态信息ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.状态信息ToolStripMenuItem.Text = "状态信息";
            // 
            // 异常信息ToolStripMenuItem
            // 
            this.异常信息ToolStripMenuItem.Name = "异常信息ToolStripMenuItem";
            this.异常信息ToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.异常信息ToolStripMenuItem.Text = "异常检测\\处理";
            this.异常信息ToolStripMenuItem.Click += new System.EventHandler(this.异常信息ToolStripMenuItem_Click);
            // 
            // 性能曲线ToolStripMenuItem
            // 
            this.性能曲线ToolStripMenuItem.Enabled = false;
            this.性能曲线ToolStripMenuItem.Name = "性能曲线ToolStripMenuItem";
            this.性能曲线ToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.性能曲线ToolStripMenuItem.Text = "性能曲线";
            this.性能曲线ToolStripMenuItem.Click += new System.EventHandler(this.性能曲线ToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // 关于ToolStripMenuItem
            // 
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            this.关于ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.关于ToolStripMenuItem.Text = "关于";
            this.关于ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 3600000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // 引擎修改ToolStripMenuItem
            // 
            this.引擎修改ToolStripMenuItem.Name = "引擎修改ToolStripMenuItem";
            this.引擎修改ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.引擎修改ToolStripMenuItem.Text = "引擎修改";
            this.引擎修改ToolStripMenuItem.Click += new System.EventHandler(this.引擎修改ToolStripMenuItem_Click);
            // 
            // main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 239);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "main";
            this.ShowInTaskbar = false;
            this.Text = "MySqlReplicationMonitor";
            this.TransparencyKey = System.Drawing.Color.Teal;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.main_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 开机启动ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 取消开机启动ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 重新启动ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关于ToolStripMenuItem;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripMenuItem 状态信息ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 异常信息ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 性能曲线ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 引擎修改ToolStripMenuItem;
    }
}
