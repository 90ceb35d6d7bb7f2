using System;
using System.Windows.Forms;
using System.Collections;

namespace MELRONO
{
    /// <summary>
    /// Settings form for controlling various aspects of export.
    /// Modifications of settings are reflected in the application settings
    /// (i.e. the settings are live).
    /// </summary>
    public partial class ExportSettingsForm : Form
    {
        /// <summary>
        /// Constructor for the export settings form.
        /// </summary>
        public ExportSettingsForm()
        {
            InitializeComponent();
            lb_stringsToMatch.Items.Clear();
            ArrayList currentStrings = Properties.Settings.Default.s_stringsToMatch;
            if (currentStrings != null)
            {
                foreach (object currString in currentStrings)
                {
                    lb_stringsToMatch.Items.Add(currString);
                }
            }

            // resource type combo
            foreach(object currEnum in Enum.GetValues(typeof(CMelronoResourceType)))
            {
                comboResourceType.Items.Add(currEnum);
            }
            // Setting the index raises SelectedIndexChanged, which saves settings during
            // construction. It must follow the item loop, or any index other than -1 throws. The
            // saved index follows enum declaration order, so reordering CMelronoResourceType
            // changes what stored values mean.
            comboResourceType.SelectedIndex = Properties.Settings.Default.s_comboResourceTypeSelectedIndex;

            // build number on the GUI
            labelBuildVersion.Text = string.Format("{0}.{1}.{2}.{3}",
                CMelronoProductVersion.MAJOR(),
                CMelronoProductVersion.MINOR(),
                CMelronoProductVersion.PATCH(),
                CMelronoProductVersion.BUILD_NUMBER());

            // levels
            radioButtonLevels2.Checked = !radioButtonLevels1.Checked;

            // Runs last, so enabled states match the values loaded from settings and the radio
            // pair set just above.
            SetGuiElementsActivity();
        }

        // Sets GUI configuration (for those checkboxes that are linked).
        // This could be done more elegantly, but this is fine.
        private void SetGuiElementsActivity()
        {
            tb_stringInput.Enabled = cb_onlyMatchingUserFields.Checked;
            buttonAdd.Enabled = cb_onlyMatchingUserFields.Checked;
            buttonRemove.Enabled = cb_onlyMatchingUserFields.Checked;
            lb_stringsToMatch.Enabled = cb_onlyMatchingUserFields.Checked;
            label1.Enabled = cb_onlyMatchingUserFields.Checked;

            // levels
            radioButtonLevels1.Enabled = cb_createViewpoints.Checked;
            radioButtonLevels2.Enabled = cb_createViewpoints.Checked;
            // The distance box is editable only while viewpoints are enabled and the distance
            // option is chosen.
            numericDistanceFromLevel.Enabled = radioButtonLevels2.Enabled && radioButtonLevels2.Checked;
            checkBoxLevelsManualSelection.Enabled = cb_createViewpoints.Checked;

            // resource creation
            comboResourceType.Enabled = cb_createResourcesFrom3D.Checked;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // save all settings
            Properties.Settings.Default.Save();

            // Close raises FormClosing, which saves again.
            Close();
        }

        /// <summary>
        /// The bound controls already write to settings as they change, so saving here keeps the
        /// values when the window is closed from the title bar.
        /// </summary>
        private void ExportSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save all settings
            Properties.Settings.Default.Save();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            string newStringText = tb_stringInput.Text;
            // Empty input is ignored, but duplicates and whitespace-only strings are accepted as
            // they are.
            if (newStringText.Length > 0)
            {
                lb_stringsToMatch.Items.Add(newStringText);
            }
            // remove text in input textbox
            tb_stringInput.Clear();
            SaveListBoxContents();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            int selectedIndex = lb_stringsToMatch.SelectedIndex;
            if (selectedIndex >= 0)
            {
                lb_stringsToMatch.Items.RemoveAt(selectedIndex);
                // move up to the previous in the list for convenience
                if (selectedIndex != 0)
                {
                    lb_stringsToMatch.SelectedIndex = (selectedIndex - 1);
                }
                // save new string list
                SaveListBoxContents();
            }
        }

        void SaveListBoxContents()
        {
            ArrayList currItems = Properties.Settings.Default.s_stringsToMatch;
            if (currItems == null)
            {
                currItems = new ArrayList();
                Properties.Settings.Default.s_stringsToMatch = currItems;
            }
            // The list is refilled in place, so the ArrayList held by the settings stays the same
            // object that Save then persists.
            currItems.Clear();
            foreach (object currObj in lb_stringsToMatch.Items)
            {
                currItems.Add(currObj);
            }
            Properties.Settings.Default.Save();
        }

        void SaveComboResourceType()
        {
            Properties.Settings.Default.s_comboResourceTypeSelectedIndex = comboResourceType.SelectedIndex;
            Properties.Settings.Default.Save();
        }

        private void cb_onlyMatchingUserFields_CheckedChanged(object sender, EventArgs e)
        {
            SetGuiElementsActivity();
        }

        private void lb_stringsToMatch_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selIndex = lb_stringsToMatch.SelectedIndex;
            if (selIndex >= 0)
            {
                // A selected entry is copied into the input box, so pressing Add straight after
                // adds it a second time.
                tb_stringInput.Text = lb_stringsToMatch.SelectedItem.ToString();
            }
            else
            {
                tb_stringInput.Clear();
            }
        }

        private void cb_createViewpoints_CheckedChanged(object sender, EventArgs e)
        {
            SetGuiElementsActivity();
        }

        private void radioButtonLevels2_CheckedChanged(object sender, EventArgs e)
        {
            SetGuiElementsActivity();
        }

        private void comboResourceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveComboResourceType();
        }

        private void cb_createResourcesFrom3D_CheckedChanged(object sender, EventArgs e)
        {
            SetGuiElementsActivity();
        }
    }
}
