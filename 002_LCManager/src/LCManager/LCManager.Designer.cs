namespace LCManager
{
    partial class LCManager
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LCManager));
            this.btnChiudi = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCurrentModel = new System.Windows.Forms.TextBox();
            this.cbLicenceModels = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAssegna = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnChiudi
            // 
            this.btnChiudi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChiudi.Location = new System.Drawing.Point(14, 139);
            this.btnChiudi.Name = "btnChiudi";
            this.btnChiudi.Size = new System.Drawing.Size(77, 30);
            this.btnChiudi.TabIndex = 0;
            this.btnChiudi.Text = "close";
            this.btnChiudi.UseVisualStyleBackColor = true;
            this.btnChiudi.Click += new System.EventHandler(this.btnChiudi_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "current_license_model";
            // 
            // txtCurrentModel
            // 
            this.txtCurrentModel.Location = new System.Drawing.Point(14, 25);
            this.txtCurrentModel.Name = "txtCurrentModel";
            this.txtCurrentModel.ReadOnly = true;
            this.txtCurrentModel.Size = new System.Drawing.Size(263, 20);
            this.txtCurrentModel.TabIndex = 4;
            // 
            // cbLicenceModels
            // 
            this.cbLicenceModels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLicenceModels.FormattingEnabled = true;
            this.cbLicenceModels.Location = new System.Drawing.Point(14, 72);
            this.cbLicenceModels.Name = "cbLicenceModels";
            this.cbLicenceModels.Size = new System.Drawing.Size(263, 21);
            this.cbLicenceModels.TabIndex = 5;
            this.cbLicenceModels.SelectedIndexChanged += new System.EventHandler(this.cbLicenceModels_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "new_license_model";
            // 
            // btnAssegna
            // 
            this.btnAssegna.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAssegna.Location = new System.Drawing.Point(14, 99);
            this.btnAssegna.Name = "btnAssegna";
            this.btnAssegna.Size = new System.Drawing.Size(77, 30);
            this.btnAssegna.TabIndex = 7;
            this.btnAssegna.Text = "next";
            this.btnAssegna.UseVisualStyleBackColor = true;
            this.btnAssegna.Click += new System.EventHandler(this.btnAssegna_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(153, 99);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(124, 76);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // LCManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 187);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnAssegna);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbLicenceModels);
            this.Controls.Add(this.txtCurrentModel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnChiudi);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LCManager";
            this.Text = "license_management";
            this.Load += new System.EventHandler(this.LoadForm);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnChiudi;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCurrentModel;
        private System.Windows.Forms.ComboBox cbLicenceModels;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnAssegna;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button debugButton;
    }
}
