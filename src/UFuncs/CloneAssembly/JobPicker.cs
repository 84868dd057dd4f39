/*
 * Lets the user pick one job folder and then signal that work on it should start. On load, the
 * status text is set, Execute is disabled and the hidden drive list gets three roots. Choosing a
 * folder in the dialog writes its path into the text box. Each change to that text runs a search:
 * the top-level folders under a fixed set of group folders on the selected drive are matched
 * against the text. Only a single match stores the job in SelectedJob and IsJobSelected and
 * enables Execute, whose click raises the Execute event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalvaZa.JobFolders;
namespace TalvaZa.UFuncs.CloneAssembly
{
    public partial class JobPicker : UserControl
    {
        /// <summary>
        /// Shown in the status label until the job text first changes.
        /// </summary>
        private const string PleaseSelectAJob = "Please select a job.";

        /// <summary>
        /// Raised only from the Execute button, which is enabled only after a search finds exactly
        /// one job, so handlers can read SelectedJob.
        /// </summary>
        public event EventHandler Execute;

        public JobPicker()
        {
            InitializeComponent();
            IsJobSelected = false;
            SelectedJob = null;


        }

        private void JobPicker_Load(object sender
                                  , EventArgs e)
        {
            lblJobStatus.Text = PleaseSelectAJob;

            btnExecute.Enabled = false;

            cmbDrive.Items.Add(@"G:");
            cmbDrive.Items.Add(@"J:");
            cmbDrive.Items.Add(@"P:");


            // This entry is the root of every search, so with "G:" a group such as "RTS" is looked
            // up as "G:\RTS".
            cmbDrive.SelectedItem = @"G:";
        }

        public bool IsJobSelected { get; private set; }
        public IGFolder SelectedJob { get; private set; }

        private void BtnSelect_Click(object sender
                                   , EventArgs e)
        {
            using FolderBrowserDialog fld = new FolderBrowserDialog();

            // Dialog results other than OK or Cancel throw.
            switch(fld.ShowDialog())
            {
            case DialogResult.OK:break;
            case DialogResult.Cancel: return;
            default:
                throw new ArgumentOutOfRangeException();
            }


            {
                // An empty path leaves the text box unchanged, so no search runs.
                if(string.IsNullOrEmpty(value: fld.SelectedPath)) return;


                // Setting Text raises TextChanged, so the job search runs at once on the chosen
                // path.
                txtJob.Text = fld.SelectedPath;
            }
        }

        private void BtnExecute_Click(object sender
                                    , EventArgs e) { Execute?.Invoke(sender: this
                                                                   , e: EventArgs.Empty); }

        private void TxtJob_TextChanged(object sender
                                      , EventArgs e)
        {
            // The query is deferred, so the directory checks run when the loop below enumerates
            // it. Groups missing from the drive are skipped, and each existing group yields only
            // its direct subfolders.
            IEnumerable<string> dirs =
                  from string t in new[]
                                   {
                                         "UGS", "RTS", "HTS", "ETS", "DTS", "WELVANIX", "ATS",
                                   }
                  where Directory.Exists(path: $"{cmbDrive.SelectedItem}\\{t}")
                  from customer in Directory.GetDirectories(path: $"{cmbDrive.SelectedItem}\\{t}"
                                                          , searchPattern: "*"
                                                          , searchOption: SearchOption.TopDirectoryOnly)
                  select customer;
            List<IGFolder> folders = new List<IGFolder>();

            foreach(string dir in dirs)
            {
                // Directories that CreateOrNull rejects are left out. Its patterns want '\' between
                // the folder and the name.
                IGFolder folder = GFolder.CreateOrNull(partPath: dir.Replace('/', '\\'));

                switch(folder)
                {
                case null: break;
                default: folders.Add(item: folder);
                    break;
                }
            }

            List<IGFolder> sort = new List<IGFolder>();


            // string.Contains is an ordinal, case-sensitive substring test, and an empty text
            // matches every folder.
            foreach(IGFolder folder in folders)
                if(folder.JobFolder.Contains(value: txtJob.Text))
                    sort.Add(item: folder);


            switch(sort.Count)
            {
            case 0:
                lblJobStatus.Text = @"Could not find any matching jobs.";
                break;
            case 1:
            {
                lblJobStatus.Text = sort[index: 0].JobFolder;
                btnExecute.Enabled = true;
                IsJobSelected      = true;
                SelectedJob        = sort[index: 0];
                // Returning here skips the reset below, so the selection stays set.
                return;
            }
            default:
                lblJobStatus.Text = @"More than one matching job.";
                break;
            }

            // Reached on zero or several matches, so Execute stays off until the text narrows the
            // results to one job.
            IsJobSelected      = false;
            btnExecute.Enabled = false;
        }

        private void GrpBox_Enter(object sender
                                , EventArgs e) { }
    }
}
