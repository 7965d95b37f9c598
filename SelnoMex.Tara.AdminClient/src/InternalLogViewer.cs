using System;
using System.Windows.Forms;

namespace SelnoMex.Tara.AdminClient
{
    /// <summary>
    /// Shows the lines a tool has logged in this session. The caller fills txt_Log before showing
    /// the window.
    /// </summary>
    public partial class InternalLogViewer : Form
    {
        public InternalLogViewer()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
