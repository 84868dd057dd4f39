using System;
using TalvaZa.Forms;

namespace TalvaZa.UFuncs
{
    /// <summary>
    /// Base UFunc class that allows inheritsnf classes to extend its current forms and implement UFunc forms to avoid repreatedly reempowering UFunc creation.
    /// </summary>
    /// <typeparam name="TForm">Type of the form shown by the UFunc.</typeparam>
    public abstract class UFuncWithForm<TForm> : UFunc where TForm : BasicUFuncForm, new()
    {
        /// <summary>
        /// Form instatnce for UFunc.
        /// </summary>
        public TForm Form { get; private set; }

        /// <summary>
        /// Event for when a new form is requested.
        /// </summary>
        public event EventHandler NewFormRequested;

        /// <summary>
        /// Constructor for ufunc without args.
        /// </summary>
        protected UFuncWithForm() : this(new TForm()) { }
        /// <summary>
        /// Constructor for UFunc, with Initialize, Execute and Unload methods applied for the injection of changes.
        /// </summary>
        /// <param name="form">Form shown by the UFunc.</param>
        protected UFuncWithForm(TForm form) : base()
        {
            Form = form;

            // Handlers are attached before the unload subscription, and each instance subscribes
            // once.
            ExecuteUFunc += OnExecuteUFunc;
            InitializeUFunc += OnInitializeUFunc;

            // The library stays loaded so the modeless form can remain open after the call
            // returns.
            UnloadOption = NXOpen.Session.LibraryUnloadOption.AtTermination;
            Globals.UnloadLibrary += OnLibraryUnload;
        }
        /// <summary>
        /// Helper method for when UFunc is initialized.
        /// </summary>
        /// <param name="sender">Sender object of event.</param>
        /// <param name="args">Direction of Event.</param>
        private void OnInitializeUFunc(object sender, EventArgs args)
        {
            // A form that is still alive is reused; a new one is made only after it was closed or
            // disposed.
            if (Form != null && !Form.IsDisposed)
                return;
            Form = new TForm();
        }

        /// <summary>
        /// Helper method that provides how form is unloaded.
        /// </summary>
        /// <param name="sender">Sender object of event.</param>
        /// <param name="args">Direction of Event.</param>
        private void OnLibraryUnload(object sender, EventArgs args)
        {
            // Unsubscribe first so a second unload event cannot run this again.
            Globals.UnloadLibrary -= OnLibraryUnload;
            if (Form == null)
                return;
            if (Form.IsDisposed)
                return;
            if (Form.Visible)
                Form.Close();
            // The using block exists only to dispose the form.
            using (Form)
            {
                // Used to unload Forms
            }
        }

        /// <summary>
        /// Helper method that provides how form is executed.
        /// </summary>
        /// <param name="sender">Sender object of event.</param>
        /// <param name="e">Direction of Event.</param>
        private void OnExecuteUFunc(object sender, EventArgs e)
        {
            if (Form == null || Form.IsDisposed)
                return;
            // Show is modeless and returns at once.
            Form.Show();
        }
    }
}
