using System;
using System.Windows.Forms;
using log4net;
using Selnomex.Tara.Common;

namespace SelnoMex.Tara.AdminClient
{
    /// <summary>
    /// Encodes a secret for the server's config files with the key the server decodes that
    /// setting with. It needs no running server, so it stays available when the admin client
    /// could not start (for example to fix the database connection string).
    /// </summary>
    public partial class EncoderDisplay : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(EncoderDisplay));

        /// <summary>
        /// The settings the server reads encoded, each with the key its reader uses: RdbManager
        /// for the connection string, EmailManager for the SMTP password, OpenSpacesManager for
        /// location passwords.
        /// </summary>
        private static readonly string[][] EncodedSettings =
        {
            new[] { "Database connection string (Tara.RDB.ConnectString)", "CONNECTION_STRING_KEY" },
            new[] { "SMTP password (Tara.Email.SMTPPassword)", "SMTP_PASSWORD_KEY_PLACEHOLDER" },
            new[] { "Open space location password", "<CONFIG_DECRYPTION_KEY>" }
        };

        public EncoderDisplay()
        {
            InitializeComponent();
            foreach (string[] setting in EncodedSettings)
            {
                cboSetting.Items.Add(setting[0]);
            }
            cboSetting.SelectedIndex = 0;
        }

        private void btnEncode_Click(object sender, EventArgs e)
        {
            if (txtPlain.Text == "")
            {
                MessageBox.Show("Please enter the value to encode");
                return;
            }
            try
            {
                // The result is bound to this machine (Data Protection), so it must be made on the
                // server that reads it.
                txtEncoded.Text = Utils.SymEncrypt(txtPlain.Text, EncodedSettings[cboSetting.SelectedIndex][1]);
            }
            catch (Exception ex)
            {
                Log.Error("Unable to encode value", ex);
                MessageBox.Show("Unable to encode value: " + ex.Message);
            }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (txtEncoded.Text != "")
                Clipboard.SetText(txtEncoded.Text);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
