namespace SelnoMex.Tara.AdminClient
{
    partial class DocumentDownload
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblReviewId = new System.Windows.Forms.Label();
            this.txtReviewId = new System.Windows.Forms.TextBox();
            this.lblDocumentId = new System.Windows.Forms.Label();
            this.txtDocumentId = new System.Windows.Forms.TextBox();
            this.chkOriginal = new System.Windows.Forms.CheckBox();
            this.chkComments = new System.Windows.Forms.CheckBox();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblReviewId
            // 
            this.lblReviewId.AutoSize = true;
            this.lblReviewId.Location = new System.Drawing.Point(12, 15);
            this.lblReviewId.Name = "lblReviewId";
            this.lblReviewId.Size = new System.Drawing.Size(54, 13);
            this.lblReviewId.TabIndex = 0;
            this.lblReviewId.Text = "Review Id";
            // 
            // txtReviewId
            // 
            this.txtReviewId.Location = new System.Drawing.Point(100, 12);
            this.txtReviewId.Name = "txtReviewId";
            this.txtReviewId.Size = new System.Drawing.Size(100, 20);
            this.txtReviewId.TabIndex = 1;
            // 
            // lblDocumentId
            // 
            this.lblDocumentId.AutoSize = true;
            this.lblDocumentId.Location = new System.Drawing.Point(12, 41);
            this.lblDocumentId.Name = "lblDocumentId";
            this.lblDocumentId.Size = new System.Drawing.Size(68, 13);
            this.lblDocumentId.TabIndex = 2;
            this.lblDocumentId.Text = "Document Id";
            // 
            // txtDocumentId
            // 
            this.txtDocumentId.Location = new System.Drawing.Point(100, 38);
            this.txtDocumentId.Name = "txtDocumentId";
            this.txtDocumentId.Size = new System.Drawing.Size(100, 20);
            this.txtDocumentId.TabIndex = 3;
            // 
            // chkOriginal
            // 
            this.chkOriginal.AutoSize = true;
            this.chkOriginal.Location = new System.Drawing.Point(15, 68);
            this.chkOriginal.Name = "chkOriginal";
            this.chkOriginal.Size = new System.Drawing.Size(139, 17);
            this.chkOriginal.TabIndex = 4;
            this.chkOriginal.Text = "Original uploaded file";
            this.chkOriginal.UseVisualStyleBackColor = true;
            this.chkOriginal.CheckedChanged += new System.EventHandler(this.chkOriginal_CheckedChanged);
            // 
            // chkComments
            // 
            this.chkComments.AutoSize = true;
            this.chkComments.Checked = true;
            this.chkComments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkComments.Location = new System.Drawing.Point(15, 91);
            this.chkComments.Name = "chkComments";
            this.chkComments.Size = new System.Drawing.Size(165, 17);
            this.chkComments.TabIndex = 5;
            this.chkComments.Text = "Include comments and edits";
            this.chkComments.UseVisualStyleBackColor = true;
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new System.Drawing.Point(216, 120);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(75, 23);
            this.btnDownload.TabIndex = 6;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(297, 120);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 152);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(360, 30);
            this.lblStatus.TabIndex = 8;
            // 
            // DocumentDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 191);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.chkComments);
            this.Controls.Add(this.chkOriginal);
            this.Controls.Add(this.txtDocumentId);
            this.Controls.Add(this.lblDocumentId);
            this.Controls.Add(this.txtReviewId);
            this.Controls.Add(this.lblReviewId);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DocumentDownload";
            this.Text = "Download Document";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblReviewId;
        private System.Windows.Forms.TextBox txtReviewId;
        private System.Windows.Forms.Label lblDocumentId;
        private System.Windows.Forms.TextBox txtDocumentId;
        private System.Windows.Forms.CheckBox chkOriginal;
        private System.Windows.Forms.CheckBox chkComments;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblStatus;
    }
}
