using System;

namespace BelroFen.GUI
{
    /// <summary>
    /// Joins an NpButton of FormSkinEdit's preview to the form: when the button's attributes are
    /// edited, Changed reports the button's part to the form.
    /// </summary>
    internal abstract class CustomerBtn
    {
        /// <summary>
        /// The skin editor the changes are reported to.
        /// </summary>
        protected FormSkinEdit objForm;

        /// <summary>
        /// The panel the button belongs to: "calendar", "event", "todo" or "weather".
        /// </summary>
        protected string style;

        /// <summary>
        /// Listens to the button's attribute changes.
        /// </summary>
        /// <param name="objForm">The skin editor</param>
        /// <param name="button">The button on its preview</param>
        protected CustomerBtn(FormSkinEdit objForm, NpButton button)
        {
            this.objForm = objForm;
            button.AttrChanged += new EventHandler(button_AttrChanged);
        }

        /// <summary>
        /// Reports the change of the button to the form.
        /// </summary>
        protected abstract void Changed();

        private void button_AttrChanged(object sender, EventArgs e)
        {
            Changed();
        }
    }
}
