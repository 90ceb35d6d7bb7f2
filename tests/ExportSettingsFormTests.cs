/*
 * Drives the export settings dialog through its controls, found by name, and checks both what they
 * show and what lands in Settings.Default. The constructor resets the settings and opens a form,
 * so every test starts from defaults with m_form ready. Tests change controls, assert the stored
 * setting at once, then call Reopen to prove the value survives a save, a reload and a fresh form.
 * Settings.Default is shared static state that each test changes and saves, which is why it is
 * reset first.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using MELRONO.Properties;
using Xunit;

namespace MELRONO.Tests
{
    /// <summary>
    /// Tests of the export settings dialog, opened as the example opens it. Each test starts
    /// from reset settings; "the next opening" is a new form after the settings are reloaded
    /// from the user's settings file.
    /// </summary>
    public class ExportSettingsFormTests : IDisposable
    {
        /// <summary>
        /// The form currently open; Open replaces it, and Dispose disposes only the latest one.
        /// </summary>
        private ExportSettingsForm m_form;

        public ExportSettingsFormTests()
        {
            // Reset puts back the default values, so values saved by an earlier test do not leak
            // into this one.
            Settings.Default.Reset();
            Open();
        }

        public void Dispose()
        {
            m_form.Dispose();
        }

        private void Open()
        {
            m_form = new ExportSettingsForm();
            // Show raises the form's Load event and creates its handle, so whatever the form does
            // when it first appears has run before a test reads a control.
            m_form.Show();
        }

        // closes with the Close button, drops what was not saved and opens the dialog again
        private void Reopen()
        {
            // Clicking Close first lets the dialog save; Reload then drops every in-memory change
            // that did not reach the settings file, so the new form sees only stored values.
            Get<Button>("buttonClose").PerformClick();
            m_form.Dispose();
            Settings.Default.Reload();
            Open();
        }

        private T Get<T>(string name) where T : Control
        {
            // Searching all children finds controls nested in containers; if no control has the
            // name, indexing [0] throws and the test fails.
            return (T)m_form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void OpeningShowsSettingsLogoResourceTypesAndVersion()
        {
            // Saving before a fresh form opens proves the form shows stored values rather than
            // defaults.
            Settings.Default.s_useSharedCoordinates = true;
            Settings.Default.s_numericDistanceFromLevel = 2.5m;
            Settings.Default.Save();
            m_form.Dispose();
            Open();

            Assert.True(Get<CheckBox>("cb_useSharedCoordinates").Checked);
            Assert.Equal(2.5m, Get<NumericUpDown>("numericDistanceFromLevel").Value);
            // The logo must be loaded as a 367 by 59 pixel background image.
            Assert.Equal(new System.Drawing.Size(367, 59), Get<PictureBox>("pictureBox1").BackgroundImage.Size);
            Assert.Equal(Enum.GetValues(typeof(CMelronoResourceType)).Length, Get<ComboBox>("comboResourceType").Items.Count);
            // Version.ToString prints every component the assembly version defines, so the label
            // must show the full version.
            Assert.Equal(typeof(ExportSettingsForm).Assembly.GetName().Version.ToString(), Get<Label>("labelBuildVersion").Text);
        }

        [Fact]
        public void GeneralOptionsChangeTheirSettingsAtOnceAndShowThemNextTime()
        {
            // Each check box writes its own setting as soon as it changes, with no Save or
            // closing; note cb_nestedElements maps to s_nestedAsSeparate.
            Get<CheckBox>("cb_generateWorkspaces").Checked = false;
            Get<CheckBox>("cb_nestedElements").Checked = true;
            Get<CheckBox>("cb_useSharedCoordinates").Checked = true;
            Get<CheckBox>("cb_createFiltersFromSheets").Checked = true;
            Get<CheckBox>("cb_createResourcesFrom3D").Checked = false;

            Assert.False(Settings.Default.s_generateWorkspaces);
            Assert.True(Settings.Default.s_nestedAsSeparate);
            Assert.True(Settings.Default.s_useSharedCoordinates);
            Assert.True(Settings.Default.s_createFiltersFromSheets);
            Assert.False(Settings.Default.s_createResourcesFrom3D);

            Reopen();
            Assert.False(Get<CheckBox>("cb_generateWorkspaces").Checked);
            Assert.True(Get<CheckBox>("cb_nestedElements").Checked);
            Assert.True(Get<CheckBox>("cb_useSharedCoordinates").Checked);
            Assert.True(Get<CheckBox>("cb_createFiltersFromSheets").Checked);
            Assert.False(Get<CheckBox>("cb_createResourcesFrom3D").Checked);
        }

        [Fact]
        public void ResourceTypeIsStoredAtOnceAndEnabledOnlyWhileResourcesAreCreated()
        {
            ComboBox combo = Get<ComboBox>("comboResourceType");
            // Items are the enum values themselves in declaration order, so the stored index maps
            // back to the same value; here index 1 is Equipment.
            Assert.Equal(Enum.GetValues(typeof(CMelronoResourceType)).Cast<object>(), combo.Items.Cast<object>());
            combo.SelectedIndex = 1;
            Assert.Equal(1, Settings.Default.s_comboResourceTypeSelectedIndex);

            Assert.True(combo.Enabled);
            // Unchecking resource creation disables the combo without clearing its selection.
            Get<CheckBox>("cb_createResourcesFrom3D").Checked = false;
            Assert.False(combo.Enabled);

            Reopen();
            Assert.Equal(1, Get<ComboBox>("comboResourceType").SelectedIndex);
            // The unchecked box was saved on close, so the combo opens disabled.
            Assert.False(Get<ComboBox>("comboResourceType").Enabled);
        }

        [Fact]
        public void LevelOptionsEnableEachOtherAndAreStored()
        {
            NumericUpDown distance = Get<NumericUpDown>("numericDistanceFromLevel");
            // With default settings the level options stay disabled until viewpoints are turned
            // on.
            Assert.False(Get<RadioButton>("radioButtonLevels1").Enabled);
            Assert.False(Get<CheckBox>("checkBoxLevelsManualSelection").Enabled);

            Get<CheckBox>("cb_createViewpoints").Checked = true;
            Assert.True(Get<RadioButton>("radioButtonLevels1").Enabled);
            Assert.True(Get<CheckBox>("checkBoxLevelsManualSelection").Enabled);
            // The distance box stays disabled while the first level option is chosen.
            Assert.False(distance.Enabled);

            // Choosing the second option enables the distance and stores s_useLevelAbove as false.
            Get<RadioButton>("radioButtonLevels2").PerformClick();
            Assert.True(distance.Enabled);
            Assert.False(Settings.Default.s_useLevelAbove);
            // A maximum of 100000 with 3 decimals keeps 12.345 exactly.
            Assert.Equal(100000m, distance.Maximum);
            Assert.Equal(3, distance.DecimalPlaces);
            distance.Value = 12.345m;
            Get<CheckBox>("checkBoxLevelsManualSelection").Checked = true;
            Assert.Equal(12.345m, Settings.Default.s_numericDistanceFromLevel);

            Reopen();
            Assert.True(Get<RadioButton>("radioButtonLevels2").Checked);
            Assert.True(Get<NumericUpDown>("numericDistanceFromLevel").Enabled);
            Assert.Equal(12.345m, Get<NumericUpDown>("numericDistanceFromLevel").Value);
            Assert.True(Get<CheckBox>("checkBoxLevelsManualSelection").Checked);

            // Turning viewpoints off disables the distance even though the second option stays
            // checked.
            Get<CheckBox>("cb_createViewpoints").Checked = false;
            Assert.False(Get<NumericUpDown>("numericDistanceFromLevel").Enabled);
        }

        [Fact]
        public void ParametersAreAddedRemovedSelectedAndStored()
        {
            TextBox input = Get<TextBox>("tb_stringInput");
            ListBox list = Get<ListBox>("lb_stringsToMatch");
            Assert.False(input.Enabled);
            // The parameter box, list and buttons are enabled only while this box is checked.
            Get<CheckBox>("cb_onlyMatchingUserFields").Checked = true;
            Assert.True(input.Enabled && list.Enabled && Get<Button>("buttonAdd").Enabled && Get<Button>("buttonRemove").Enabled);

            // Each Add appends the text in order and empties the box.
            foreach (string text in new[] { "Mark", "Level", "Phase" })
            {
                input.Text = text;
                Get<Button>("buttonAdd").PerformClick();
            }
            Assert.Equal("", input.Text);
            Assert.Equal(new ArrayList { "Mark", "Level", "Phase" }, Settings.Default.s_stringsToMatch);

            // Selecting an item copies its text into the input box.
            list.SelectedIndex = 1;
            Assert.Equal("Level", input.Text);
            Get<Button>("buttonRemove").PerformClick();
            // After removing "Level" at index 1, the list is Mark, Phase and the selection moves
            // to index 0.
            Assert.Equal(0, list.SelectedIndex);
            Assert.Equal(new ArrayList { "Mark", "Phase" }, Settings.Default.s_stringsToMatch);

            Reopen();
            Assert.Equal(new object[] { "Mark", "Phase" }, Get<ListBox>("lb_stringsToMatch").Items.Cast<object>());
            Assert.True(Get<TextBox>("tb_stringInput").Enabled);
        }

        [Fact]
        public void AddWithAnEmptyBoxAndRemoveWithNothingSelectedChangeNothing()
        {
            Get<CheckBox>("cb_onlyMatchingUserFields").Checked = true;
            Get<TextBox>("tb_stringInput").Text = "Mark";
            Get<Button>("buttonAdd").PerformClick();
            // The first Add emptied the box, so this second click adds nothing and "Mark" appears
            // once.
            Get<Button>("buttonAdd").PerformClick();
            // With nothing selected, Remove leaves the list and the setting unchanged.
            Get<ListBox>("lb_stringsToMatch").SelectedIndex = -1;
            Get<Button>("buttonRemove").PerformClick();

            Assert.Equal(new object[] { "Mark" }, Get<ListBox>("lb_stringsToMatch").Items.Cast<object>());
            Assert.Equal(new ArrayList { "Mark" }, Settings.Default.s_stringsToMatch);
        }

        [Fact]
        public void ClosingFromTheButtonOrTheTitleBarSavesTheSettings()
        {
            Get<CheckBox>("cb_nestedElements").Checked = true;
            Get<Button>("buttonClose").PerformClick();
            // Reload reads the settings file, so a true value proves closing saved it.
            Settings.Default.Reload();
            Assert.True(Settings.Default.s_nestedAsSeparate);

            Open();
            Get<CheckBox>("cb_createFiltersFromSheets").Checked = true;
            // Close from code follows the same path as the title bar button and must save too.
            m_form.Close();
            Settings.Default.Reload();
            Assert.True(Settings.Default.s_createFiltersFromSheets);
        }
    }
}
