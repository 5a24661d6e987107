/*
 * Builds MainForm directly and checks its controls without showing it: the filled selection lists,
 * how the engine radio buttons swap the aligner property grid, that a bad row count leaves the
 * test buttons usable, and how elapsed time is formatted. Private handlers and FormatTimeSpan are
 * reached through reflection.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Rendario.Stitching.PerformanceTester.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Searches child controls at every depth and takes the first match; a wrong name fails
        /// with an index error.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void FormComesUpWithListsFilledAndSwitchesEngines()
        {
            using (MainForm form = new MainForm())
            {
                Assert.Equal("Stitching Performance Tester", form.Text);
                Assert.Equal(TileSizes.Presets.Length, Find<ComboBox>(form, "uiTileSize").Items.Count);
                // Two aligner types and four blender types are expected.
                Assert.Equal(2, Find<ComboBox>(form, "uiAlignerTypes").Items.Count);
                Assert.Equal(4, Find<ComboBox>(form, "uiBlenderTypes").Items.Count);
                PropertyGrid aligner = Find<PropertyGrid>(form, "propertyGridAligner");
                // The aligner grid starts on the first aligner item itself, the same instance.
                Assert.Same(Find<ComboBox>(form, "uiAlignerTypes").Items[0], aligner.SelectedObject);
                Assert.NotNull(Find<PropertyGrid>(form, "propertyGridBlender").SelectedObject);

                // The service engine has no aligner to edit, so its grid is cleared; switching
                // back fills it again.
                Find<RadioButton>(form, "uiServiceEngine").Checked = true;
                Assert.Null(aligner.SelectedObject);
                Find<RadioButton>(form, "uiInternalEngine").Checked = true;
                Assert.NotNull(aligner.SelectedObject);
            }
        }

        [Fact]
        public void UnreadableTileSetLeavesTheTestButtonsEnabled()
        {
            using (MainForm form = new MainForm())
            {
                Find<TextBox>(form, "uiNumRows").Text = "ten";
                foreach (string handler in new[] { "uiTestAlignment_Click", "uiTestBlending_Click" })
                {
                    MethodInfo click = typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
                    // Reflection wraps the handler's FormatException from parsing "ten" in
                    // TargetInvocationException.
                    TargetInvocationException error = Assert.Throws<TargetInvocationException>(() => click.Invoke(form, new object[] { null, EventArgs.Empty }));
                    Assert.IsType<FormatException>(error.InnerException);
                    // Both buttons must still be enabled after each failed click.
                    Assert.True(Find<Button>(form, "uiTestAlignment").Enabled);
                    Assert.True(Find<Button>(form, "uiTestBlending").Enabled);
                }
            }
        }

        [Fact]
        public void ElapsedTimeShowsThreeDigitsOfMilliseconds()
        {
            MethodInfo format = typeof(MainForm).GetMethod("FormatTimeSpan", BindingFlags.NonPublic | BindingFlags.Instance);
            using (MainForm form = new MainForm())
            {
                Assert.Equal("00:00:04.005", format.Invoke(form, new object[] { TimeSpan.FromMilliseconds(4005) }));
                // One day and two hours show as 26 total hours, and 500 ms keeps three digits.
                Assert.Equal("26:03:04.500", format.Invoke(form, new object[] { new TimeSpan(1, 2, 3, 4, 500) }));
            }
        }
    }
}
