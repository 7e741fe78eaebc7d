using System;
using System.Windows.Forms;

namespace DiscEjector.SupplementaryForms
{
    /// <summary>
    /// The About box: the program's picture, name, version and description.
    /// </summary>
    public partial class AboutDiscEjector : Form
    {
        public AboutDiscEjector()
        {
            InitializeComponent();

            this.lblVersion.Text = "Version " + typeof(AboutDiscEjector).Assembly.GetName().Version.ToString();
        }

        private void btnOK_Click(Object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
