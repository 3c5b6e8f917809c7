namespace MySqlMonitor
{
    partial class EngineChange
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
            this.lab_server = new System.Windows.Forms.Label();
            this.cmb_server = new System.Windows.Forms.ComboBox();
            this.lab_database = new System.Windows.Forms.Label();
            this.cmb_database = new System.Windows.Forms.ComboBox();
            this.dgv_tables = new System.Windows.Forms.DataGridView();
            this.lab_engine = new System.Windows.Forms.Label();
            this.cmb_engine = new System.Windows.Forms.ComboBox();
            this.btn_change = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_tables)).BeginInit();
            this.SuspendLayout();
            // 
            // lab_server
            // 
            this.lab_server.AutoSize = true;
            this.lab_server.Location = new System.Drawing.Point(12, 15);
            this.lab_server.Name = "lab_server";
            this.lab_server.Size = new System.Drawing.Size(35, 12);
            this.lab_server.TabIndex = 0;
            this.lab_server.Text = "主机:";
            // 
            // cmb_server
            // 
            this.cmb_server.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_server.Location = new System.Drawing.Point(60, 12);
            this.cmb_server.Name = "cmb_server";
            this.cmb_server.Size = new System.Drawing.Size(160, 20);
            this.cmb_server.TabIndex = 1;
            this.cmb_server.SelectedIndexChanged += new System.EventHandler(this.cmb_server_SelectedIndexChanged);
            // 
            // lab_database
            // 
            this.lab_database.AutoSize = true;
            this.lab_database.Location = new System.Drawing.Point(240, 15);
            this.lab_database.Name = "lab_database";
            this.lab_database.Size = new System.Drawing.Size(47, 12);
            this.lab_database.TabIndex = 2;
            this.lab_database.Text = "数据库:";
            // 
            // cmb_database
            // 
            this.cmb_database.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_database.Location = new System.Drawing.Point(293, 12);
            this.cmb_database.Name = "cmb_database";
            this.cmb_database.Size = new System.Drawing.Size(160, 20);
            this.cmb_database.TabIndex = 3;
            this.cmb_database.SelectedIndexChanged += new System.EventHandler(this.cmb_database_SelectedIndexChanged);
            // 
            // dgv_tables
            // 
            this.dgv_tables.AllowUserToAddRows = false;
            this.dgv_tables.AllowUserToDeleteRows = false;
            this.dgv_tables.Location = new System.Drawing.Point(12, 44);
            this.dgv_tables.MultiSelect = false;
            this.dgv_tables.Name = "dgv_tables";
            this.dgv_tables.ReadOnly = true;
            this.dgv_tables.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_tables.Size = new System.Drawing.Size(460, 280);
            this.dgv_tables.TabIndex = 4;
            // 
            // lab_engine
            // 
            this.lab_engine.AutoSize = true;
            this.lab_engine.Location = new System.Drawing.Point(12, 341);
            this.lab_engine.Name = "lab_engine";
            this.lab_engine.Size = new System.Drawing.Size(47, 12);
            this.lab_engine.TabIndex = 5;
            this.lab_engine.Text = "新引擎:";
            // 
            // cmb_engine
            // 
            this.cmb_engine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_engine.Location = new System.Drawing.Point(65, 338);
            this.cmb_engine.Name = "cmb_engine";
            this.cmb_engine.Size = new System.Drawing.Size(160, 20);
            this.cmb_engine.TabIndex = 6;
            // 
            // btn_change
            // 
            this.btn_change.Location = new System.Drawing.Point(397, 336);
            this.btn_change.Name = "btn_change";
            this.btn_change.Size = new System.Drawing.Size(75, 23);
            this.btn_change.TabIndex = 7;
            this.btn_change.Text = "修改";
            this.btn_change.Click += new System.EventHandler(this.btn_change_Click);
            // 
            // EngineChange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 371);
            this.Controls.Add(this.lab_server);
            this.Controls.Add(this.cmb_server);
            this.Controls.Add(this.lab_database);
            this.Controls.Add(this.cmb_database);
            this.Controls.Add(this.dgv_tables);
            this.Controls.Add(this.lab_engine);
            this.Controls.Add(this.cmb_engine);
            this.Controls.Add(this.btn_change);
            this.Name = "EngineChange";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "引擎修改";
            this.Load += new System.EventHandler(this.EngineChange_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_tables)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lab_server;
        private System.Windows.Forms.ComboBox cmb_server;
        private System.Windows.Forms.Label lab_database;
        private System.Windows.Forms.ComboBox cmb_database;
        private System.Windows.Forms.DataGridView dgv_tables;
        private System.Windows.Forms.Label lab_engine;
        private System.Windows.Forms.ComboBox cmb_engine;
        private System.Windows.Forms.Button btn_change;
    }
}
