namespace SelnoMex.Tara.AdminClient
{
    partial class AppService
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
            this.btnStartTara = new System.Windows.Forms.Button();
            this.btnStopTara = new System.Windows.Forms.Button();
            this.btnRestartTaraServ = new System.Windows.Forms.Button();
            this.btnRestartTaraWeb = new System.Windows.Forms.Button();
            this.btnPrecompileASPX = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnStartTara
            // 
            this.btnStartTara.Location = new System.Drawing.Point(12, 12);
            this.btnStartTara.Name = "btnStartTara";
            this.btnStartTara.Size = new System.Drawing.Size(110, 23);
            this.btnStartTara.TabIndex = 0;
            this.btnStartTara.Text = "Start service";
            this.btnStartTara.UseVisualStyleBackColor = true;
            this.btnStartTara.Click += new System.EventHandler(this.btnStartTara_Click);
            // 
            // btnStopTara
            // 
            this.btnStopTara.Location = new System.Drawing.Point(128, 12);
            this.btnStopTara.Name = "btnStopTara";
            this.btnStopTara.Size = new System.Drawing.Size(110, 23);
            this.btnStopTara.TabIndex = 1;
            this.btnStopTara.Text = "Stop service";
            this.btnStopTara.UseVisualStyleBackColor = true;
            this.btnStopTara.Click += new System.EventHandler(this.btnStopTara_Click);
            // 
            // btnRestartTaraServ
            // 
            this.btnRestartTaraServ.Location = new System.Drawing.Point(244, 12);
            this.btnRestartTaraServ.Name = "btnRestartTaraServ";
            this.btnRestartTaraServ.Size = new System.Drawing.Size(110, 23);
            this.btnRestartTaraServ.TabIndex = 2;
            this.btnRestartTaraServ.Text = "Restart service";
            this.btnRestartTaraServ.UseVisualStyleBackColor = true;
            this.btnRestartTaraServ.Click += new System.EventHandler(this.btnRestartTaraServ_Click);
            // 
            // btnRestartTaraWeb
            // 
            this.btnRestartTaraWeb.Location = new System.Drawing.Point(360, 12);
            this.btnRestartTaraWeb.Name = "btnRestartTaraWeb";
            this.btnRestartTaraWeb.Size = new System.Drawing.Size(110, 23);
            this.btnRestartTaraWeb.TabIndex = 3;
            this.btnRestartTaraWeb.Text = "Restart web";
            this.btnRestartTaraWeb.UseVisualStyleBackColor = true;
            this.btnRestartTaraWeb.Click += new System.EventHandler(this.btnRestartTaraWeb_Click);
            // 
            // btnPrecompileASPX
            // 
            this.btnPrecompileASPX.Location = new System.Drawing.Point(476, 12);
            this.btnPrecompileASPX.Name = "btnPrecompileASPX";
            this.btnPrecompileASPX.Size = new System.Drawing.Size(118, 23);
            this.btnPrecompileASPX.TabIndex = 4;
            this.btnPrecompileASPX.Text = "Precompile web";
            this.btnPrecompileASPX.UseVisualStyleBackColor = true;
            this.btnPrecompileASPX.Click += new System.EventHandler(this.btnPrecompileASPX_Click);
            // 
            // txtOutput
            // 
            this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutput.Location = new System.Drawing.Point(12, 41);
            this.txtOutput.Multiline = true;
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.ReadOnly = true;
            this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtOutput.Size = new System.Drawing.Size(582, 290);
            this.txtOutput.TabIndex = 5;
            this.txtOutput.WordWrap = false;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(519, 337);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // AppService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(606, 372);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtOutput);
            this.Controls.Add(this.btnPrecompileASPX);
            this.Controls.Add(this.btnRestartTaraWeb);
            this.Controls.Add(this.btnRestartTaraServ);
            this.Controls.Add(this.btnStopTara);
            this.Controls.Add(this.btnStartTara);
            this.Name = "AppService";
            this.Text = "Application Service";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnStartTara;
        private System.Windows.Forms.Button btnStopTara;
        private System.Windows.Forms.Button btnRestartTaraServ;
        private System.Windows.Forms.Button btnRestartTaraWeb;
        private System.Windows.Forms.Button btnPrecompileASPX;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox txtOutput;
    }
}
