namespace MySqlMonitor
{
    partial class Status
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
            this.dgv_status = new System.Windows.Forms.DataGridView();
            this.btn_check = new System.Windows.Forms.Button();
            this.lab_skip = new System.Windows.Forms.Label();
            this.num_skip = new System.Windows.Forms.NumericUpDown();
            this.btn_deal = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_status)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_skip)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_status
            // 
            this.dgv_status.AllowUserToAddRows = false;
            this.dgv_status.AllowUserToDeleteRows = false;
            this.dgv_status.Location = new System.Drawing.Point(12, 12);
            this.dgv_status.MultiSelect = false;
            this.dgv_status.Name = "dgv_status";
            this.dgv_status.ReadOnly = true;
            this.dgv_status.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_status.Size = new System.Drawing.Size(760, 300);
            this.dgv_status.TabIndex = 0;
            // 
            // btn_check
            // 
            this.btn_check.Location = new System.Drawing.Point(12, 326);
            this.btn_check.Name = "btn_check";
            this.btn_check.Size = new System.Drawing.Size(75, 23);
            this.btn_check.TabIndex = 1;
            this.btn_check.Text = "检测";
            this.btn_check.Click += new System.EventHandler(this.btn_check_Click);
            // 
            // lab_skip
            // 
            this.lab_skip.AutoSize = true;
            this.lab_skip.Location = new System.Drawing.Point(520, 331);
            this.lab_skip.Name = "lab_skip";
            this.lab_skip.Size = new System.Drawing.Size(113, 12);
            this.lab_skip.TabIndex = 2;
            this.lab_skip.Text = "跳过事件数(skip_counter):";
            // 
            // num_skip
            // 
            this.num_skip.Location = new System.Drawing.Point(640, 327);
            this.num_skip.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_skip.Name = "num_skip";
            this.num_skip.Size = new System.Drawing.Size(51, 21);
            this.num_skip.TabIndex = 3;
            this.num_skip.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btn_deal
            // 
            this.btn_deal.Location = new System.Drawing.Point(697, 326);
            this.btn_deal.Name = "btn_deal";
            this.btn_deal.Size = new System.Drawing.Size(75, 23);
            this.btn_deal.TabIndex = 4;
            this.btn_deal.Text = "处理";
            this.btn_deal.Click += new System.EventHandler(this.btn_deal_Click);
            // 
            // Status
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 361);
            this.Controls.Add(this.dgv_status);
            this.Controls.Add(this.btn_check);
            this.Controls.Add(this.lab_skip);
            this.Controls.Add(this.num_skip);
            this.Controls.Add(this.btn_deal);
            this.Name = "Status";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "异常检测\\处理";
            this.Load += new System.EventHandler(this.Status_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_status)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_skip)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgv_status;
        private System.Windows.Forms.Button btn_check;
        private System.Windows.Forms.Label lab_skip;
        private System.Windows.Forms.NumericUpDown num_skip;
        private System.Windows.Forms.Button btn_deal;
    }
}
