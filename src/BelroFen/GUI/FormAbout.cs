using System;
using System.Reflection;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    /// <summary>
    /// The about box: the product's name and the program's version, both read from the assembly.
    /// </summary>
    public partial class FormAbout : Form
    {
        public FormAbout()
        {
            InitializeComponent();

            Assembly assembly = typeof(FormAbout).Assembly;
            AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            lblProduct.Text = product != null ? product.Product : assembly.GetName().Name;
            lblVersion.Text = "Version " + assembly.GetName().Version;
            Text = "About " + lblProduct.Text;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
