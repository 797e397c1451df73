using System.Windows.Forms;

namespace PolyDist
{
    /// <summary>
    /// Puts a form into full screen for the "Modell" variant.
    /// </summary>
    public class FormState
    {
        public void Maximize(Form targetForm)
        {
            targetForm.FormBorderStyle = FormBorderStyle.None;
            targetForm.WindowState = FormWindowState.Maximized;
            targetForm.Bounds = Screen.PrimaryScreen.Bounds;
        }
    }
}
