using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PC_Scope
{
    public static class MessageBoxHelper
    {
        /// <summary>
        /// Centres the next message box on the form, once it is open, with no native calls: where
        /// the message box is a modal Form (as under Mono) it is moved when the loop goes idle.
        /// </summary>
        public static void PrepToCenterMessageBoxOnForm(Form form)
        {
            EventHandler center = null;
            center = (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Modal);
                if (box == null) return;
                Application.Idle -= center;
                box.Location = new Point(form.Left + (form.Width - box.Width) / 2, form.Top + (form.Height - box.Height) / 2);
            };
            Application.Idle += center;
        }
    }
}
